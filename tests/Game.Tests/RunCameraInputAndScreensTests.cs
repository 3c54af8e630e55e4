/*
 * Drives the level of RunTests.Game() frame by frame with EngineLoop.Step and checks the camera,
 * input, audio mixer, UI panels and save at each point of a run. Helpers place a box hazard at a
 * depth on the track, make one death effect the theme's only one, and find UI parts under the
 * UIManager. Tests either begin from Running(), or set up effects, scenes or objects between
 * RunTests.Game() and RunTests.Play(). They then wait with StepUntil for the state they assert on.
 */
using System;
using System.Collections.Generic;
using Game.UI;
using LevelManagerNamespace;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static RunDeathsAndBoostsTests;
using Xunit;
using ZenveVio.UI;

/// <summary>
/// Playing a level: the camera following the run, touch input, enemy shots, the pause popup's other
/// buttons, the death screen and the revive, the level's saved collectables, the jetpack outro and a boss level's
/// start, through the level scene of RunTests.Game().
/// </summary>
public class RunCameraInputAndScreensTests
{
    public RunCameraInputAndScreensTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
    }

    static PlayerController Player { get { return PlayerController.Instance; } }

    static CameraController Cameras { get { return CameraController.Instance; } }



    // A hazard or shot across the track at lZ.
    static void Obstacle(string lTag, int lLayer, float lZ)
    {
        // The box is 4 wide, 12 high and 0.5 deep, centred on x 0 and y 0 at depth lZ, so it spans
        // x -2 to 2. Its tag and layer choose the kind of hit, as ObstacleLiquid on layer 10 does
        // for the liquid death.
        BoxCollider lBox = new GameObject(lTag).AddComponent<BoxCollider>();
        lBox.size = new Vector3(4f, 12f, 0.5f);
        lBox.transform.position = new Vector3(0f, 0f, lZ);
        lBox.gameObject.tag = lTag;
        lBox.gameObject.layer = lLayer;
    }

    // The theme's effect for one death type.
    static DeathEffectDetails Death(DeathEffectDetails lEffect)
    {
        // A missing effect object is filled in, and the audio clip is always replaced. Then the
        // private m_DeathEffects field of ThemeManager.Instance is read by reflection, and its
        // list is set to this single entry. The entry is returned for further setup, such as
        // InitEffectObjects.
        lEffect.m_Effect = lEffect.m_Effect ?? new DeathEffectObject();
        lEffect.m_Effect.m_Audio = new AudioPoolClip();
        ((DeathEffectsScriptableObject)typeof(ThemeManager).GetField("m_DeathEffects", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ThemeManager.Instance)).m_DeathEffects = new[] { lEffect };
        return lEffect;
    }

    static GameObject Part(string lPath)
    {
        // Transform.Find walks the path below the UIManager and finds inactive children too; a
        // wrong path gives null, and the .gameObject access then throws.
        return UIManager.Instance.transform.Find(lPath).gameObject;
    }

    [Fact]
    public void Camera_BlendsFromTheIntroIntoTheFollow_ThenKeepsItsPlaceBehindTheRunner()
    {
        Running();
        // The run opens on the intro behaviour; within 40 frames it switches to Camera_Follow
        // while still blending, and the blend ends within 61 more frames.
        Assert.Equal("Camera_FollowIntro", Cameras.CurrentBehaviour.name);

        Assert.True(StepUntil(() => Cameras.CurrentBehaviour.name == "Camera_Follow", 40));
        Assert.True(Cameras.InTransition);
        Assert.True(StepUntil(() => !Cameras.InTransition, 61));
        // Once the blend is over, the camera sits 4.4 to 4.6 behind the model on z; 30 frames
        // later that gap may differ by at most 0.01, so the camera moves with the runner.
        Vector3 lBehind = Player.ModelTransform.position - Cameras.MainCameraTransform.position;
        Assert.InRange(lBehind.z, 4.4f, 4.6f);

        EngineLoop.Step(30);
        Assert.InRange((Player.ModelTransform.position - Cameras.MainCameraTransform.position).z, lBehind.z - 0.01f, lBehind.z + 0.01f);
    }

    [Fact]
    public void LiquidDeath_CutsToTheWaterDeathCamera_ShakenByTheLevelTypesDetails()
    {
        RunTests.Game();
        // One ShakeDetails per LevelType, indexed by the enum's int value. Every entry shakes x by
        // 3 along a curve held at 1 for 10 s, except General, which shakes only y by 0.5. A camera
        // x of 0 later therefore shows that the General entry was the one used.
        CameraController.ShakeDetails[] lShakes = new CameraController.ShakeDetails[Enum.GetValues(typeof(LevelType)).Length];
        for (int i = 0; i < lShakes.Length; i++)
        {
            lShakes[i] = new CameraController.ShakeDetails { m_Shake = AnimationCurve.Linear(0f, 1f, 10f, 1f), m_ShakeAmplify = new Vector3(3f, 0f, 0f) };
        }
        lShakes[(int)LevelType.General].m_ShakeAmplify = new Vector3(0f, 0.5f, 0f);
        Cameras.Set("m_ShakeDetails", lShakes);
        // The liquid death switches to the FollowWaterDeath behaviour and shakes at intensity 2
        // for 3 s.
        Death(new DeathEffectDetails { m_Type = ePlayerDeaths.Liquid, m_CameraBehaviour = "FollowWaterDeath", m_DeathClock = 9f, m_ScreenShake = true, m_ScreenShakeTime = 3f, m_ScreenShakeIntensity = 2f });
        RunTests.Play();
        Obstacle("ObstacleLiquid", 10, 45f);

        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Damaged));
        Assert.Equal("Camera_FollowWaterDeath", Cameras.CurrentBehaviour.name);
        Assert.True(StepUntil(() => !Cameras.InTransition, 61));
        EngineLoop.Step();

        // The model sinks below the liquid; the camera stays 1 above it, and shakes 0.5 x 2 more on y while the shake lasts.
        Assert.Equal(-0.4f, Player.ModelTransform.position.y, 3);
        Assert.Equal(-0.4f + 1f + 1f, Cameras.MainCameraTransform.position.y, 3);
        Assert.Equal(0f, Cameras.MainCameraTransform.position.x, 3);
        // 180 frames, which are 3 s at the 60 frames a second these tests step, outlast the 3 s
        // shake and leave the camera 1 above the sunk model.
        EngineLoop.Step(180);
        Assert.Equal(-0.4f + 1f, Cameras.MainCameraTransform.position.y, 3);
    }

    [Fact]
    public void TouchInput_AFingerDraggedOnTheInputSurfaceIsASwipe_AndATapShoots()
    {
        Running();
        List<PlayerController.eAction> lActions = new List<PlayerController.eAction>();
        Player.CharacterActionCallback += a => lActions.Add(a);
        GameObject lSurface = InputManager.Instance.gameObject;

        // A drag from x 300 to 700 at one height reads as a right swipe within 6 frames, with no
        // Shoot recorded; a tap at one point then yields Shoot within 3 frames.
        EventSystem.Drag(lSurface, new Vector2(300f, 500f), new Vector2(700f, 500f));
        Assert.True(StepUntil(() => SwipeInterpreter.Instance.InputController.WasActivated(InputController.State.Right), 6));
        EngineLoop.Step(3);
        Assert.DoesNotContain(PlayerController.eAction.Shoot, lActions);

        EventSystem.Tap(lSurface, new Vector2(500f, 500f));
        EngineLoop.Step(3);
        Assert.Contains(PlayerController.eAction.Shoot, lActions);
    }

    [Fact]
    public void PausePopup_SwitchesTheMixerToPaused_AndItsRestartRunsAgainFromTheStartWithTheMainMix()
    {
        GameController lGame = RunTests.Game();
        // A fresh mixer is set into the popup's m_Mixer so the test can read which snapshot the
        // pause and the restart switch to.
        AudioMixer lMixer = new AudioMixer();
        Part("PausePopup").GetComponent<PausePopup>().Set("m_Mixer", lMixer);
        RunTests.Play();
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay));
        lGame.Collect(0, "Coin");
        EngineLoop.Step(60);

        UnityEngine.Object.FindObjectOfType<LevelHUD>().ButtonEvent_Pause();
        Assert.Equal("Paused", lMixer.CurrentSnapshot.name);
        UIManager.Instance.TopPanel.GetComponent<PausePopup>().ButtonEvent_RestartLevel();

        // The restart must bring the runner back below z 2 within 200 frames. After 40 more frames
        // at up to 0.3 per frame, it may be at most 2 + 12 = 14 along, and the coin taken earlier
        // is gone.
        Assert.True(StepUntil(() => Player.CurrentLanePosition.z < 2f, 200));
        EngineLoop.Step(40);
        Assert.Equal(PlayerController.eState.Running, Player.PlayerState);
        Assert.False(PausePopup.IsDisplayed);
        Assert.Equal("Main", lMixer.CurrentSnapshot.name);
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(Player.CurrentLanePosition.z, 0f, 2f + 40 * 0.3f);
        Assert.Equal(0, lGame.CoinsCollected);
    }

    [Fact]
    public void PausePopup_BackToShip_FirstWarnsOfTheStarsCollected_ThenEndsTheRunAtTheShip()
    {
        GameController lGame = Running();
        lGame.Collect(0, "Star");
        UnityEngine.Object.FindObjectOfType<LevelHUD>().ButtonEvent_Pause();

        UIManager.Instance.TopPanel.GetComponent<PausePopup>().ButtonEvent_BackToShip();
        Assert.IsType<LostRewardsPopup>(UIManager.Instance.TopPanel);
        Assert.True(Part("LostRewardsPopup/m_PauseContinue").activeSelf);
        Assert.Equal("1", Part("LostRewardsPopup/m_StarsText").GetComponent<Text>().text);

        UIManager.Instance.TopPanel.GetComponent<LostRewardsPopup>().ButtonEvent_EndLevel();
        Assert.True(StepUntil(() => lGame.state == GameController.State.MainMenu, 300));
        EngineLoop.Step(60);
        Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.LevelComplete);
    }

    [Fact]
    public void DeathScreen_ItsTapSkipsTheDeathClock_AndTheRestartRevivesTheHiddenRunnerAtTheStart()
    {
        GameController lGame = RunTests.Game();
        GameObject lSplash = new GameObject("Splash");
        // The effect hides the runner, holds for 5 s and spawns Splash; the test expects its
        // clone, Splash(Clone), under the character anchor, active while the mesh is hidden.
        DeathEffectDetails lEffect = Death(new DeathEffectDetails { m_Type = ePlayerDeaths.Generic, m_HidePlayer = true, m_DeathClock = 5f, m_Effect = new DeathEffectObject { m_EffectPrefab = lSplash } });
        lEffect.InitEffectObjects();
        RunTests.Play();
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay));
        Obstacle("ObstacleIndestructable", 10, 45f);
        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Damaged));
        GameObject lMesh = Player.CharacterHandler.m_MeshTransform.gameObject;
        GameObject lEffectObject = Player.CharacterAnchor.Find("Splash(Clone)").gameObject;
        Assert.True(lEffectObject.activeSelf);
        Assert.False(lMesh.activeSelf);

        // Tapping the death screen's backer skips the 5 s clock and puts the RestartPopup on top
        // at once.
        UIManager.Instance.TopPanel.GetComponent<RestartScreen>().ButtonEvent_Backer();
        Assert.IsType<RestartPopup>(UIManager.Instance.TopPanel);
        UIManager.Instance.TopPanel.GetComponent<RestartPopup>().ButtonEvent_Restart();
        UnityEngine.Object.Destroy(GameObject.Find("ObstacleIndestructable"));
        // During the restart the screen fades to black and the mesh stays hidden. Once running
        // again, the mesh is shown, the splash is put away, and the runner is within 2 of the
        // start.
        Assert.Equal(Color.black, UIManager.Instance.FadeColour);
        Assert.False(lMesh.activeSelf);

        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Running, 200));
        Assert.True(lMesh.activeSelf);
        Assert.False(lEffectObject.activeSelf);
        Assert.InRange(Player.CurrentLanePosition.z, 0f, 2f);
    }

    [Fact]
    public void Finish_SavesTheLevelsStarsAndBeans_AddsEveryStoreToTheUser_AndAReplayAddsToTheSavedStars()
    {
        GameController lGame = Running();
        LevelField lLevel = GeneratedTrackManager.Instance.CurrentLevelField;
        // Stars are collected at index 3 and every other item at index 1, then a second star at
        // index 0; Resource2 is collected twice, so its HUD count is 2.
        foreach (string lItem in new[] { "Star", "DoodleBean", "BlueCoin", "Resource1", "Resource2", "Resource3", "Resource2" })
        {
            lGame.Collect(lItem == "Star" ? 3 : 1, lItem);
        }
        lGame.Collect(0, "Star");
        Assert.Equal("2", Part("LevelHUD/Collected/m_Resource2Collected/Count").GetComponent<Text>().text);
        Assert.Equal("1", Part("LevelHUD/Collected/m_BlueCoinsCollected/Count").GetComponent<Text>().text);

        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Finish));
        // Stars are saved as bits by index, so indexes 0 and 3 give 0b1001 and a count of 2. The
        // six settings are read in order against 1, 1, 2, 1, 2, 1.
        Assert.Equal(0b1001, lLevel.PersistentData.RawStarsCollected);
        Assert.Equal(2, lLevel.PersistentData.StarsCollectedCount);
        Assert.Equal(1, lLevel.PersistentData.DoodleBeansCollectedCount);
        Assert.Equal(new[] { 1, 1, 2, 1, 2, 1 }, Array.ConvertAll(new[] { "Currency_Gems", "Resource1", "Resource2", "Resource3", "StarsCollectedSinceShip", "BeansCollectedSinceShip" }, Setting));

        Assert.True(StepUntil(() => UIManager.Instance.TopPanel is EndOfLevelScreen));
        UIManager.Instance.TopPanel.GetComponent<EndOfLevelScreen>().ButtonEvent_Restart();
        Assert.True(StepUntil(() => lGame.state == GameController.State.LevelGameplay, 600));
        // The replay's own star count starts at 0 while the saved bits stay. Collecting index 1
        // sets bit 1, giving 0b1011 and 3 stars, and raises StarsCollectedSinceShip by one to 3.
        // Nothing else is collected, so Currency_Gems stays 1.
        Assert.Equal(0, lGame.StarsCollected);
        lGame.Collect(1, "Star");
        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.Finish));
        Assert.Equal(0b1011, lLevel.PersistentData.RawStarsCollected);
        Assert.Equal(3, lLevel.PersistentData.StarsCollectedCount);
        Assert.Equal(3, Setting("StarsCollectedSinceShip"));
        Assert.Equal(1, Setting("Currency_Gems"));
    }

    [Fact]
    public void EndScreenContinue_StrapsOnTheJetpack_WhichGrowsOnTheCharactersBone_ThenTheLevelCompletes()
    {
        Running();
        // The jetpack watches the bone named Mesh and scales in over 0.5 s; the scene
        // World01_Level02 is registered with index 6 and built by RunTests.Level.
        JetPack lJetPack = JetPack.Instance.Set("m_WatchBone", "Mesh").Set("m_ScaleTime", 0.5f);
        GameObject lModel = lJetPack.transform.Find("Model").gameObject;
        UnityEngine.SceneManagement.SceneManager.RegisterScene("World01_Level02", 6, RunTests.Level);
        Assert.True(StepUntil(() => UIManager.Instance.TopPanel is EndOfLevelScreen, 1500));
        Assert.False(lModel.activeSelf);

        UIManager.Instance.TopPanel.GetComponent<EndOfLevelScreen>().ButtonEvent_Continue();
        // 15 frames are a quarter second, half of the 0.5 s scale time, so the scale is near 0.5.
        // 30 more frames finish it at 1, with the jetpack on the mesh's position.
        EngineLoop.Step(15);
        Assert.True(lModel.activeSelf);
        Assert.InRange(lModel.transform.localScale.x, 0.4f, 0.6f);
        EngineLoop.Step(30);
        Assert.Equal(1f, lModel.transform.localScale.x, 3);
        Assert.Equal(Player.CharacterHandler.m_MeshTransform.position, lJetPack.transform.position);

        Assert.True(StepUntil(() => Player.PlayerState == PlayerController.eState.LevelComplete, 120));
    }

    [Fact]
    public void BossLevelStart_PutsTheRunnerOnTheArenasEdge_WithTheCircleCamera_AndATransporterThatShowsAndPowersDown()
    {
        RunTests.Game();
        // The transporter scales over 1 s. The level scene here is a BossRoot of radius 12 with a
        // 40 by 40 arena floor on layer 15 and an empty Collectables object.
        Transporter.Instance.Set("m_ScaleTime", 1f);
        UnityEngine.SceneManagement.SceneManager.RegisterScene("World01_Level01", 5, () =>
        {
            GameObject lLevel = new GameObject("Level Data");
            lLevel.AddComponent<BossRoot>().Set("m_LevelRadius", 12f);
            new GameObject("Collectables");
            BoxCollider lFloor = lLevel.Child<BoxCollider>("Arena");
            lFloor.size = new Vector3(40f, 0.5f, 40f);
            lFloor.gameObject.layer = 15;
        });
        GameObject lTransporter = Transporter.Instance.transform.Find("Model").gameObject;

        RunTests.Play();
        EngineLoop.Step(5);
        // The runner starts at z -12, the edge for radius 12, and the transporter is shown 7
        // further out, at z -19.
        Assert.Equal(-12f, Player.CurrentLanePosition.z);
        Assert.True(lTransporter.activeSelf);
        Assert.Equal(-19f, Transporter.Instance.transform.position.z, 3);

        EngineLoop.Step(60);
        // After 60 frames the transporter is powering down, and 240 frames later it is hidden. The
        // runner is still at -12, under the circle camera, offset by (0, 1, 3) from its camera
        // height.
        Assert.True(lTransporter.GetComponent<Animator>().GetBool("PowerDown"));
        EngineLoop.Step(60 + 180);
        Assert.False(lTransporter.activeSelf);
        Assert.Equal("Camera_FollowCircle", Cameras.CurrentBehaviour.name);
        Assert.Equal(PlayerController.eState.Running, Player.PlayerState);
        Assert.Equal(-12f, Player.CurrentLanePosition.z);
        Assert.Equal(Player.CameraHeight + new Vector3(0f, 1f, 3f), Cameras.MainCameraTransform.position);
    }
}
