// Plain stand-in for Unity's audio (AudioClip, AudioSource, UnityEngine.Audio): there is no sound
// device. Each source keeps the state that Unity would on the stand-in clock and logs what it plays.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        // Clock time at which the clip would have started from its beginning.
        float clipStart;
        // Seconds into the clip at which it was paused, or -1.
        float pausedAt = -1f;
        bool playing;
        float oneShotsEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>
        /// True while a one-shot lasts, or while the clip plays: looping until stopped or paused,
        /// otherwise for its length.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                float now = Time.realtimeSinceStartup;
                return now < oneShotsEnd || (playing && clip != null && (loop || now - clipStart < clip.length));
            }
        }

        /// <summary>Resumes a paused clip, otherwise starts it from its beginning.</summary>
        public void Play()
        {
            clipStart = Time.realtimeSinceStartup - Math.Max(pausedAt, 0f);
            pausedAt = -1f;
            playing = true;
            Debug.Log("AudioSource " + gameObject.name + ": Play " + clip.name);
        }

        public void Pause()
        {
            if (isPlaying)
                pausedAt = Time.realtimeSinceStartup - clipStart;
            playing = false;
        }

        public void Stop()
        {
            playing = false;
            pausedAt = -1f;
            oneShotsEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            oneShotsEnd = Math.Max(oneShotsEnd, Time.realtimeSinceStartup + clip.length);
            Debug.Log("AudioSource " + gameObject.name + ": PlayOneShot " + clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Debug.Log("AudioSource: PlayClipAtPoint " + clip.name + " at (" + position.x + ", " + position.y + ", " + position.z + ")");
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
