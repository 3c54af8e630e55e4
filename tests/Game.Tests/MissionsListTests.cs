using Game.UI;
using UnityEngine;
using Xunit;
using UIManager = ZenveVio.UI.UIManager;
using static RunDeathsAndBoostsTests;

/// <summary>The missions list, opened in the hub after the first level: its cards collect rewards and skip missions.</summary>
public class MissionsListTests
{
    public MissionsListTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    static void Tap(string lName)
    {
        Commands.Tap(lName);
        EngineLoop.Step(3);
    }

    static MissionCard Card(string lMission)
    {
        return System.Array.Find(MissionsScreen.Instance.m_Grid.GetComponentsInChildren<MissionCard>(true), c => c.MissionData.m_Name == lMission);
    }

    // The first level (no shot at its enemy) completes the jump mission: its card collects 50 coins once, which the hub
    // shows when the list closes; the unshot enemy's mission (no collect button while incomplete) is skipped only with
    // its cost in blue coins (none once the level's chased one is spent), stays complete after a restart, then is
    // collected.
    [Fact]
    public void Start_TheListCollectsACompletedMissionOnce_AndSkipsAnotherForItsBlueCoins()
    {
        PlayerPrefs.FilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
        Program.Start();
        EngineLoop.Step(600);
        TapEach("Cockpit", "NavigationMachine", "World01_Level01", "Play");
        EngineLoop.Step(1500);
        Tap("BackToShip");
        EngineLoop.Step(200);
        Assert.True(Commands.Show("MissionsScreen"));
        EngineLoop.Step(3);
        int lCoins = Setting("Currency_Coins");
        Assert.False(Card("ShootEnemy").transform.Find("CollectButton").gameObject.activeSelf);

        Tap("Jump 10 times/CollectButton");
        Tap("Jump 10 times/CollectButton");
        Assert.Equal(lCoins + 50, Setting("Currency_Coins"));
        Assert.False(Card("DailyJumps").transform.Find("CollectButton").gameObject.activeSelf);
        Input.QueueKey(KeyCode.Escape);
        EngineLoop.Step(2);
        Assert.Equal((lCoins + 50).ToString(), ((UnityEngine.UI.Text)Build.Get(Object.FindObjectOfType<ShipHUD>(), "m_CoinsText")).text);
        Commands.Show("MissionsScreen");

        Mission lShoot = MissionManager.Instance.CurrentDoodlbeanMissions.Find(m => m.m_Name == "ShootEnemy");
        User.Instance.SetSetting("Currency_Gems", 0);
        Tap("Shoot 1 enemies/SkipButton");
        Assert.IsType<BetaPopup>(UIManager.Instance.TopPanel);
        Assert.Equal(1, lShoot.GetRemain());

        User.Instance.SetSetting("Currency_Gems", 3);
        Tap("Shoot 1 enemies/SkipButton");
        Tap("Shoot 1 enemies/SkipButton");
        Assert.Equal(3 - lShoot.GetSkipCost, Setting("Currency_Gems"));
        Restart();
        Assert.Equal(0, MissionManager.Instance.CurrentDoodlbeanMissions.Find(m => m.m_Name == "ShootEnemy").GetRemain());
        Commands.Show("MissionsScreen");
        EngineLoop.Step(3);
        Tap("Shoot 1 enemies/CollectButton");
        Assert.Equal(lCoins + 100, Setting("Currency_Coins"));
    }
}
