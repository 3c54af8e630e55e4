using Game.UI;
using UnityEngine;
using Xunit;
using static RunDeathsAndBoostsTests;
using UIManager = ZenveVio.UI.UIManager;

// The boss level fought to its boss summary and the rocket level flown to its end, as the start plays them from a save
// where every level is complete and every sector unlocked, each with no error logged.
public class BossRocketTests
{
    readonly GameLog m_Log = new GameLog();

    public BossRocketTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        Debug.unityLogger.logHandler = m_Log;
    }

    // A save where every level is complete and every sector unlocked, the map opened on the level's planet and sector,
    // and the taps that take the finished sector's reward and play the level.
    static void Play(int lPlanet, int lSector, string lLevel)
    {
        foreach (string lPlanetKey in new[] { "Planet:5a3f2c1e-0b6d-4e8a-9c71-2d4f6a8b0c01", "Planet:5a3f2c1e-0b6d-4e8a-9c71-2d4f6a8b0c02" })
        {
            for (int i = 0; i < 5; i++)
            {
                PlayerPrefs.SetString(lPlanetKey + "Level:" + i, "{\"$version\":\"LevelUserData.v1\",\"m_LevelComplete\":true}");
                PlayerPrefs.SetString(lPlanetKey + "Sector:" + i, "{\"$version\":\"SectorUserData.v1\",\"m_SectorUnlocked\":true}");
            }
        }
        PlayerPrefs.SetInt("CurrentPlanetIndex", lPlanet);
        PlayerPrefs.SetInt("CurrentSectorIndex", lSector);
        Program.Start();
        EngineLoop.Step(600);
        TapEach("OkButton", "Cockpit", "NavigationMachine", lLevel, "Play");
    }

    [Fact]
    public void BossLevel_TheBossBouncesRoundTheArena_ThenTheRunnerLandsOnTheFinish_AndTheBossSummaryLeadsToTheEndScreen()
    {
        Play(1, 0, "World02_Boss");

        // The transporter that brings the runner in plays its sound.
        Assert.True(StepUntil(() => m_Log.m_Lines.Exists(l => l.StartsWith("Playing ") && l.Contains(" on Transporter "))));
        Assert.True(StepUntil(() => UIManager.Instance.TopPanel is BossSummary, 1800));
        Assert.True(StepUntil(() => GameController.Instance.state == GameController.State.Result, 600));
        Assert.Empty(m_Log.m_Errors);
    }

    [Fact]
    public void RocketLevel_TheRunnerRidesItsRocketToTheEndTrigger_ThenTheLevelSummary_AndTheNextLevel()
    {
        Play(1, 0, "World02_Rocket");

        Assert.True(StepUntil(() => GameController.Instance.state == GameController.State.LevelGameplay));
        Assert.True(((GameObject)Build.Get(PlayerController.Instance, "m_Rocket")).activeInHierarchy);
        // Tilted right, it steers right, as far as the level's width.
        Input.QueueTilt(new Vector3(1f, 0f, 0f), 180);
        EngineLoop.Step(180);
        Assert.Equal(5f, PlayerController.Instance.TransformRoot.position.x, 3);
        Assert.True(StepUntil(() => UIManager.Instance.TopPanel is LevelSummary, 900));
        Assert.True(StepUntil(() => GeneratedTrackManager.Instance.CurrentLevelField.Meta.Name == "World02_Boss", 600));
        Assert.Empty(m_Log.m_Errors);
    }
}
