/*
 * Marks every level in LevelManager.Instance[0][0][0] complete through a temporary User and
 * destroys that User. It then starts the program and steps 600 frames to reach the hub. The test
 * expects a SectorRewardPopup on top while coins are 0, and 100 coins after its OK. When the hub
 * is started again, the coins are still 100, so the reward is paid once.
 */
using EvneDor;
using Game.UI;
using LevelManagerNamespace;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using UIManager = ZenveVio.UI.UIManager;
using static RunDeathsAndBoostsTests;

/// <summary>
/// From the host's start: a finished sector's reward at the ship hub.
/// </summary>
public class RewardsRemindersTests
{
    public RewardsRemindersTests()
    {
        // Every test starts from a reset engine loop and reset server answers.
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    [Fact]
    public void FinishedSector_AtTheHub_ShowsItsRewardPopup_WhoseOkPaysOnce()
    {
        User lUser = new GameObject("User").AddComponent<User>();
        LevelManager.Instance.BeginUpdateFromGS(null);
        foreach (LevelField lLevel in LevelManager.Instance[0][0][0])
        {
            lLevel.PersistentData.LevelComplete = true;
        }
        Object.DestroyImmediate(lUser.gameObject);
        Program.Start();
        EngineLoop.Step(600);

        SectorRewardPopup lPopup = Assert.IsType<SectorRewardPopup>(UIManager.Instance.TopPanel);
        Assert.Equal(0, Setting("Currency_Coins"));
        Commands.Tap("OkButton");
        EngineLoop.Step(3);
        Assert.Equal(100, Setting("Currency_Coins"));

        // The next visit to the hub.
        UIManager.Instance.ClearStack();
        GameController.Instance.StartShipHUD();
        EngineLoop.Step(3);
        Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);
        Assert.Equal(100, Setting("Currency_Coins"));
    }
}
