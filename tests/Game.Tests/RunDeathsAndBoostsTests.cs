/*
 * Plays the level of RunTests.Game() frame by frame and checks steering, boosts, pickups, hits,
 * and the death, restart and continue flow. The internal helpers are imported statically by other
 * test classes: StepUntil, Setting, TapEach, Restart and Running step the engine loop, read save
 * numbers, walk the UI and start a run. Obstacle and Coin place colliders and coins straight into
 * the scene. Boosts are stocked in the save and toggled in BoostManager before RunTests.Play, so
 * the run starts with them.
 */
using System;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;

/// <summary>
/// Playing a level: steering, boosts, hits and death, and continues, through the
/// level scene of RunTests.Game().
/// </summary>
public class RunDeathsAndBoostsTests
{
    public RunDeathsAndBoostsTests()
    {
        // Every test starts from a reset engine loop and reset server answers.
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
    }

    static PlayerController Player { get { return PlayerController.Instance; } }

    // Steps frames until the condition holds (at most lFrames); answers whether it did.
    internal static bool StepUntil(Func<bool> lCondition, int lFrames = 900)
    {
        // The condition is checked before each step and once more at the end, so it may run
        // lFrames + 1 times. A condition that holds at once costs no frame, and a side effect
        // inside it, as in the tilt test, also happens on that last call.
        for (int i = 0; i < lFrames && !lCondition(); i++)
        {
            EngineLoop.Step();
        }
        return lCondition();
    }

    // A number the save holds.
    internal static int Setting(string lKey)
    {
        // GetSetting's bool result is ignored, so a key it does not find yields whatever it leaves
        // in lValue.
        int lValue;
        User.Instance.GetSetting(lKey, out lValue);
        return lValue;
    }

    // Taps each named object in turn, 2 s apart, as a player goes from screen to screen.
    internal static void TapEach(params string[] lNames)
    {
        foreach (string lName in lNames)
        {
            Commands.Tap(lName);
            EngineLoop.Step(120);
        }
    }

    // The program quit as the host quits it and started again from its save (a file set as PlayerPrefs.FilePath before
    // the first start; read back, then deleted); lBeforeStart sets the new run's server answers.
    internal static void Restart(Action lBeforeStart = null)
    {
        // Quit is sent and the prefs saved before the reset, and the path is kept in a local
        // across it. lBeforeStart runs after the reset, so the answers it sets are in place for
        // Program.Start.
        EngineLoop.SendApplicationMessage("OnApplicationQuit");
        PlayerPrefs.Save();
        string lFile = PlayerPrefs.FilePath;
        EngineLoop.Reset();
        PlayerPrefs.FilePath = lFile;
        PlayerPrefs.FilePath = null;
        System.IO.File.Delete(lFile);
        lBeforeStart?.Invoke();
        Program.Start();
        EngineLoop.Step(600);
    }

