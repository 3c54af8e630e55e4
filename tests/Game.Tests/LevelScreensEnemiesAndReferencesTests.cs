/*
 * Drives level components through EngineLoop and checks what they do. Each test builds its objects
 * in code, often inactive through Marker or Player so their fields are set before Awake and
 * OnEnable run, then advances a counted number of steps and asserts positions, active flags, clips
 * and panels. Tests that need a loaded level call RunTests.Game, register a one-shot OnLevelLoaded
 * builder that adds objects under the Level Data root, and then call RunTests.Play. Collision and
 * trigger callbacks are sometimes called directly, passing what the physics engine would report.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Game.UI;
using LevelManagerNamespace;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// What a level holds: the screen fade, the boss name screen on boss levels, followers of a running
/// player, the trigger network's other actions, shots hitting targets, bouncing and waking enemies, template rows,
/// object references and companions, the reset components of pooled objects and paint platforms.
/// </summary>
public class LevelScreensEnemiesAndReferencesTests
{
    /// <summary>
    /// xUnit creates a new instance of the class for every test, so this constructor runs before
    /// each one and clears static state left over from the previous test.
    /// </summary>
    public LevelScreensEnemiesAndReferencesTests()
    {
        // Without this reset, steps, objects and singletons from an earlier test would still be
        // present when the next test starts stepping.
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
    }


    /// <summary>
    /// Compares vectors by the length of their difference, so small floating point drift from
    /// rotations and curves passes while any real offset fails. The message shows both values.
    /// </summary>
    static void Near(Vector3 lExpected, Vector3 lActual, float lTolerance = 1e-3f)
    {
        Assert.True((lExpected - lActual).magnitude < lTolerance, lExpected + " != " + lActual);
    }

    /// <summary>
    /// Creates an object that starts inactive. Components added to it are configured before Unity
    /// runs their Awake and OnEnable, which happens only once the test activates it.
    /// </summary>
    static GameObject Marker(string lName)
    {
        GameObject lMarker = new GameObject(lName);
        lMarker.SetActive(false);
        return lMarker;
    }

    /// <summary>
    /// Gives the owner a TriggerEvent that answers the named trigger by activating and enabling one
    /// receiver. The tests use this to see which named triggers fire, by checking the receiver's
    /// activeSelf.
    /// </summary>
    static TriggerEvent OnTrigger(GameObject lOwner, string lName, GameObject lActivates)
    {
        TriggerReceiver lReceiver = new TriggerReceiver { m_Activate = true, m_Enable = true, m_Receiver = lActivates };
        return lOwner.AddComponent<TriggerEvent>().Set("m_TriggerName", lName).Set("m_Receivers", new[] { lReceiver });
    }

    /// <summary>
    /// Builds a transform reference that resolves a hierarchy path. A leading slash starts the path
    /// at a scene root object.
    /// </summary>
    static ResolvableTransformReference PathTo(string lPath)
    {
        return new ResolvableTransformReference().Set("m_HierarchyPath", lPath);
    }

    /// <summary>
    /// Builds a ThemeManager with the given object list, an empty death-effect list and a start
    /// camera. This is enough for ObjectReference to look objects up by name.
    /// </summary>
    static ThemeManager Theme(params ObjectDetails[] lObjects)
    {
        ObjectsScriptableObject lObjectAsset = ScriptableObject.CreateInstance<ObjectsScriptableObject>();
        lObjectAsset.m_ObjectDetails = lObjects;
        DeathEffectsScriptableObject lDeaths = ScriptableObject.CreateInstance<DeathEffectsScriptableObject>();
        // An empty array rather than null, so code that walks the death effects finds nothing to
        // do.
        lDeaths.m_DeathEffects = new DeathEffectDetails[0];
        return new GameObject("ThemeManager").AddComponent<ThemeManager>().Set("m_Objects", lObjectAsset).Set("m_DeathEffects", lDeaths)
            .Set("m_StartCamera", new GameObject("StartCamera").transform);
    }

    // Adds objects to the level scene when it loads, as the level's scene file holds them.
    static void OnLevelLoaded(Action<GameObject> lBuild)
    {
        // Declared as null first so the lambda below can refer to itself when it unsubscribes.
        Action<UnityEngine.SceneManagement.Scene, LoadSceneMode> lLoaded = null;
        lLoaded = (s, m) =>
        {
            // Unsubscribing first makes the builder run for the first scene load only, even if
            // more scenes load later in the test.
            SceneManager.sceneLoaded -= lLoaded;
            // The leading slash matches only a root object named Level Data, so objects are added
            // to the loaded level and not to another object with that name.
            lBuild(GameObject.Find("/Level Data"));
        };
        SceneManager.sceneLoaded += lLoaded;
    }

    [Fact]
    public void ScreenFade_CoversTheScreenThroughTheUIsFadePanel_ThenUncoversAfterItsDelayAndHidesThePanel()
    {
        // The fade looks up its panel and sprite by these names under the UI root. The UI
        // component is disabled so that only the fade acts on the panel.
        GameObject lRoot = new GameObject("UI Root");
        UIPanel lPanel = lRoot.Child<UIPanel>("Fade");
        UISprite lSprite = lPanel.gameObject.Child<UISprite>("ManagedSprite Fade");
        TweenAlpha lTween = lSprite.gameObject.AddComponent<TweenAlpha>();
        lTween.from = 1f;
        lTween.to = 0f;
        lTween.enabled = false;
        lRoot.Child<UI>("UI").enabled = false;
        ScreenFade lFade = new GameObject("ScreenFade").AddComponent<ScreenFade>();
        // The tween's finish is wired to FadeCallback. That callback is what runs the covered
        // callback and hides the panel at the end of an uncover.
        lTween.onFinished.Add(new EventDelegate(lFade, "FadeCallback"));
        EngineLoop.Step();
        // One step is enough for the fade to hide its panel while nothing is covering the screen.
        Assert.False(lPanel.gameObject.activeSelf);

        bool lCovered = false;
        lFade.FadeScreen(true, Color.black, () => lCovered = true);
        EngineLoop.Step(16);
        Assert.True(lPanel.gameObject.activeSelf);
        // Partway through the cover the panel is visible and the alpha lies between the two ends.
        Assert.InRange(lSprite.alpha, 0.35f, 0.65f);
        EngineLoop.Step(20);
        Assert.True(lCovered);
        Assert.Equal(1f, lSprite.alpha);

        // An uncover with a 0.25 delay. For the first 14 steps the alpha stays at 1, and after 40
        // more it has reached 0 and the panel is hidden again.
        lFade.FadeScreen(false, Color.black, null, 0.25f);
        EngineLoop.Step(14);
        Assert.Equal(1f, lSprite.alpha);
        EngineLoop.Step(40);
        Assert.Equal(0f, lSprite.alpha);
        Assert.False(lPanel.gameObject.activeSelf);
    }

    [Fact]
    public void BossLevelIntro_ShowsTheBossNameScreenInsteadOfTheLevelHUD_AndItsCloseStartsTheBossHUD()
    {
        RunTests.Game();
        // Marks the first level of the nested level table as a boss level. The intro should then
        // bring up the boss name screen instead of the level HUD.
        LevelManager.Instance[0][0][0][0].Meta.Set("m_Type", LevelType.Boss);
        GameObject lStack = ZenveVio.UI.UIManager.Instance.gameObject;
        BossNameScreen lName = lStack.Child<BossNameScreen>("BossNameScreen");
        // The boss screen needs a RectTransform and a Canvas. It is left inactive with a
        // one-second show time and a flat time-dilation curve, so the panel stack has to activate
        // it.
        lName.gameObject.AddComponent<RectTransform>();
        lName.gameObject.AddComponent<Canvas>();
        lName.Set("m_BossInfoBannerTween", lName.gameObject.Child<EasyTween>("Banner")).Set("m_TaglineBannerTween", lName.gameObject.Child<EasyTween>("Tagline"))
            .Set("m_TimeDilation", AnimationCurve.Linear(0f, 1f, 1f, 1f)).Set("m_ShowDuration", 1f).gameObject.SetActive(false);
        BossHUD lBossHUD = lStack.Child<BossHUD>("BossHUD");
        lBossHUD.Set("m_ShieldNotifier", lBossHUD.gameObject.Child<Transform>("Shield").gameObject).Set("m_ShieldsRemainingText", lBossHUD.gameObject.Child<UnityEngine.UI.Text>("Shields"));
        lBossHUD.gameObject.SetActive(false);

        RunTests.Play();
        EngineLoop.Step(5);
        Assert.IsType<LevelStartScreen>(ZenveVio.UI.UIManager.Instance.TopPanel);
        Assert.True(lName.gameObject.activeSelf);
        // No LevelHUD exists while a boss intro runs.
        Assert.False(Object.FindObjectOfType<LevelHUD>() != null);

        // The level banner closes at the end of the intro, then the boss banner.
        EngineLoop.Step(275);
        // Ending the level banner directly puts the boss name screen on top. Ending that screen
        // then hands the top of the stack to the BossHUD and hides the name screen.
        Object.FindObjectOfType<LevelStartScreen>().TweenCallback_EndPopup();
        Assert.Same(lName, ZenveVio.UI.UIManager.Instance.TopPanel);
        lName.TweenCallback_EndPopup();
        Assert.Same(lBossHUD, ZenveVio.UI.UIManager.Instance.TopPanel);
        Assert.False(lName.gameObject.activeSelf);
    }

    [Fact]
    public void RunningPlayer_LeavesATrailForItsFollowers_AndLevelFollowersKeepTheirOffsetFromWhatTheyReference()
    {
        RunTests.Game();
        FollowReference lRider = null;
        OnLevelLoaded(lLevel =>
        {
            // The rider starts one unit above the row's platform. This offset should survive when
            // the platform moves.
            lRider = lLevel.Child<FollowReference>("Rider").Set("m_ResolvableTransformReference", PathTo("/Level Data/Row2/Platform"));
            lRider.transform.position = new Vector3(0f, 1f, 36f);
            // The test expects the follower pointing at Row9 to disable itself once its reference
            // cannot be found.
            lLevel.Child<FollowReference>("Lost").Set("m_ResolvableTransformReference", PathTo("/Level Data/Row9"));
        });
        FollowObject lTail = new GameObject("Tail").AddComponent<FollowObject>();
        // A 5 unit follower fits inside the trail recorded during the run. The 60 unit follower
        // does not, so it stays at the origin.
        lTail.m_Distance = 5f;
        FollowObject lFar = new GameObject("Far").AddComponent<FollowObject>();
        lFar.m_Distance = 60f;

        RunTests.Play();
        EngineLoop.Step(340);
        // After 340 steps the run has begun, so the trail holds positions from actual running.
        Assert.True(PlayerController.Instance.GameRunning);

        // The tail sits 5 units back along the recorded trail; the trail holds less than 60, so the far one stays put.
        Vector3 lModel = PlayerController.Instance.ModelTransform.position;
        Assert.InRange((lModel - lTail.transform.position).magnitude, 4f, 5.01f);
        Assert.True(lTail.transform.position.z < lModel.z);
        Assert.Equal(Vector3.zero, lFar.transform.position);

        // Moving the platform 3 units along x moves the rider to (3, 1, 36) after one step. Its y
        // and z stay as they were.
        GameObject.Find("/Level Data/Row2/Platform").transform.position = new Vector3(3f, 0f, 36f);
        EngineLoop.Step();
        Near(new Vector3(3f, 1f, 36f), lRider.transform.position);
        Assert.False(GameObject.Find("/Level Data/Lost").GetComponent<FollowReference>().enabled);
    }

    // The player as a level's objects see it: its root, model and rig, with no run started.
    static PlayerController Player()
    {
        // The object stays inactive while the controller gets its control settings, root, model
        // and rig. The controller is disabled so no run logic steps, then the object is activated
        // so Awake sees its fields already set.
        GameObject lObject = new GameObject("Player");
        lObject.SetActive(false);
        PlayerController lPlayer = lObject.AddComponent<PlayerController>();
        Transform lModel = lObject.Child<Transform>("Model");
        lPlayer.Set("m_ControlSettings", new[] { new DoodleControlSettings() }).Set("m_TransformRoot", lPlayer.transform)
            .Set("m_ModelTransform", lModel).Set("m_RigTransformRoot", lModel.gameObject.Child<Transform>("Rig")).enabled = false;
        lObject.SetActive(true);
        return lPlayer;
    }

    [Fact]
    public void LookingFollowers_TurnToThePlayerWithinTheirLimits_BonesAndOrbitsAreFollowed_AndEachFrameFacesTheCamera()
    {
        PlayerController lPlayer = Player();
        Transform lHead = lPlayer.ModelTransform.gameObject.Child<Transform>("Head");
        lHead.position = new Vector3(0f, 2f, 0f);
        // A head rotated 45 degrees at height 2 gives FollowBone a position and a rotation to
        // copy.
        lHead.rotation = Quaternion.Euler(0f, 45f, 0f);
        LookAtPlayer lTurret = new GameObject("Turret").AddComponent<LookAtPlayer>();
        // The turret sits 10 units to the player's left, so facing the player needs a 90 degree
        // turn. The neck at (-10, 0, -10) needs 45 degrees. Both are limited to 30.
        lTurret.transform.position = new Vector3(-10f, 0f, 0f);
        BoneLookAtPlayer lNeck = new GameObject("Neck").AddComponent<BoneLookAtPlayer>();
        lNeck.transform.position = new Vector3(-10f, 0f, -10f);
        LookAtTarget lStatue = new GameObject("Statue").AddComponent<LookAtTarget>();
        lStatue.m_Root = new GameObject("Base").transform;
        lStatue.m_Root.position = new Vector3(0f, 2f, 0f);
        lStatue.m_HeightOffset = 1f;
        lStatue.m_Offset = new Vector3(0f, 180f, 0f);
        // The statue at height 3 looks toward its base at height 2 plus a height offset of 1, so
        // the look is level and points along -z. The 180 degree offset turns its forward to +z.
        lStatue.transform.position = new Vector3(0f, 3f, 10f);
        // The hat is activated only after its bone name is set, so it can find the Head bone under
        // the player model when it wakes.
        FollowBone lHat = Marker("Hat").AddComponent<FollowBone>();
        lHat.m_BoneName = "Head";
        lHat.gameObject.SetActive(true);
        FollowGameObject lMoon = new GameObject("Moon").AddComponent<FollowGameObject>();
        lMoon.followGameObject = new GameObject("Planet").transform;
        lMoon.distance = 2f;
        // The moon starts 5 units out at height 1. Following the planet at distance 2 keeps the
        // height and brings it to (2, 1, 0), facing back along -x toward the planet.
        lMoon.transform.localPosition = new Vector3(5f, 1f, 0f);
        FaceCamera lGlow = new GameObject("Glow").AddComponent<FaceCamera>();
        // The camera is at z = -10, so a glow at the origin that faces it ends with its forward
        // along -z.
        new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);

        EngineLoop.Step(2);

        // 90 degrees to the player, held to 30; 45 degrees held to 30; a level look turned round by the offset.
        Assert.Equal(30f, lTurret.transform.eulerAngles.y, 1);
        Assert.Equal(30f, lNeck.transform.eulerAngles.y, 1);
        Near(Vector3.forward, lStatue.transform.forward);
        Near(lHead.position, lHat.transform.position);
        Assert.Equal(45f, lHat.transform.eulerAngles.y, 1);
        Near(new Vector3(2f, 1f, 0f), lMoon.transform.localPosition);
        Near(Vector3.left, lMoon.transform.forward);
        Near(Vector3.back, lGlow.transform.forward);
    }

    [Fact]
    public void PlayerRunningThroughLevelTriggers_PlaysTheirSoundsAndAmbient_CutsTheCamera_ShowsEffects_AndReportsMetricsAndChallenges()
    {
        RunTests.Game();
        new GameObject("AudioPoolManager").AddComponent<AudioPoolManager>();
        new GameObject("Metrics").AddComponent<ValvadorMetrics>();
        new GameObject("FFAchievementManager").AddComponent<FFAchievementManager>();
        // Makes a one-second, one-channel clip at 1000 samples per second. It is the single choice
        // in the Roar random clip, so the speaker has to play exactly this clip.
        AudioPoolClip lRoar = new AudioPoolClip { m_Clip = AudioClip.Create("roar", 1000, 1, 1000, false) };
        AudioScriptableObject lAudio = ScriptableObject.CreateInstance<AudioScriptableObject>();
        lAudio.m_ThemeAudio = new[] { new ThemeCip { m_Name = "Roar", m_AudioPoolRandomClip = new AudioPoolRandomClip { m_Clips = new[] { lRoar } } } };
        ThemeManager.Instance.Set("m_Audio", lAudio);
        GameObject lInk = Marker("Ink");
        lInk.AddComponent<ScreenEffect>();
        ScreenEffects.Instance.Set("m_ScreenEffectTypes", new[] { lInk });
        AudioClip lCave = AudioClip.Create("cave", 1000, 1, 1000, false);
        AudioSource lSpeaker = new GameObject("Speaker").AddComponent<AudioSource>();
        Animation lBeast = new GameObject("Beast").AddComponent<Animation>();
        AnimationClip lIdle = new AnimationClip { length = 1f, wrapMode = WrapMode.Loop };
        lIdle.name = "Idle";
        lBeast.AddClip(lIdle, "Idle");
        lBeast.AddClip(new AnimationClip { length = 1f }, "Howl");
        lBeast.clip = lIdle;
        // One trigger drives five receivers at once: a themed sound on the speaker, an ambient
        // clip, a camera cut, an ink screen effect and an animation started at time 0.
        TriggerReceiver[] lReceivers =
        {
            new TriggerReceiver { m_Sound = true, m_SoundClip = "Roar", m_Receiver = lSpeaker.gameObject },
            new TriggerReceiver { m_AmbientSound = true, m_AmbientClip = ScriptableObject.CreateInstance<AudioClipScriptableObject>().Set("m_AudioClip", lCave) },
            new TriggerReceiver { m_Camera = true, m_CameraName = "FollowIntro", m_CameraTransitionTime = 0.5f },
            new TriggerReceiver { m_ScreenEffect = true, m_ScreenEffectType = eScreenEffects.Ink },
            new TriggerReceiver { m_Animation = true, m_Receiver = lBeast.gameObject, m_AnimationClipName = "Howl", m_AnimationTime = new AdvancedInspector.RangeFloat(0f, 0f) },
        };
        OnLevelLoaded(lLevel =>
        {
            GameObject lGate = lLevel.Child<BoxCollider>("Gate").gameObject;
            // The gate's trigger name is empty, so its receivers run on the player's own contact
            // and not on a named trigger.
            lGate.AddComponent<TriggerEvent>().Set("m_TriggerName", string.Empty).Set("m_Receivers", lReceivers);
            GameObject lStep = lLevel.Child<BoxCollider>("CaveStep").gameObject;
            lStep.AddComponent<MetricLevelTrigger>().Set("m_MetricEvents", "Cave");
            lStep.AddComponent<FFAchievementTrigger>().Set("m_Setting", "CavesFound").Set("m_ChallengeString", "Caves{0}");
            foreach (GameObject lTrigger in new[] { lGate, lStep })
            {
                // Both volumes use the layer and trigger collider that the player's contact checks
                // expect. They are 6 wide and 10 high, so the running player passes through them.
                lTrigger.layer = 14;
                lTrigger.GetComponent<BoxCollider>().isTrigger = true;
                lTrigger.GetComponent<BoxCollider>().size = new Vector3(6f, 10f, 1f);
            }
            // The gate at z = 27 is not reached within 280 steps but is passed within 370. The
            // cave step at z = 45 is passed 60 steps later.
            lGate.transform.position = new Vector3(0f, 2f, 27f);
            lStep.transform.position = new Vector3(0f, 2f, 45f);
        });

        RunTests.Play();
        EngineLoop.Step(280);
        Assert.False(lSpeaker.isPlaying);
        EngineLoop.Step(90);

        Assert.True(lSpeaker.isPlaying);
        Assert.Same(lRoar.m_Clip, lSpeaker.clip);
        Assert.Same(lCave, AudioControllerNew.Instance.CurrentAudioClip);
        // Camera behaviour objects are named with a prefix and an underscore, so the part after
        // the first underscore is the camera name.
        Assert.Equal("FollowIntro", CameraController.Instance.CurrentBehaviour.name.Split('_')[1]);
        // The ink effect adds one child object under the ScreenEffects object.
        Assert.Equal(1, ScreenEffects.Instance.transform.childCount);
        Assert.True(lBeast.IsPlaying("Howl"));

        EngineLoop.Step(60);
        // The cave step is gone once passed. A GameObject converts to false when it is null or
        // destroyed.
        Assert.False(GameObject.Find("/Level Data/CaveStep"));
        // The metric is found as the last event recorded under this key, with the trigger's event
        // name stored in its Step_ field.
        KeyValuePair<string, Dictionary<string, string>> lEvent = KHD.FlurryAnalytics.Instance.RecordedEvents.FindLast(e => e.Key == "Early Access_01");
        Assert.Equal("Cave", lEvent.Value["Step_"]);
        int lCaves;
        // The achievement trigger increases the stored CavesFound setting, which is 1 after a
        // single pass.
        User.Instance.GetSetting("CavesFound", out lCaves);
        Assert.Equal(1, lCaves);
    }

    /// <summary>
    /// Builds an inactive pooled shot on layer 9 with a Rigidbody, a collider, a hidden spark for
    /// the hit effect and a mesh child. A prefab named Bomb gets ProjectileBomb and any other name
    /// gets ProjectileShot.
    /// </summary>
    static GameObject ShotPrefab(string lName, eProjectileAbility lAbility)
    {
        GameObject lPrefab = Marker(lName);
        lPrefab.layer = 9;
        lPrefab.AddComponent<Rigidbody>();
        lPrefab.AddComponent<BoxCollider>();
        GameObject lSpark = Marker("Spark");
        lSpark.transform.SetParent(lPrefab.transform, false);
        ProjectileBase lShot = lName == "Bomb" ? (ProjectileBase)lPrefab.AddComponent<ProjectileBomb>() : lPrefab.AddComponent<ProjectileShot>();
        lShot.Set("m_ProjectileAbility", lAbility).Set("m_Velocity", 20f).Set("m_HitEffect", lSpark).Set("m_Mesh", lPrefab.Child<Transform>("Mesh").gameObject);
        return lPrefab;
    }

    [Fact]
    public void Shots_FlyAtTheirSpeedPlusThePlayers_AndATargetTellsItsParentWhetherTheShotCouldHurtIt()
    {
        ProjectileManager lPool = new GameObject("Projectiles").AddComponent<ProjectileManager>()
            .Set("m_PoolPrefab", new[] { ShotPrefab("Shot", eProjectileAbility.Normal), ShotPrefab("Bomb", eProjectileAbility.Fire) }).Set("m_PoolCount", 1);
        GameObject lIceBlock = new GameObject("IceBlock");
        GameObject lDent = Marker("Dent");
        GameObject lMelted = Marker("Melted");
        OnTrigger(lIceBlock, "HitNoDmg", lDent);
        OnTrigger(lIceBlock, "Death", lMelted);
        // The target can be hurt only by fire and passes its results up to the ice block. A hit
        // that does no damage fires HitNoDmg, which shows the dent, and a damaging hit fires
        // Death, which shows the melted object.
        TargetHandler lTarget = lIceBlock.Child<TargetHandler>("Target").Set("m_CanBeHitBy", eProjectileAbility.Fire).Set("m_TriggerParent", true);
        Collider lTargetCollider = lTarget.gameObject.AddComponent<BoxCollider>();
        EngineLoop.Step();

        lPool.FireProjectile(Vector3.zero, Quaternion.Euler(0f, 90f, 0f), 5f);
        ProjectileShot lShot = Object.FindObjectOfType<ProjectileShot>();
        // A rotation of 90 degrees about y points forward along +x. The shot's speed of 20 plus
        // the player's 5 gives (25, 0, 0).
        Near(new Vector3(25f, 0f, 0f), lShot.GetComponent<Rigidbody>().velocity);

        // The physics engine reports the contact to both sides.
        lShot.OnCollisionEnter(new Collision(lTargetCollider, null, Vector3.zero));
        lTarget.OnCollisionEnter(new Collision(lShot.GetComponent<Collider>(), null, Vector3.zero));
        // A normal shot against a fire-only target dents the block but does not melt it.
        Assert.True(lDent.activeSelf);
        Assert.False(lMelted.activeSelf);
        Assert.True(lShot.transform.Find("Spark").gameObject.activeSelf);
        // On impact the shot shows its spark and hides its mesh. After 62 steps it has returned to
        // the pool inactive.
        Assert.False(lShot.transform.Find("Mesh").gameObject.activeSelf);
        EngineLoop.Step(62);
        Assert.False(lShot.gameObject.activeSelf);

        // One hit a life: the level's reset makes it a target again.
        lPool.SetProjectile("Bomb");
        lPool.FireProjectile(Vector3.zero, Quaternion.identity, 0f);
        ProjectileBomb lBomb = Object.FindObjectOfType<ProjectileBomb>();
        lTarget.OnCollisionEnter(new Collision(lBomb.GetComponent<Collider>(), null, Vector3.zero));
        // The fire bomb cannot melt the block yet because the target has already taken its hit for
        // this life. After ResetObject the same bomb melts it.
        Assert.False(lMelted.activeSelf);
        lIceBlock.BroadcastMessage("ResetObject");
        lTarget.OnCollisionEnter(new Collision(lBomb.GetComponent<Collider>(), null, Vector3.zero));
        Assert.True(lMelted.activeSelf);
    }

    [Fact]
    public void BouncingEnemy_HopsAcrossItsBoundsOneBounceAClipLoop_ThenHopsBack()
    {
        GameObject lLevel = new GameObject("Enemies");
        BouncingEnemy lFrog = lLevel.Child<BouncingEnemy>("Frog");
        Animation lAnimation = lFrog.gameObject.Child<Animation>("Model");
        lAnimation.AddClip(new AnimationClip { length = 0.5f, wrapMode = WrapMode.Loop }, "HopRight");
        lAnimation.AddClip(new AnimationClip { length = 0.5f, wrapMode = WrapMode.Loop }, "HopLeft");
        // The bounds run from -2 to 2 with a linear x curve, and the frog makes 2 bounces each
        // way. Each bounce covers half the span and lasts one 0.5 length clip loop.
        lFrog.Set("m_LeftAnimation", new[] { "HopRight" }).Set("m_RightAnimation", new[] { "HopLeft" }).Set("m_XBounds", new AdvancedInspector.RangeFloat(-2f, 2f))
            .Set("m_XCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)).Set("m_BounceCount", 2);
        EngineLoop.Step();

        lLevel.BroadcastMessage("ResetObject");
        // ResetObject places the frog at the low bound.
        Assert.Equal(-2f, lFrog.transform.position.x);
        lFrog.BounceStart();
        // The first sample after 15 steps lands mid-bounce at -1. Samples every 30 steps after
        // that land at 1 on the way out, 1 on the way back from 2, and -1 on the way back toward
        // -2.
        float[] lExpected = { -1f, 1f, 1f, -1f };
        for (int i = 0; i < lExpected.Length; i++)
        {
            EngineLoop.Step(i == 0 ? 15 : 30);
            Assert.Equal(lExpected[i], lFrog.transform.position.x, 1);
        }
        // The test expects HopLeft to be playing while the frog returns toward the low bound.
        Assert.True(lAnimation.IsPlaying("HopLeft"));
    }

    [Fact]
    public void ObjectAttackPlayer_WakesOnlyInItsTimeOfDay_AndAttacksWhatEntersWhileAwake()
    {
        new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>();
        Animation[] lAnimations = new Animation[2];
        ObjectAttackPlayer[] lPlants = new ObjectAttackPlayer[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject lPlant = Marker("Plant" + i);
            lAnimations[i] = lPlant.AddComponent<Animation>();
            foreach (string lClip in new[] { "Awake", "Attack", "Sleep" })
            {
                lAnimations[i].AddClip(new AnimationClip { length = 1f }, lClip);
            }
            // Plant 0 attacks only by day and plant 1 only by night. Each is activated after its
            // clip names are set, so it chooses its opening clip when it wakes.
            lPlants[i] = lPlant.AddComponent<ObjectAttackPlayer>().Set("m_Animation", lAnimations[i]).Set("m_AttackDay", i == 0).Set("m_AttackNight", i == 1)
                .Set("m_Animation_AwakeIdle", "Awake").Set("m_Animation_Attack", "Attack").Set("m_Animation_SleepIdle", "Sleep");
            lPlant.SetActive(true);
        }
        Collider lPlayer = new GameObject("Player").AddComponent<BoxCollider>();

        // No level has set the day: it is night.
        Assert.True(lAnimations[0].IsPlaying("Sleep"));
        Assert.True(lAnimations[1].IsPlaying("Awake"));
        // Only the awake plant switches to its attack clip when the player enters. The sleeping
        // plant keeps its sleep clip.
        lPlants[0].OnTriggerEnter(lPlayer);
        lPlants[1].OnTriggerEnter(lPlayer);
        Assert.True(lAnimations[0].IsPlaying("Sleep"));
        Assert.True(lAnimations[1].IsPlaying("Attack"));
    }

    [Fact]
    public void TemplateReference_LoadsATemplateForTheTimeOfDay_MirroredWithItsRowsAndDecorations_WhoseRowsRegister()
    {
        GeneratedTrackManager lTrack = new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>();
        GameObject lTemplate = Marker("Arch");
        TemplateRow lRow = lTemplate.Child<TemplateRow>("Row");
        // The row sits at x = 3, its pillar at x = 1 within it, and the vine at x = 2 under
        // Decorations. Mirroring should negate each of these local x values.
        lRow.transform.localPosition = new Vector3(3f, 0f, 0f);
        lRow.gameObject.Child<ObjectReference>("Pillar").transform.localPosition = new Vector3(1f, 0f, 0f);
        lTemplate.Child<Transform>("Decorations").gameObject.Child<ObjectReference>("Vine").transform.localPosition = new Vector3(2f, 0f, 0f);
        lTemplate.SetActive(true);
        GameObject lReferenceObject = Marker("Section");
        // The template is offered only for night, which is the default, so the section loads it.
        lReferenceObject.AddComponent<TemplateReference>().Set("m_NightOnlyTemplates", new[] { lTemplate }).Set("m_Mirror", true);
        lReferenceObject.transform.position = new Vector3(0f, 0f, 18f);
        ManualRow lManual = new GameObject("Rows 00").AddComponent<ManualRow>();
        // The loaded copy is looked up under the section by the template's name, not through the
        // source object.
        Object.Destroy(lTemplate);

        lReferenceObject.SetActive(true);
        EngineLoop.Step();

        Transform lLoaded = lReferenceObject.transform.Find("Arch");
        Assert.Equal(-3f, lLoaded.Find("Row").localPosition.x);
        Assert.Equal(-1f, lLoaded.Find("Row/Pillar").localPosition.x);
        Assert.Equal(-2f, lLoaded.Find("Decorations/Vine").localPosition.x);
        // Advancing the track from the manual row makes the mirrored template row the next row,
        // which shows that the loaded row registered itself with the track.
        lTrack.IncrementRow(lManual.gameObject, 0f, 1);
        Assert.Same(lLoaded.Find("Row").gameObject, lTrack.RowNext.m_Instance);
    }

    [Fact]
    public void ObjectReference_BuildsTheThemesObjectByName_AndAPlatformsCompanionsBuildThemAtTheirOffsets()
    {
        GameObject lRockPrefab = Marker("RockModel");
        // The theme maps the name Rock to the rock prefab under the identifier guid-rock. The
        // reference takes this identifier once it has loaded.
        Theme((new ObjectDetails { m_ObjectName = "Rock", m_ObjectPrefab = lRockPrefab }).Set("m_InternalIdentifier", "guid-rock"));
        ObjectReference lRock = new GameObject("Rock").AddComponent<ObjectReference>().Set("m_ReferencedTypeName", "Rock");
        GameObject lLoaded = null;
        // The callback receives the built instance, which is placed under the reference's own
        // transform.
        lRock.RefLoadedCallback = lObject => lLoaded = lObject;
        GameObject lPlatform = new GameObject("Platform");
        lPlatform.AddComponent<PlatformReference>();
        PlatformCompanionDetails lCompanion = new PlatformCompanionDetails().Set("m_ReferencedTypeName", "Rock").Set("m_PositionOffset", new Vector3(0f, 1f, 2f));
        // The companion is built under a Companions child at offset (0, 1, 2), turned 90 degrees
        // about y, and holds its own ObjectReference with a loaded instance.
        lPlatform.AddComponent<PlatformCompanion>().Set("m_ObjectsList", new[] { lCompanion.Set("m_RotationOffset", new Vector3(0f, 90f, 0f)) });
        EngineLoop.Step(2);

        Assert.Same(lRock.ObjectInstance, lLoaded);
        Assert.Same(lRock.transform, lLoaded.transform.parent);
        Assert.Equal("guid-rock", lRock.ReferenceIdentifier);
        Transform lCompanionObject = lPlatform.transform.Find("Companions/Rock");
        Assert.Equal(new Vector3(0f, 1f, 2f), lCompanionObject.localPosition);
        Assert.Equal(90f, lCompanionObject.localEulerAngles.y, 1);
        Assert.NotNull(lCompanionObject.GetComponent<ObjectReference>().ObjectInstance);
    }

    [Fact]
    public void PooledObjects_SnapBackOnEachEnable_LocalAndWorldAxesAsChosen_AndTheirAnimationsRewind()
    {
        Transform lCarrier = new GameObject("Carrier").transform;
        lCarrier.position = new Vector3(10f, 5f, 0f);
        GameObject lPlatform = Marker("Platform");
        lPlatform.transform.SetParent(lCarrier, false);
        // The carrier is at (10, 5, 0) and the reset position is (1, 0, 2) with the Y axis choice
        // shown below. The resulting (11, 0, 2) shows x and z applied relative to the carrier and
        // y applied in world space.
        lPlatform.AddComponent<PlatformResetPosition>().Set("m_Position", new Vector3(1f, 0f, 2f)).Set("m_YAxis", Enum.ToObject(typeof(PlatformResetPosition).GetNestedType("eAxisType", BindingFlags.NonPublic), 1));
        lPlatform.AddComponent<PlatformResetRotation>().Set("m_Rotation", new Vector3(0f, 90f, 0f));
        Animation lAnimation = lPlatform.Child<Animation>("Model");
        lAnimation.AddClip(new AnimationClip { length = 2f }, "Spin");
        lAnimation.clip = lAnimation["Spin"].clip;
        // ResetAnimations is added after the model's default clip is set, so it has a clip to
        // rewind.
        lPlatform.AddComponent<ResetAnimations>();
        lAnimation.gameObject.SetActive(true);

        lPlatform.SetActive(true);
        Assert.Equal(new Vector3(11f, 0f, 2f), lPlatform.transform.position);
        Assert.Equal(90f, lPlatform.transform.localEulerAngles.y, 1);

        lAnimation.Play("Spin");
        EngineLoop.Step(30);
        lPlatform.SetActive(false);
        lPlatform.transform.localPosition = new Vector3(-4f, 3f, 7f);
        lPlatform.transform.localRotation = Quaternion.identity;
        // After being moved, turned and played for 30 steps, reactivating the platform snaps it
        // back to the same place and turn, with Spin stopped and back at time 0.
        lPlatform.SetActive(true);
        Assert.Equal(new Vector3(11f, 0f, 2f), lPlatform.transform.position);
        Assert.Equal(90f, lPlatform.transform.localEulerAngles.y, 1);
        Assert.False(lAnimation.isPlaying);
        Assert.Equal(0f, lAnimation["Spin"].time);
    }

    [Fact]
    public void PaintPlatform_WaitsRaisedAndTilted_AndAShotDropsItIntoPlaceWithASplat_Once()
    {
        GameObject lSplat = Marker("Splat");
        // The splat prefab has a paint renderer and a Splatter particle child. It is the single
        // entry in the paint pool.
        lSplat.AddComponent<PaintHandler>().Set("m_PaintRenderer", lSplat.AddComponent<MeshRenderer>());
        lSplat.Child<ParticleSystem>("Splatter");
        new GameObject("PaintManager").AddComponent<PaintManager>().Set("m_PoolPrefab", new[] { lSplat }).Set("m_SplatSounds", new AudioPoolRandomClip());
        GameObject lObject = Marker("PaintPlatform");
        Transform lBody = lObject.Child<Transform>("Body");
        Collider lCollider = lBody.gameObject.AddComponent<BoxCollider>();
        lBody.gameObject.layer = 11;
        // The body waits 4 units up, turned -90 degrees, with linear fall and rotate curves.
        lObject.AddComponent<PaintPlatformHandler>().Set("m_TargetTransform", lBody).Set("m_Collider", lCollider).Set("m_FallHeight", 4f)
            .Set("m_FallCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)).Set("m_RotateCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f))
            .Set("m_StartRotation", -90f).Set("m_HitSound", new AudioPoolClip());
        lObject.SetActive(true);
        PaintPlatformHandler lPlatform = lObject.GetComponent<PaintPlatformHandler>();
        EngineLoop.Step();
        // The game's start resets the level's objects: a raised platform stays raised, not twice as high.
        lObject.BroadcastMessage("ResetObject");
        Assert.Equal(4f, lBody.localPosition.y);

        // A collider named Sweeper leaves the platform raised while one named Shot drops it. The
        // two colliders differ only in their names.
        lPlatform.OnCollisionEnter(new Collision(new GameObject("Sweeper").AddComponent<BoxCollider>(), null, Vector3.zero));
        EngineLoop.Step(30);
        Assert.Equal(4f, lBody.localPosition.y);

        Collider lShot = new GameObject("Shot").AddComponent<BoxCollider>();
        lPlatform.OnCollisionEnter(new Collision(lShot, null, Vector3.zero));
        EngineLoop.Step(30);
        // Halfway through the fall the linear curve gives 4 × 0.5 = 2 units up. The body has moved
        // to layer 15 and a splat is attached under the platform.
        Assert.Equal(2f, lBody.localPosition.y, 1);
        Assert.Equal(15, lBody.gameObject.layer);
        Assert.NotNull(lObject.GetComponentInChildren<PaintHandler>());
        EngineLoop.Step(32);
        // By 62 steps the fall is complete: the body rests at 0 and its -90 degree turn has
        // unwound to identity.
        Assert.Equal(0f, lBody.localPosition.y);
        Assert.Equal(Quaternion.identity, lBody.rotation);

        int lSplats = Object.FindObjectsOfType<PaintHandler>().Length;
        // A second shot adds no splat, because the platform drops only once.
        lPlatform.OnCollisionEnter(new Collision(lShot, null, Vector3.zero));
        Assert.Equal(lSplats, Object.FindObjectsOfType<PaintHandler>().Length);
    }
}
