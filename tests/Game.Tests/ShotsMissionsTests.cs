using Game.UI;
using UnityEngine;
using Xunit;
using UIManager = ZenveVio.UI.UIManager;
using static RunDeathsAndBoostsTests;

/// <summary>The runner's shots at a level's enemy, the missions a run counts toward, and the replicator's pod, from the start.</summary>
public class ShotsMissionsTests
{
    public ShotsMissionsTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    // The hub, then the first level played from the map, frames frames into the run.
    static void PlayFirstLevel(int lFrames)
    {
        Program.Start();
        EngineLoop.Step(600);
        TapEach("Cockpit", "NavigationMachine", "World01_Level01", "Play");
        EngineLoop.Step(lFrames);
    }

    static Mission Mission(System.Collections.Generic.List<Mission> lMissions, string lName)
    {
        return lMissions.Find(m => m.m_Name == lName);
    }

    // A tap fires the cannon: with nothing locked on the shot flies straight on by its body's velocity; within range of
    // the enemy hovering over the path the shot homes on it and the contact kills it, which counts for its mission.
    [Fact]
    public void Start_ATapFiresAShotThatFlies_AndOneAtTheEnemyKillsIt()
    {
        PlayFirstLevel(210);
        Commands.Tap("InputManager");
        EngineLoop.Step(3);
        ProjectileShot lShot = Object.FindObjectOfType<ProjectileShot>();
        float lFired = lShot.transform.position.z;
        EngineLoop.Step(30);
        Assert.InRange(lShot.transform.position.z - lFired, 20f, 30f);

        EnemyHandler lEnemy = Object.FindObjectOfType<EnemyHandler>();
        EngineLoop.Step(226);
        Assert.InRange(lEnemy.transform.position.z - PlayerController.Instance.ModelTransform.position.z, 15f, 20f);
        Commands.Tap("InputManager");
        EngineLoop.Step(40);
        Assert.False(lEnemy.GetObject.activeSelf);
        Assert.Equal(0, Mission(MissionManager.Instance.CurrentDoodlbeanMissions, "ShootEnemy").GetRemain());
    }

    // The first level's run counts jumps and beans toward today's missions; passing the tutorial's end toasts their
    // progress; back in the hub they are saved.
    [Fact]
    public void Start_ARunCountsTowardTheMissions_ToastsThemAtTheTutorialsEnd_AndSavesThem()
    {
        PlayFirstLevel(460);
        Toaster lToaster = Object.FindObjectOfType<Toaster>();
        Assert.NotNull(lToaster);
        Assert.Equal("Jump 10 times", lToaster.p_progressMessage.text);
        Assert.Equal("3/10", lToaster.p_progressText.text);

        EngineLoop.Step(1100);
        Commands.Tap("BackToShip");
        EngineLoop.Step(200);
        Assert.Equal(0, Mission(MissionManager.Instance.CurrentDailyMissions, "DailyBeans").GetRemain());
        string lSaved;
        User.Instance.GetSetting("Daily_Missions", out lSaved);
        Assert.Contains("\\\"m_Name\\\":\\\"DailyJumps\\\",\\\"m_Counter\\\":10.0", lSaved);
    }

    // The pod shows its item once the room starts; a tap opens it: without coins the purchase is refused (no coins can be
    // bought here) and cancelling closes the pod on its item; with enough the item is bought and the next one shown.
    [Fact]
    public void Start_TheReplicatorRefusesAnItemWithoutCoins_AndSellsItWithEnough()
    {
        Program.Start();
        EngineLoop.Step(600);
        Commands.Tap("Replicator");
        EngineLoop.Step(120);
        Commands.Tap("ReplicatorMachine");
        EngineLoop.Step(60);
        Assert.IsType<ReplicatorPopup>(UIManager.Instance.TopPanel);
        Commands.Tap("OkButton");
        EngineLoop.Step(60);
        Assert.IsType<BetaPopup>(UIManager.Instance.TopPanel);
        Commands.Tap("OkButton");
        Commands.Tap("CancelButton");
        EngineLoop.Step(60);

        User.Instance.SetSettingCloud("Currency_Coins", 600);
        Commands.Tap("ReplicatorMachine");
        EngineLoop.Step(60);
        Commands.Tap("OkButton");
        EngineLoop.Step(60);
        Assert.IsType<TextAlertPopup>(UIManager.Instance.TopPanel);
        int lCoins;
        User.Instance.GetSetting("Currency_Coins", out lCoins);
        Assert.Equal(100, lCoins);
        Commands.Tap("OkButton");
        EngineLoop.Step(60);
        Commands.Tap("ReplicatorMachine");
        EngineLoop.Step(60);
        Assert.IsType<ReplicatorPopup>(UIManager.Instance.TopPanel);
    }
}
