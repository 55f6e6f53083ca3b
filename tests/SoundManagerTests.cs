/*
 * Tests of SoundManager built with two music clips of 2 seconds and three effect clips of 1
 * second. They read state from the component's AudioSources and from the log lines in
 * Debug.History. Durations come from sample count over rate: 2000 samples at 1000 Hz is 2 seconds.
 * Running past a clip's length shows whether looping keeps it playing. The assembly-wide attribute
 * turns off parallel test runs, because every test resets and reads shared static state: Engine,
 * Debug.History and GameManager.Instance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundManagerTests
{
    readonly SoundManager sound;

    public SoundManagerTests()
    {
        Engine.Reset();
        sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        foreach (string name in new[] { "theme", "battle" })
            sound.musicClips.Add(AudioClip.Create(name, 2000, 1, 1000, false));
        foreach (string name in new[] { "engine", "alarm", "horn" })
            sound.sfxClips.Add(AudioClip.Create(name, 1000, 1, 1000, false));
        // The first frame runs the manager's setup, which creates the AudioSources the tests
        // query.
        Engine.RunFrame();
    }

    AudioSource[] Sources()
    {
        return sound.gameObject.GetComponents<AudioSource>();
    }

    static int Logged(string line)
    {
        // Counts by suffix, so any prefix the log adds before the text does not matter.
        return Debug.History.Count(logged => logged.EndsWith(line));
    }

    [Fact]
    public void NamedMusicLoopsPausesAndResumes()
    {
        sound.PlayMusic("battle");
        // Three seconds outlasts the 2-second clip, so isPlaying afterwards shows the music is
        // looping.
        Engine.RunFor(3f);
        // Only the music source has a clip at this point, because no effect has played yet.
        AudioSource music = Sources().Single(source => source.clip != null);
        Assert.Equal("battle", music.clip.name);
        Assert.True(music.isPlaying && music.loop);
        sound.PauseMusic();
        Assert.False(music.isPlaying);
        sound.UnPauseMusic();
        Assert.True(music.isPlaying);
        sound.StopMusic();
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void UnPauseMusicBeforeAnyMusicStartsTheFirstClip()
    {
        sound.UnPauseMusic();
        // With no music chosen, UnPauseMusic starts the first music clip, "theme".
        Assert.True(Sources().Single(source => source.clip != null && source.clip.name == "theme").isPlaying);
    }

    [Fact]
    public void MusicOffPlaysNoMusic()
    {
        GameManager.Instance.MUSIC = false;
        sound.PlayMusic(true);
        sound.PlayMusic("theme", 1f);
        sound.UnPauseMusic();
        // Any AudioSource call would leave a line beginning "AudioSource", so none means every
        // music path was skipped.
        Assert.DoesNotContain(Debug.History, line => line.StartsWith("AudioSource"));
    }

    [Fact]
    public void EffectsPlayOnThePoolAtAPointAndInLoops()
    {
        // Setup leaves four sources on the manager's object.
        Assert.Equal(4, Sources().Length);
        sound.playSfx("engine");
        Assert.Equal(1, Logged("PlayOneShot engine"));
        Assert.Single(Sources(), source => source.isPlaying);
        // Playing at a point goes through PlayClipAtPoint instead of a one-shot.
        sound.playSfx("horn", new Vector3(1, 2, 3));
        Assert.Equal(1, Logged("PlayClipAtPoint horn at (1, 2, 3)"));

        sound.playSfx("alarm", true);
        // Two seconds outlasts the 1-second alarm, so only looping keeps it playing.
        Engine.RunFor(2f);
        Assert.True(sound.SfxIsPlaying("alarm"));
        sound.PauseLoopSound("alarm");
        Assert.False(sound.SfxIsPlaying("alarm"));
        sound.UnPauseLoopSound("alarm");
        Assert.True(sound.SfxIsPlaying("alarm"));
        sound.StopLoopSound("alarm");
        Assert.False(sound.SfxIsPlaying("alarm"));
    }

    [Fact]
    public void DontInterruptSkipsAPlayingClipAndDontCarePlaysIt()
    {
        sound.playSfx("alarm");
        // The first alarm is still playing, so DontInterrupt skips the second one.
        sound.playSfx("alarm", 0.5f, SoundInterruptType.DontInterrupt);
        Assert.Equal(1, Logged("PlayOneShot alarm"));

        sound.playSfx("engine", true);
        // A looping engine blocks DontInterrupt for both the one-shot and the at-point call, even
        // when other clips are listed.
        sound.playSfx("engine", 0.5f, SoundInterruptType.DontInterrupt, new[] { "alarm" });
        sound.playSfx("engine", 0.5f, new Vector3(), SoundInterruptType.DontInterrupt, new[] { "alarm" });
        Assert.Equal(0, Logged("PlayOneShot engine"));
        Assert.Equal(0, Logged("PlayClipAtPoint engine at (0, 0, 0)"));
        // DontCare plays the clip even though the looping engine is still running.
        sound.playSfx("engine", 0.5f, SoundInterruptType.DontCare);
        Assert.Equal(1, Logged("PlayOneShot engine"));
    }

    [Fact]
    public void InterruptStopsTheClipAndTheListedOnesThenPlaysIt()
    {
        sound.playSfx("engine", true);
        sound.playSfx("alarm", true);
        sound.playSfx("horn", true);
        // Interrupt stops the engine itself and the listed alarm, then plays engine once. Horn is
        // not listed, so it keeps playing.
        sound.playSfx("engine", 0.5f, SoundInterruptType.Interrupt, new[] { "alarm" });
        Assert.Equal(1, Logged("PlayOneShot engine"));
        Assert.False(sound.SfxIsPlaying("alarm"));
        Assert.True(sound.SfxIsPlaying("horn"));
        // After 1.5 seconds the 1-second one-shot has ended, so engine has stopped, which shows
        // its loop was stopped too.
        Engine.RunFor(1.5f);
        Assert.False(sound.SfxIsPlaying("engine"));
    }

    [Fact]
    public void DontInterruptButInterruptOthersKeepsTheClipAndStopsTheOthers()
    {
        sound.playSfx("engine", true);
        sound.playSfx("alarm", true);
        // Engine is in the list, but with this type the playing engine is kept and only alarm
        // stops; nothing new is played.
        sound.playSfx("engine", 0.5f, new Vector3(), SoundInterruptType.DontInterruptButInterruptOthers, new[] { "alarm", "engine" });
        Assert.Equal(0, Logged("PlayClipAtPoint engine at (0, 0, 0)"));
        Assert.True(sound.SfxIsPlaying("engine"));
        Assert.False(sound.SfxIsPlaying("alarm"));
    }

    [Fact]
    public void AnEffectPlaysOnALazyInstanceBeforeItsStart()
    {
        // The reset drops the constructed manager, so Instance creates a new one. An effect then
        // plays on it before any frame runs its setup.
        Engine.Reset();
        SoundManager.Instance.sfxClips.Add(sound.sfxClips[0]);
        SoundManager.Instance.playSfx("engine");
        Assert.Equal(1, Logged("PlayOneShot engine"));
    }

    [Fact]
    public void SoundOffPlaysNoEffect()
    {
        GameManager.Instance.SOUND = false;
        sound.playSfx("engine");
        sound.playSfx("alarm", true);
        sound.playSfx("horn", new Vector3());
        Assert.DoesNotContain(Debug.History, line => line.StartsWith("AudioSource"));
    }

    [Fact]
    public void UnknownClipLogsAnErrorAndPlaysNothing()
    {
        sound.playSfx("missing");
        sound.PlayMusic("missing");
        // The same error line is logged once for the missing effect and once for the missing
        // music.
        Assert.Equal(2, Logged("Error: ClipName :missing not found. Returning Null"));
        Assert.DoesNotContain(Debug.History, line => line.StartsWith("AudioSource"));
    }
}
