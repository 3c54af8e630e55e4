/*
 * Tests the audio pool manager through the clip types that play on it. The constructor resets the
 * engine loop, adds the manager and steps once before any test plays. The tests cover playing
 * until a clip ends, a delayed start that reserves its source, a random pick among variants, the
 * pool running out and freeing, and pause and resume.
 */
using UnityEngine;
using Xunit;

public class AudioPoolTests
{
    readonly AudioPoolManager m_Pool;

    public AudioPoolTests()
    {
        EngineLoop.Reset();
        m_Pool = new GameObject("AudioPool").AddComponent<AudioPoolManager>();
        EngineLoop.Step();
    }

    static AudioPoolClip Clip(string lName, float lSeconds, bool lLoop = false, float lDelay = 0f)
    {
        // The clip has 1000 samples per second, so its length in seconds times 1000 gives the
        // sample count; for example, 0.5 s gives 500 samples.
        return new AudioPoolClip { m_Clip = AudioClip.Create(lName, (int)(lSeconds * 1000), 1, 1000, false), m_Volume = 0.25f, m_Pitch = 1.5f, m_Loop = lLoop, m_Delay = lDelay };
    }

    [Fact]
    public void PlayClip_PlaysOnAPooledSourceUntilTheClipEnds()
    {
        AudioPoolClip lClip = Clip("jump", 0.5f);

        AudioSource lSource = lClip.PlayClip();

        Assert.NotNull(lSource);
        Assert.Same(m_Pool.transform, lSource.transform.parent);
        Assert.Same(lClip.m_Clip, lSource.clip);
        Assert.Equal(0.25f, lSource.volume);
        Assert.Equal(1.5f, lClip.Pitch);
        Assert.True(lClip.IsPlaying());

        // Sixty steps outlast the half-second clip.
        EngineLoop.Step(60);

        Assert.False(lClip.IsPlaying());
    }

    [Fact]
    public void DelayedPlay_ReservesASourceAndStartsAfterTheDelay()
    {
        AudioPoolClip lClip = Clip("land", 1f, false, 0.5f);

        AudioSource lSource = lClip.PlayClip();

        Assert.NotNull(lSource);
        Assert.False(lSource.isPlaying);
        // The reserved source is not handed to another play while it waits.
        Assert.NotSame(lSource, Clip("other", 1f).PlayClip());

        // Twenty steps fall short of the 0.5 s delay, while thirty-five in all reach it.
        EngineLoop.Step(20);
        Assert.False(lSource.isPlaying);

        EngineLoop.Step(15);
        Assert.True(lSource.isPlaying);
        Assert.Same(lClip.m_Clip, lSource.clip);
    }

    [Fact]
    public void RandomClip_PlaysOneOfItsVariants()
    {
        AudioPoolRandomClip lRandom = new AudioPoolRandomClip { m_Clips = new[] { Clip("a", 1f), Clip("b", 1f), Clip("c", 1f) } };

        AudioSource lSource = lRandom.PlayClip();

        Assert.NotNull(lSource);
        Assert.Contains(lRandom.CurrentClip, lRandom.m_Clips);
        Assert.Same(lRandom.CurrentClip.m_Clip, lSource.clip);
        Assert.True(lRandom.IsPlaying());

        Assert.Null(new AudioPoolRandomClip().PlayClip());
    }

    [Fact]
    public void ExhaustedPool_ReturnsNullUntilASourceFrees()
    {
        // Fifteen looping sources plus the short clip make sixteen plays that get a source; the
        // seventeenth gets null.
        for (int l = 0; l < 15; l++)
        {
            Assert.NotNull(Clip("loop" + l, 1f, true).PlayClip());
        }
        AudioPoolClip lShort = Clip("short", 0.1f);
        Assert.NotNull(lShort.PlayClip());

        Assert.Null(Clip("one too many", 1f).PlayClip());

        // Ten steps outlast the 0.1 s clip, so its source frees for the next play.
        EngineLoop.Step(10);
        Assert.NotNull(Clip("after", 1f).PlayClip());
    }

    [Fact]
    public void PauseAndUnPause_ResumeOnlyWhatWasPlaying()
    {
        AudioPoolClip lPlaying = Clip("music", 1f, true);
        lPlaying.PlayClip();
        AudioPoolClip lStopped = Clip("stopped", 1f, true);
        lStopped.PlayClip();
        // This clip is stopped before the pause, so UnPause must leave it silent.
        lStopped.Stop();

        m_Pool.Pause();
        Assert.False(lPlaying.IsPlaying());

        m_Pool.UnPause();
        Assert.True(lPlaying.IsPlaying());
        Assert.False(lStopped.IsPlaying());
    }
}
