using System;
using System.IO;
using UnityEngine;
using Xunit;
using static RunDeathsAndBoostsTests;

public class StartSoundTests
{
    public StartSoundTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    // A session from a fresh start as a player plays it: an NGUI button in the hub, the map swiped there and back, level 1 to the
    // finish. The pool logs each play; the device check ends on the shipped config's tier, with no exception.
    [Fact]
    public void Start_ASessionPlaysItsSounds_OnARealPerformanceTier()
    {
        TextWriter lOut = Console.Out;
        StringWriter lLog = new StringWriter();
        Console.SetOut(lLog);
        try
        {
            Program.Start();
            EngineLoop.Step(600);
            TapEach("BuyButton", "Cockpit", "NavigationMachine");
            foreach (string lDirection in new[] { "left", "right" })
            {
                Commands.Swipe(lDirection);
                EngineLoop.Step(60);
            }
            TapEach("World01_Level01", "Play");
            EngineLoop.Step(1500);
        }
        finally
        {
            Console.SetOut(lOut);
        }

        Assert.Equal(GameController.State.Result, GameController.Instance.state);
        Assert.Equal(PerformanceDetector.PerformanceLevel.HIGH, PerformanceDetector.Instance.performanceLevel);
        foreach (string lClip in new[] { "Button_Click", "SwipeAudio", "Jump", "Land", "AudioCelebration" })
        {
            Assert.Contains("Playing " + lClip + " on ", lLog.ToString());
        }
        Assert.DoesNotContain("[Exception]", lLog.ToString());
    }
}
