// Plain stand-in for the Unity engine (UnityEngine): the objects, components and lifecycle calls
// that the game's scripts use, a frame loop with its own clock, and input that the host feeds in.
// Nothing is rendered and no device is read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// The first component of type T on an active object, or null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
            {
                T found = go.activeSelf ? go.GetComponent<T>() : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Destroys a game object with its components at once, where Unity waits for the frame's
        /// end.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var go = (GameObject)obj;
            go.destroyed = true;
            go.components.ForEach(component => component.destroyed = true);
            Engine.objects.Remove(go);
        }

        /// <summary>
        /// No scene is ever unloaded here, so every object already outlives its scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(Alive(a), Alive(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        static Object Alive(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed ? null : o;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        /// <summary>
        /// A change calls OnEnable or OnDisable while the object is active.
        /// </summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (gameObject.activeSelf)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the components that the type requires first, then calls Awake, and OnEnable when
        /// the object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Send(component, "Awake");
            if (activeSelf && component is Behaviour)
                Engine.Send(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// A change calls OnEnable or OnDisable on every enabled behaviour of the object.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList())
            {
                if (behaviour.enabled)
                    Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            parent.children.Add(this);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    /// <summary>
    /// Stand-in only: the engine's part that the host drives, one frame a call.
    /// </summary>
    public static class Engine
    {
        /// <summary>The fixed step that each frame moves the clock by.</summary>
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Advances the clock, calls Start once before a behaviour's first Update, then Update on
        /// every enabled behaviour of every active object, and drops this frame's input.
        /// </summary>
        public static void RunFrame()
        {
            Time.realtimeSinceStartup += FrameTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && IsRunning(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && IsRunning(behaviour))
                    Send(behaviour, "Update");
            }
            Input.Clear();
        }

        /// <summary>Runs frames until the given time has passed on the clock.</summary>
        public static void RunFor(float seconds)
        {
            for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end;)
                RunFrame();
        }

        /// <summary>
        /// Unloads the whole scene, each active object being deactivated first as Unity does, and
        /// starts the clock and input anew.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                go.SetActive(false);
            foreach (GameObject go in objects.ToList())
                Object.Destroy(go);
            Time.realtimeSinceStartup = FrameTime;
            Input.Clear();
            Debug.History.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeSelf;
        }

        /// <summary>
        /// Calls a lifecycle method by name, whatever its access, as Unity does.
        /// </summary>
        internal static void Send(Component component, string message)
        {
            MethodInfo method = component is MonoBehaviour
                ? component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                : null;
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        /// <summary>Starts one frame in, so it never reads 0 while scripts run.</summary>
        public static float realtimeSinceStartup { get; internal set; } = Engine.FrameTime;

        public static float deltaTime
        {
            get { return Engine.FrameTime; }
        }
    }

    public static class Debug
    {
        /// <summary>Stand-in only: every line logged since the scene was last reset.</summary>
        public static readonly List<string> History = new List<string>();

        public static void Log(object message)
        {
            Write(message.ToString());
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        static void Write(string line)
        {
            History.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Mathf
    {
        public static float Sign(float f)
        {
            return f >= 0f ? 1f : -1f;
        }

        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude
        {
            get { return MathF.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>An integer from min up to, but not including, max.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Holds what the host feeds in for the coming frame; the frame drops it when it ends.
    /// </summary>
    public static class Input
    {
        static readonly List<KeyCode> keysDown = new List<KeyCode>();

        public static Touch[] touches { get; private set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>Stand-in only: the touches of the coming frame.</summary>
        public static void SetTouches(params Touch[] frameTouches)
        {
            touches = frameTouches;
        }

        /// <summary>Stand-in only: a key pressed down in the coming frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void Clear()
        {
            touches = new Touch[0];
            keysDown.Clear();
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Reachable unless the host sets it otherwise.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// A sprite named after the path when that picture is in the Resources folder shipped
        /// beside the program, else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            return File.Exists(file) ? new Sprite { name = path } as T : null;
        }
    }
}
