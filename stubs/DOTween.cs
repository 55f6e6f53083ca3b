// Small working replacement for DOTween (DG.Tweening): float tweens that a component of their own,
// on a hidden object, moves on every frame of the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutExpo }

    public static class DOTween
    {
        static TweenRunner runner;

        /// <summary>
        /// Moves the value from what the getter reads now to endValue over duration seconds.
        /// </summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            // A runner destroyed with its scene compares equal to null and is made anew.
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            var tweener = new Tweener(getter(), setter, endValue, duration);
            runner.tweens.Add(tweener);
            return tweener;
        }
    }

    public class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            foreach (Tweener tweener in tweens.ToArray())
                tweener.Advance(Time.deltaTime);
            tweens.RemoveAll(tweener => !tweener.IsActive());
        }
    }

    public class Tweener
    {
        readonly float startValue;
        readonly Action<float> setter;
        readonly float endValue;
        readonly float duration;
        float elapsed;
        Ease ease = Ease.Linear;
        bool active = true;

        internal Tweener(float startValue, Action<float> setter, float endValue, float duration)
        {
            this.startValue = startValue;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>True until the tween completes or is killed.</summary>
        public bool IsActive()
        {
            return active;
        }

        /// <summary>Stops the tween; only when complete is true does the value jump to its end.</summary>
        public void Kill(bool complete)
        {
            if (active && complete)
                setter(endValue);
            active = false;
        }

        internal void Advance(float deltaTime)
        {
            if (!active)
                return;
            elapsed += deltaTime;
            float t = Math.Min(elapsed / duration, 1f);
            setter(t < 1f ? startValue + (endValue - startValue) * Evaluate(t) : endValue);
            active = t < 1f;
        }

        float Evaluate(float t)
        {
            return ease == Ease.OutExpo ? 1f - MathF.Pow(2f, -10f * t) : t;
        }
    }
}
