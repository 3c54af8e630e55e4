/*
 * Tests pickups during a run, using RunTests.Game and RunTests.Play to build and start the level.
 * A coin placed on the player is collected once, counted with the coin multiplier boost and shown
 * on the HUD. Checkpoints bank the counts, and restoring one drops what was collected after it.
 */
using BrivaRo.PickupManager;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Pickups in a run: models the FFPickupManager hands to the player, counted by GameController's stores.
/// </summary>
public class PickupTests
{
    public PickupTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
    }

    // A coin of the level: its type asset named "Coin", its spinning part and glow, where the player stands.
    static PickupModelCoin Coin()
    {
        // Coin models are created inactive, so their references are set before Awake, and they are
        // placed at the player's model so the next frames collect them.
        PickupCoin lType = ScriptableObject.CreateInstance<PickupCoin>();
        lType.name = "Coin";
        GameObject lObject = new GameObject("Coin");
        lObject.SetActive(false);
        PickupModelCoin lCoin = lObject.AddComponent<PickupModelCoin>().Set("m_ModelType", lType)
            .Set("m_RotateRoot", lObject.Child<Transform>("Rotate").transform).Set("m_GlowScale", lObject.Child<Transform>("Glow").transform);
        lObject.transform.position = PlayerController.Instance.ModelTransform.position;
        lObject.SetActive(true);
        return lCoin;
    }

    [Fact]
    public void CoinReachedByThePlayer_IsCollectedOnce_TimesTheMultiplier_AndShownOnTheHUD()
    {
        GameController lGame = RunTests.Game();
        // A quantity of 1 lets ToggleBoost succeed and switch the multiplier on before the run
        // starts.
        User.Instance.SetSetting("CoinMultiplierQuantity", 1);
        Assert.True(BoostManager.Instance.ToggleBoost(BoostManager.Instance.CoinMultiplier, true));
        RunTests.Play();
        EngineLoop.Step(5);

        PickupModelCoin lCoin = Coin();
        EngineLoop.Step(3);

        // A coin that is collected is deactivated; the HUD path read below is the counter that
        // RunTests.Game builds under "Collected".
        Assert.False(lCoin.gameObject.activeSelf);
        // One coin counts as 2 while the multiplier is on.
        Assert.Equal(2, lGame.CoinsCollected);
        Assert.Equal("2", Object.FindObjectOfType<LevelHUD>().transform.Find("Collected/m_CoinsCollected/Count").GetComponent<Text>().text);
    }

    [Fact]
    public void Checkpoint_BanksTheCounts_AndARestoreDropsWhatCameAfter()
    {
        GameController lGame = RunTests.Game();
        RunTests.Play();
        EngineLoop.Step(5);
        Coin();
        EngineLoop.Step(2);

        // The checkpoint banks the single coin collected so far.
        lGame.LevelCheckPoint();
        Coin();
        EngineLoop.Step(2);
        Assert.Equal(2, lGame.CoinsCollected);

        lGame.LevelCheckPointReset();
        // The reset drops the coin collected after the checkpoint, leaving the banked 1.
        Assert.Equal(1, lGame.CoinsCollected);
        Assert.Equal(1, lGame.BankedCoins);
    }
}
