/*
 * Checks TweenTime, which eases Time.timeScale to a target over a duration. Begin starts it on a
 * new GameObject, and frames advance with EngineLoop.Step. onFinished fires once the target is
 * reached; with zero duration the target applies immediately and the tween is left disabled.
 */
using UnityEngine;
using Xunit;

public class TweenTests
{
    public TweenTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void TweenTime_EasesTheTimeScaleAndFiresOnFinished()
    {
        bool lFinished = false;
        TweenTime lTween = TweenTime.Begin(new GameObject("Slowdown"), 0.5f, 0.25f);
        EventDelegate.Add(lTween.onFinished, () => lFinished = true);

        // 15 frames is about halfway through the 0.5 duration, so the scale lies between its start
        // and the 0.25 target.
        EngineLoop.Step(15);
        Assert.InRange(Time.timeScale, 0.4f, 0.9f);
        Assert.False(lFinished);

        EngineLoop.Step(20);
        Assert.Equal(0.25f, Time.timeScale, 3);
        Assert.True(lFinished);
    }

    [Fact]
    public void TweenTime_WithNoDurationSetsTheTimeScaleAtOnce()
    {
        TweenTime lTween = TweenTime.Begin(new GameObject("Stop"), 0f, 0f);

        Assert.Equal(0f, Time.timeScale);
        Assert.False(lTween.enabled);
    }
}