    // The level played up to the run.
    internal static GameController Running()
    {
        GameController lGame = RunTests.Game();
        RunTests.Play();
        // Fails the test if gameplay is not reached within StepUntil's default 900 frames.
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay));
        return lGame;
    }

    // An obstacle across the track at lZ, as a level's enemies and hazards sit on it.
    static Collider Obstacle(string lTag, int lLayer, float lZ)
    {
        // A 4 by 12 by 0.5 box centred on x 0 and y 0 at depth lZ. Its tag and layer choose the
        // hit, as with ObstacleEnemy on layer 11 or ObstacleIndestructable on layer 10.
        BoxCollider lBox = new GameObject(lTag).AddComponent<BoxCollider>();
        lBox.size = new Vector3(4f, 12f, 0.5f);
        lBox.transform.position = new Vector3(0f, 0f, lZ);
        lBox.gameObject.tag = lTag;
        lBox.gameObject.layer = lLayer;
        return lBox;
    }

    // A small coin of the level at lPosition, which a magnet or a ring may pull in.
    static PickupModelCoin Coin(Vector3 lPosition, Transform lParent = null)
    {
        PickupCoin lType = ScriptableObject.CreateInstance<PickupCoin>();
        lType.name = "Coin";
        GameObject lObject = new GameObject("Coin");
        // The object stays inactive while its parent, position, tag and components are set, and is
        // activated last, so its components first run with every field in place.
        lObject.SetActive(false);
        // Parenting with worldPositionStays false and then setting position keeps lPosition a
        // world position, even under a ring.
        lObject.transform.SetParent(lParent, false);
        lObject.transform.position = lPosition;
        lObject.tag = "Pickup_CoinSmall";
        lObject.AddComponent<SphereCollider>();
        lObject.AddComponent<PickupAttract>();
        PickupModelCoin lCoin = lObject.AddComponent<PickupModelCoin>().Set("m_ModelType", lType)
            .Set("m_RotateRoot", lObject.Child<Transform>("Rotate").transform).Set("m_GlowScale", lObject.Child<Transform>("Glow").transform);
        lObject.SetActive(true);
        return lCoin;
    }

    // A part of a Game_UI panel, active or not.
    static GameObject Part(string lPath)
    {
        return UIManager.Instance.transform.Find(lPath).gameObject;
    }

    static string HUDText(string lPath)
    {
        return Part("LevelHUD/" + lPath).GetComponent<Text>().text;
    }

    [Fact]
    public void PlatformProperties_ACheckpointBanksTheRun_AndSpikesKill()
    {
        GameController lGame = RunTests.Game();
        // Rows 2 and 3 get a checkpoint and spikes. The coin taken before the checkpoint is banked
        // as 1, and the spikes' death comes at RowCurrentIndex 2.
        RunTests.s_RowPlatforms[2] = "Checkpoint";
        RunTests.s_RowPlatforms[3] = "Spikes";
        RunTests.Play();
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay));
        lGame.Collect(0, "Coin");

        Assert.True(StepUntil(() => Player.CheckpointActive));
        Assert.Equal(1, lGame.BankedCoins);
        Assert.Equal(PlayerController.eState.Running, Player.PlayerState);

        Assert.True(StepUntil(() => Player.PlayerState != PlayerController.eState.Running));
        Assert.Equal(PlayerController.eState.Damaged, Player.PlayerState);
        Assert.Equal(3, GeneratedTrackManager.Instance.RowCurrentIndex + 1);
    }

    [Fact]
    public void Tilt_SteersTheRunnerSideways_AndOffThePlatformsIntoAFall()
    {
        Running();
        // Tilt is read from the Horizontal axis at sensitivity 10, and each StepUntil check queues
        // a right arrow so the tilt stays held. lSide keeps the last x while still running, which
        // must pass 2 before the fall.
        SwipeInterpreter.Instance.m_TiltInputName = "Horizontal";
        Player.TiltSensitivity = 10f;
        float lSide = 0f;
        Assert.True(StepUntil(() =>
        {
            Input.QueueKey(KeyCode.RightArrow);
            if (Player.PlayerState == PlayerController.eState.Running)
            {
                lSide = Player.CurrentLanePosition.x;
            }
            return Player.PlayerState != PlayerController.eState.Running;
        }));

        Assert.True(lSide > 2f);
        Assert.True(Player.TiltAmount > 0f);
        Assert.Equal(PlayerController.eState.Damaged, Player.PlayerState);
    }

    [Fact]
    public void Shield_AbsorbsAnEnemy_CountedDownOnTheHUD_AndTheNextEnemyKills()
    {
        GameController lGame = RunTests.Game();
        // One shield is stocked and toggled on. The enemy at 27 uses it up, leaving 0 on the
        // runner, the HUD and the save, and the enemy at 45 kills the runner between 43 and 46.
        User.Instance.SetSetting("ShieldQuantity", 1);
        Assert.True(BoostManager.Instance.ToggleBoost(BoostManager.Instance.Shield, true));
        RunTests.Play();
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay));
        Assert.Equal("x1", HUDText("m_ShieldsRemainingText"));
        Obstacle("ObstacleEnemy", 11, 27f);
        Obstacle("ObstacleEnemy", 11, 45f);

        Assert.True(StepUntil(() => Player.CurrentLanePosition.z > 30f));
        Assert.Equal(PlayerController.eState.Running, Player.PlayerState);
        Assert.Equal(0, Player.ShieldCount);
        Assert.Equal("x0", HUDText("m_ShieldsRemainingText"));
        Assert.Equal(0, BoostManager.Instance.Shield.GetBoostQuantity());

        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Damaged, 200));
        Assert.InRange(Player.CurrentLanePosition.z, 43f, 46f);
    }

    [Fact]
    public void CoinMagnet_PullsInTheSmallCoinsWithinItsRadius()
    {
        GameController lGame = RunTests.Game();
        User.Instance.SetSetting("CoinMagnetQuantity", 1);
        Assert.True(BoostManager.Instance.ToggleBoost(BoostManager.Instance.CoinMagnet, true));
        RunTests.Play();
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay));

        // Two coins lie 2 ahead, one 6 and one 14 to the side; within 30 frames only one of them
        // is expected collected.
        Coin(Player.ModelTransform.position + new Vector3(6f, 0f, 2f));
        Coin(Player.ModelTransform.position + new Vector3(14f, 0f, 2f));
        EngineLoop.Step(30);

        Assert.Equal(1, lGame.CoinsCollected);
    }

    [Fact]
    public void CoinRing_ReachedByThePlayer_FlingsItsCoinsAtThePlayer()
    {
        GameController lGame = Running();
        PickupCoinRing lType = ScriptableObject.CreateInstance<PickupCoinRing>();
        lType.name = "CoinRing";
        GameObject lRing = new GameObject("CoinRing");
        // The ring is built inactive, with its two coins 5 to either side as children, and placed
        // 3 ahead; once it is active, both coins are expected collected within 40 frames.
        lRing.SetActive(false);
        lRing.AddComponent<SphereCollider>();
        lRing.AddComponent<PickupModelCoinRing>().Set("m_ModelType", lType);
        lRing.transform.position = Player.ModelTransform.position + new Vector3(0f, 0f, 3f);
        Coin(lRing.transform.position + new Vector3(5f, 0f, 0f), lRing.transform);
        Coin(lRing.transform.position + new Vector3(-5f, 0f, 0f), lRing.transform);
        lRing.SetActive(true);
        EngineLoop.Step(40);

        Assert.Equal(2, lGame.CoinsCollected);
    }

    [Fact]
    public void ApplicationPause_FreezesTheRun_AndTheResumeRestoresIt()
    {
        Running();
        // Pausing the application sets the time scale to 0, so 10 frames leave z unchanged;
        // resuming sets it back to 1 and the runner moves on.
        EngineLoop.SendApplicationMessage("OnApplicationPause", true);
        Assert.Equal(0f, Time.timeScale);
        float lDistance = Player.CurrentLanePosition.z;
        EngineLoop.Step(10);
        Assert.Equal(lDistance, Player.CurrentLanePosition.z);

        EngineLoop.SendApplicationMessage("OnApplicationPause", false);
        Assert.Equal(1f, Time.timeScale);
        EngineLoop.Step(10);
        Assert.True(Player.CurrentLanePosition.z > lDistance);
    }

    [Fact]
    public void ObstacleHit_KillsTheRunner_AndWithoutACheckpointThePopupOffersARestartFromTheStart()
    {
        GameController lGame = Running();
        // The coin and the death at 27 come with no checkpoint, so the popup offers only a
        // restart. After the restart the run is back within 2 of the start, with the coins at 0.
        lGame.Collect(0, "Coin");
        Obstacle("ObstacleIndestructable", 10, 27f);
        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Damaged));
        Assert.IsType<RestartPopup>(UIManager.Instance.TopPanel);
        Assert.True(Part("RestartPopup/m_RestartObject").activeSelf);
        Assert.False(Part("RestartPopup/m_CoinContinueObject").activeSelf);

        UIManager.Instance.TopPanel.GetComponent<RestartPopup>().ButtonEvent_Restart();
        UnityEngine.Object.Destroy(GameObject.Find("ObstacleIndestructable"));
        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Running, 200));
        Assert.InRange(Player.CurrentLanePosition.z, 0f, 2f);
        Assert.Equal(0, lGame.CoinsCollected);
        Assert.IsNotType<RestartPopup>(UIManager.Instance.TopPanel);
    }

    [Fact]
    public void DeathEffect_HidesTheRunner_AndHoldsThePopupForItsClock()
    {
        GameController lGame = RunTests.Game();
        // A 1 s death clock with the mesh hidden; set as the theme's only m_DeathEffects entry by
        // reflection, it is the effect the hit is expected to use.
        DeathEffectDetails lEffect = new DeathEffectDetails { m_Type = ePlayerDeaths.Generic, m_HidePlayer = true, m_DeathClock = 1f, m_Effect = new DeathEffectObject { m_Audio = new AudioPoolClip() } };
        ((DeathEffectsScriptableObject)typeof(ThemeManager).GetField("m_DeathEffects", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ThemeManager.Instance)).m_DeathEffects = new[] { lEffect };
        RunTests.Play();
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay));
        Obstacle("ObstacleIndestructable", 10, 27f);

        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Damaged));
        Assert.IsType<RestartScreen>(UIManager.Instance.TopPanel);
        Assert.False(Player.CharacterHandler.m_MeshTransform.gameObject.activeSelf);
        // At 60 frames a second, the 1 s clock keeps the RestartScreen up at 55 frames, and the
        // RestartPopup replaces it by 65.
        EngineLoop.Step(55);
        Assert.IsType<RestartScreen>(UIManager.Instance.TopPanel);
        EngineLoop.Step(10);
        Assert.IsType<RestartPopup>(UIManager.Instance.TopPanel);
    }

    [Fact]
    public void CheckpointFlag_MakesTheContinueFree_AndEndingTheRunWarnsOfTheStarsLost()
    {
        GameController lGame = RunTests.Game();
        // A stocked checkpoint flag and the checkpoint on row 2 make the continue after the death
        // at 45 free. Ending the level warns of the 1 star, and the free continue resumes between
        // 34 and 38 with the star kept.
        User.Instance.SetSetting("CheckpointFlagQuantity", 1);
        Assert.True(BoostManager.Instance.ToggleBoost(BoostManager.Instance.CheckpointFlag, true));
        RunTests.s_RowPlatforms[2] = "Checkpoint";
        RunTests.Play();
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay));
        lGame.Collect(0, "Star");
        Assert.True(StepUntil(() => Player.CheckpointActive));
        Obstacle("ObstacleIndestructable", 10, 45f);
        Assert.True(StepUntil(() => UIManager.Instance.TopPanel is RestartPopup));
        Assert.True(Part("RestartPopup/m_FreeContinueObject").activeSelf);

        UIManager.Instance.TopPanel.GetComponent<RestartPopup>().ButtonEvent_EndLevel();
        Assert.IsType<LostRewardsPopup>(UIManager.Instance.TopPanel);
        Assert.Equal("1", Part("LostRewardsPopup/m_StarsText").GetComponent<Text>().text);
        Assert.True(Part("LostRewardsPopup/m_FreeContinue").activeSelf);

        UIManager.Instance.TopPanel.GetComponent<LostRewardsPopup>().ButtonEvent_FreeContinue();
        UnityEngine.Object.Destroy(GameObject.Find("ObstacleIndestructable"));
        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Running, 200));
        Assert.InRange(Player.CurrentLanePosition.z, 34f, 38f);
        Assert.Equal(1, lGame.StarsCollected);
    }
}
