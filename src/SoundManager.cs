/*
 * Plays background music on one dedicated AudioSource and sound effects on a small pool of
 * AudioSources, all added to the persistent manager object reached through Instance. Clips are
 * found by name in sfxClips and musicClips; a name that matches nothing logs an error and plays
 * nothing. The playSfx overloads fill in the default volume, DontCare and an empty interrupt list,
 * then check GameManager.Instance.SOUND and apply the interrupt rule, while music calls check
 * GameManager.Instance.MUSIC. Whether an effect is playing is judged only from the pooled sources'
 * current clip names, so positional effects and music never count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Created on the first PlayMusic call that gets a clip while music is on, and kept apart from
    /// the pool so effect lookups and stops never touch it.
    /// </summary>
    private AudioSource musicAudioSource;
    /// <summary>
    /// Filled once by Start with audioSourcePoolSize components on this object; these are the only
    /// sources that SfxIsPlaying and getPlayingSfxSource search.
    /// </summary>
    private List<AudioSource> audioSourcePool = new List<AudioSource>();
    // Paused loops, which are kept out of reuse until they are resumed or stopped.
    private HashSet<AudioSource> pausedSources = new HashSet<AudioSource>();
    public List<AudioClip> sfxClips = new List<AudioClip>();
    public List<AudioClip> musicClips = new List<AudioClip>();
    public int audioSourcePoolSize = 4;
    /// <summary>
    /// Default volume for overloads that take none; methods with their own volume parameter hide
    /// this field.
    /// </summary>
    public float volume = 0.5f;

    /// <summary>
    /// Resolved lazily: the cached reference, else any SoundManager already in the loaded scenes,
    /// else a new GameObject carrying a fresh one.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<SoundManager>();
                if(instance == null)
                {
                    var go = new GameObject("SoundManager");
                    instance = go.AddComponent<SoundManager>();
                }
            }
            return instance;
        }
    }
    static SoundManager instance;

    void Awake ()
    {
	    // Keeps the first manager, along with its music and pooled sources, alive across scene
	    // loads; a copy that a reloaded scene brings is destroyed.
	    if(SoundManager.Instance == this)
        {
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

	// Use this for initialization
	void Start ()
    {
        // The empty check lets GetAudioSourceFromPool call this early while Unity's own later call
        // to Start adds nothing; with audioSourcePoolSize 4 the pool stays at four sources.
        if (audioSourcePool.Count == 0)
        {
            for (int i = 0; i < audioSourcePoolSize; ++i)
            {
                audioSourcePool.Add(gameObject.AddComponent<AudioSource>());
            }
        }
    }
	

    public void PlayMusic(bool playRandomMusic)
    {
        // Random.Range with ints excludes its upper bound, so three clips give index 0, 1 or 2,
        // and the current track can be picked again. A single clip, or false, plays musicClips[0],
        // so the list must not be empty.
        if (playRandomMusic && musicClips.Count > 1)
        {
            PlayMusic(musicClips[UnityEngine.Random.Range(0, musicClips.Count)], volume);
        }
        else
        {
            PlayMusic(musicClips[0], volume);
        }
        
    }

    public void PlayMusic(string musicClipName)
    {
        // Uses the volume field; in the next overload the parameter of the same name takes its
        // place.
        PlayMusic(GetMusicClip(musicClipName), volume);
    }

    public void PlayMusic(string musicClipName, float volume)
    {
        PlayMusic(GetMusicClip(musicClipName), volume);
    }

    public void PlayMusic(AudioClip clip, float volume)
    {
        if (GameManager.Instance.MUSIC)
        {
            // A null clip, as from an unknown name, leaves any current music untouched.
            if (clip != null)
            {
                if (musicAudioSource == null)
                {
                    musicAudioSource = gameObject.AddComponent<AudioSource>();


                }
                if (musicAudioSource.isPlaying)
                {
                    musicAudioSource.Stop();
                }

                musicAudioSource.volume = volume;
                musicAudioSource.clip = clip;
                musicAudioSource.Play();
                musicAudioSource.loop = true;
            }
        }
    }

    public void PauseMusic()
    {
        if (musicAudioSource != null && musicAudioSource.isPlaying)
        {
            musicAudioSource.Pause();
        }
    }

    public void StopMusic()
    {
        // A paused track does not report isPlaying, so calling this after PauseMusic leaves it
        // paused.
        if (musicAudioSource != null && musicAudioSource.isPlaying)
        {
            musicAudioSource.Stop();
        }
    }

    public void UnPauseMusic()
    {
        if (GameManager.Instance.MUSIC)
        {
            // With no music source yet, nothing has played, so the first music clip is started
            // instead.
            if (musicAudioSource == null)
            {
                PlayMusic(false);
            }
            else
            {
                musicAudioSource.Play();
            }
        }
    }

    AudioSource GetAudioSourceFromPool()
    {
        // Prefers an idle source that holds no paused loop. When every source is busy, the first
        // one is reused, and PlayOneShot layers onto it. An effect played before Start has run
        // builds the pool here. The pool needs at least one source.
        Start();
        foreach (AudioSource source in audioSourcePool)
        {
            if (source.isPlaying == false && !pausedSources.Contains(source))
            {
                return source;
            }
        }
        return audioSourcePool[0];
    }

    AudioClip GetSFXClip (string clipName)
    {   
        return GetClip(clipName, sfxClips);
    }

    AudioClip GetMusicClip(string clipName)
    {
        return GetClip(clipName, musicClips);
    }

    AudioClip GetClip(string clipName, List<AudioClip> audioList)
    {
        // Linear search by clip name; with duplicate names the first in the list wins.
        foreach (AudioClip clip in audioList)
        {
            if (clip.name == clipName)
            {
                return clip;
            }
        }

        Debug.LogError("ClipName :" + clipName + " not found. Returning Null");

        return null;
    }

	void PlaySoundEffect (string clip, float volume, Vector3 pos)
    {
        AudioClip tempClip = GetSFXClip(clip);

        if (tempClip != null)
        {
            // PlayClipAtPoint plays through a temporary source outside the pool, so SfxIsPlaying
            // never sees this effect, the stop methods cannot reach it, and a later DontInterrupt
            // call with the same name still plays.
            AudioSource.PlayClipAtPoint(tempClip, pos, volume);
        }
    }


    void PlaySoundEffect(string clip, float volume)
    {
        AudioClip tempClip = GetSFXClip(clip);

        if (tempClip != null)
        {
            AudioSource source = GetAudioSourceFromPool();
            // PlayOneShot leaves source.clip unchanged, so an idle source is given the clip for
            // SfxIsPlaying and the stop methods to find it by name; a busy one keeps its own clip.
            if (source.isPlaying == false)
            {
                source.clip = tempClip;
            }
            source.PlayOneShot(tempClip, volume);
        }
    }

    void PlaySoundEffectInLoop(string clip, float volume)
    {
        if (GameManager.Instance.SOUND)
        {
            AudioClip tempClip = GetSFXClip(clip);

            if (tempClip != null)
            {
                // If every source is busy this is the first pooled source, and replacing its clip
                // and calling Play cuts off what it was playing.
                AudioSource source = GetAudioSourceFromPool();
                // The volume stays on the source afterwards, and PlayOneShot scales by it: a
                // one-shot at 0.5 played later on a source left at 0.3 sounds at 0.15.
                source.volume = volume;
                source.clip = tempClip;
                source.Play();
                source.loop = true;

            }
        }
    }




    public void PauseLoopSound(string clipName)
    {
        // The lookup takes the first pooled source with this clip name, whether or not it is
        // playing.
        AudioSource source = getPlayingSfxSource(clipName);

        if (source != null)
        {
            source.Pause();
            // Recording it keeps GetAudioSourceFromPool from handing this idle-looking source to
            // another effect.
            pausedSources.Add(source);
        }
    }

    public void StopLoopSound(string clipName)
    {
        AudioSource source = getPlayingSfxSource(clipName);

        if (source != null)
        {
            source.Stop();
            // Removing it makes the source reusable again; removing an absent entry does nothing.
            pausedSources.Remove(source);
        }
    }

    public void UnPauseLoopSound(string clipName)
    {
        // With sound off, the loop stays paused and stays reserved.
        if (GameManager.Instance.SOUND)
        {
            AudioSource source = getPlayingSfxSource(clipName);

            if (source != null)
            {
                source.Play();
                pausedSources.Remove(source);
            }
        }
    }

    /// <summary>
    /// Looping effects go straight to PlaySoundEffectInLoop and skip the interrupt rules; others
    /// use DontCare.
    /// </summary>
    public void playSfx(string clipName, bool loop)
    {
        if (loop)
        {
            PlaySoundEffectInLoop(clipName, volume);
        }
        else
        {
            playSfx(clipName, volume);
        }
    }

    public void playSfx(string clipName, float volume, bool loop)
    {
        if (loop)
        {
            PlaySoundEffectInLoop(clipName, volume);
        }
        else
        {
            playSfx(clipName, volume, SoundInterruptType.DontCare);
        }
    }

    public void playSfx(string clipName)
    {
        playSfx(clipName, volume);
    }

    public void playSfx(string clipName, float volume)
    {
        playSfx(clipName, volume, SoundInterruptType.DontCare);
    }

    public void playSfx(string clipName, float volume, SoundInterruptType interruptType)
    {
        playSfx(clipName, volume, interruptType, new string[] { });
    }

    /// <summary>
    /// The array is copied into a list so both overload chains end in the List-based methods.
    /// </summary>
    public void playSfx(string clipName, float volume, SoundInterruptType interruptType, string[] alsoInterrupt)
    {
        playSfx(clipName, volume, interruptType, new List<string>(alsoInterrupt));
    }

    public void playSfx(string clipName, Vector3 pos)
    {
        playSfx(clipName, volume, pos);
    }

    public void playSfx(string clipName, float volume, Vector3 pos)
    {
        playSfx(clipName, volume, pos, SoundInterruptType.DontCare);
    }

    public void playSfx(string clipName, float volume, Vector3 pos, SoundInterruptType interruptType)
    {
        playSfx(clipName, volume, pos, interruptType, new string[] { });
    }

    public void playSfx(string clipName, float volume, Vector3 pos, SoundInterruptType interruptType, string[] alsoInterrupt)
    {
        playSfx(clipName, volume, pos, interruptType, new List<string>(alsoInterrupt));
    }


    /// <summary>
    /// DontCare plays whenever the clip exists, layering onto any copy already playing;
    /// DontInterrupt plays only when no pooled source with this name is playing; Interrupt stops
    /// the current copy and the listed others before playing; DontInterruptButInterruptOthers stops
    /// the listed others whether or not it plays. A value not in the switch does nothing.
    /// </summary>
    public void playSfx(string clipName, float volume, SoundInterruptType interruptType, List<string> alsoInterrupt)
    {
        if (GameManager.Instance.SOUND)
        {
            switch (interruptType)
            {
                case SoundInterruptType.DontCare:

                    PlaySoundEffect(clipName, volume);

                    break;
                case SoundInterruptType.DontInterrupt:

                    if (!SfxIsPlaying(clipName))
                    {
                        PlaySoundEffect(clipName, volume);
                    }

                    break;
                case SoundInterruptType.Interrupt:

                    if (SfxIsPlaying(clipName))
                    {
                        // SfxIsPlaying being true means some pooled source carries this clip name,
                        // so this lookup returns non-null.
                        getPlayingSfxSource(clipName).Stop();
                        stopPlayingSoundList(alsoInterrupt, clipName);
                        PlaySoundEffect(clipName, volume);
                    }
                    else
                    {
                        stopPlayingSoundList(alsoInterrupt, clipName);
                        PlaySoundEffect(clipName, volume);
                    }

                    break;
                case SoundInterruptType.DontInterruptButInterruptOthers:

                    if (!SfxIsPlaying(clipName))
                    {
                        PlaySoundEffect(clipName, volume);
                    }

                    // Runs on both paths, so the others are cut even when this effect was already
                    // playing and was not restarted.
                    stopPlayingSoundList(alsoInterrupt, clipName);
                    break;
            }
        }
    }

    /// <summary>
    /// Same rules as the pooled overload, but positional effects play outside the pool, so the
    /// checks and stops only see pooled copies.
    /// </summary>
    public void playSfx(string clipName, float volume, Vector3 pos, SoundInterruptType interruptType, List<string> alsoInterrupt)
    {
        if (GameManager.Instance.SOUND)
        {
            switch (interruptType)
            {
                case SoundInterruptType.DontCare:

                    PlaySoundEffect(clipName, volume,pos);

                    break;
                case SoundInterruptType.DontInterrupt:

                    if (!SfxIsPlaying(clipName))
                    {
                        PlaySoundEffect(clipName, volume, pos);
                    }

                    break;
                case SoundInterruptType.Interrupt:

                    if (SfxIsPlaying(clipName))
                    {
                        getPlayingSfxSource(clipName).Stop();
                        stopPlayingSoundList(alsoInterrupt, clipName);
                        PlaySoundEffect(clipName, volume,pos);
                    }
                    else
                    {
                        stopPlayingSoundList(alsoInterrupt, clipName);
                        PlaySoundEffect(clipName, volume, pos);
                    }

                    break;
                case SoundInterruptType.DontInterruptButInterruptOthers:

                    if (!SfxIsPlaying(clipName))
                    {
                        PlaySoundEffect(clipName, volume, pos);
                    }

                    stopPlayingSoundList(alsoInterrupt, clipName);
                    break;
            }
        }
    }

    void stopPlayingSoundList(List<string> alsoInterrupt, string callingSoundName)
    {
        if (alsoInterrupt.Count > 0)
        {
            foreach (string clipName in alsoInterrupt)
            {
                // Contains is a substring test: with calling name hit_big, a listed hit is skipped
                // and not stopped, and the calling sound itself is never stopped here.
                if (callingSoundName.Contains(clipName))
                {

                }
                else if (SfxIsPlaying(clipName))
                {
                    // Only playing sources are stopped, so a paused loop in the list stays paused
                    // and reserved.
                    getPlayingSfxSource(clipName).Stop();
                }

            }

        }
    }

    public bool SfxIsPlaying(string clipName)
    {
        foreach (AudioSource source in audioSourcePool)
        {
            // Only pooled sources count, and a paused source is not playing, so a paused loop
            // reads as false.
            if (source.clip != null && source.clip.name == clipName && source.isPlaying)
                return true;
        }
        return false;
    }

    public AudioSource getPlayingSfxSource(string clipName)
    {
        foreach (AudioSource source in audioSourcePool)
        {
            // Unlike SfxIsPlaying, this ignores isPlaying and returns the first pooled source with
            // the clip name even if it is stopped or paused; it returns null when none matches.
            if (source.clip != null && source.clip.name == clipName) return source;
        }
        return null;
    }
}
