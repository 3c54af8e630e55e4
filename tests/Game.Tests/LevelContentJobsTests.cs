using System.Collections.Generic;
using Game.UI;
using UnityEngine;
using Xunit;
using static RunDeathsAndBoostsTests;
using UIManager = ZenveVio.UI.UIManager;

// What the general levels hold, as the start plays the first one from a fresh or seeded save: the checkpoint row and
// the restart popup's continues, the camera shake, the coins, the coin ring and the chase, the ambient and the level's
// sounds, each with no exception logged.
public class LevelContentJobsTests
{
    readonly GameLog m_Log = new GameLog();

    public LevelContentJobsTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        Debug.unityLogger.logHandler = m_Log;
    }

    static PlayerController Player { get { return PlayerController.Instance; } }

    // The hub, the first level's popup (where the checkpoint flag boost is switched on if asked), then the run.
    static void Run(bool lCheckpointFlag)
    {
        Program.Start();
        EngineLoop.Step(600);
        TapEach(lCheckpointFlag ? new[] { "Cockpit", "NavigationMachine", "World01_Level01", "CheckpointFlagBoost", "ActivateBoost" } : new[] { "Cockpit", "NavigationMachine", "World01_Level01" });
        Commands.Tap("Play");
        Assert.True(StepUntil(() => GameController.Instance.state == GameController.State.LevelGameplay));
    }

    // A fall past the checkpoint row shakes the camera about where it comes to rest, and the restart popup offers only
    // the continue: for a blue coin of the three in the save, or free with the checkpoint flag boost on. Either resumes
    // the run at the checkpoint.
    [Theory]
    [InlineData("CoinContinue", "FreeContinue", 2)]
    [InlineData("FreeContinue", "CoinContinue", 0)]
    public void AFallPastTheCheckpoint_ShakesTheCamera_AndOffersAContinueThatResumesThere(string lOffer, string lHidden, int lBlueCoinsLeft)
    {
        bool lFree = lOffer == "FreeContinue";
        PlayerPrefs.SetInt(lFree ? "CheckpointFlagQuantity" : "Currency_Gems", lFree ? 1 : 3);
        PlayerPrefs.SetInt("CheckpointFlagLocked", 0);
        Run(lFree);
        Assert.True(StepUntil(() => Player.CheckpointActive, 300));
        Input.QueueTilt(new Vector3(1f, 0f, 0f), 120);
        Transform lCamera = CameraController.Instance.MainCamera.transform;
        Assert.True(StepUntil(() => (bool)Build.Get(CameraController.Instance, "m_UseShake"), 300));
        List<Vector3> lShaken = new List<Vector3>();
        for (int i = 0; i < 60 && (bool)Build.Get(CameraController.Instance, "m_UseShake"); i++)
        {
            EngineLoop.Step();
            lShaken.Add(lCamera.position);
        }
        Assert.True(StepUntil(() => UIManager.Instance.TopPanel is RestartPopup, 300));
        Assert.Contains(lShaken, lPosition => Vector3.Distance(lPosition, lCamera.position) > 0.1f);
        Assert.Null(GameObject.Find("Restart"));
        Assert.Null(GameObject.Find(lHidden));

        Commands.Tap(lOffer);
        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Running, 200));
        Assert.InRange(Player.CurrentLanePosition.z, 52f, 56f);
        Assert.Equal(lBlueCoinsLeft, PlayerPrefs.GetInt("Currency_Gems"));
        Assert.Empty(m_Log.m_Errors);
    }

    // The run picks up the coin, then the coin ring's two coins; the chase carries the blue coin from row 6 to row 8 once
    // the runner comes near, where the runner picks it up.
    [Fact]
    public void Level_HoldsACoinACoinRingAndAChasedBlueCoin()
    {
        Run(false);
        Transform lChase = GameObject.Find("/Collectables/Chase").transform;
        Assert.True(StepUntil(() => Player.ModelTransform.position.z > 90f, 600));
        Assert.Equal(3, GameController.Instance.CoinsCollected);
        Assert.Equal(108f, lChase.position.z);

        Assert.True(StepUntil(() => Player.ModelTransform.position.z > 140f, 600));
        Assert.Equal(144f, lChase.position.z);
        Assert.Equal(0, GameController.Instance.BlueCoinsCollected);
        EngineLoop.Step(20);
        Assert.Equal(1, GameController.Instance.BlueCoinsCollected);
        Assert.Empty(m_Log.m_Errors);
    }

    // The level's ambient plays from its start; the pool logs the flip platform's turn, the shot, its hit on the enemy
    // and the enemy's death.
    [Fact]
    public void Level_PlaysItsAmbient_AndTheFlipShotAndEnemySounds()
    {
        Run(false);
        Assert.Equal("Ambient", AudioControllerNew.Instance.CurrentAudioClip.name);
        Transform lEnemy = UnityEngine.Object.FindObjectOfType<EnemyHandler>().transform;
        Assert.True(StepUntil(() => lEnemy.position.z - Player.ModelTransform.position.z < 18f, 600));
        Commands.Tap("InputManager");
        EngineLoop.Step(60);
        foreach (string lClip in new[] { "Audio", "AudioShoot", "AudioHit", "DeathSound" })
        {
            Assert.Contains(m_Log.m_Lines, lLine => lLine.StartsWith("Playing " + lClip + " on "));
        }
        Assert.Empty(m_Log.m_Errors);
    }
}
