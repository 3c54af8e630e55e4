/*
 * Checks how level objects behave over simulated frames. Each test builds the GameObjects and
 * components a level would hold, sets their private fields through Set, advances the shared
 * EngineLoop with Step, and then asserts positions, activation, counts, timers or material values.
 * The static helpers supply the common pieces: inactive markers, activating trigger receivers, a
 * player whose controller never runs, a ThemeManager built from object and collectable lists, and
 * the first level of the level data. The expected numbers assume each Step advances 1/60 s, so 30
 * steps are half a second. For example, the NodeTween that opens over 1 s is halfway, at y 2 of 4,
 * after 30 steps.
 */
using System.Collections.Generic;
using System.Reflection;
using Game.UI;
using LevelManagerNamespace;
using UnityEngine;
using WhiteCat.Paths;
using Xunit;
using ZenveVio.UI;

/// <summary>
/// What a level holds: collectables, drops and ammo, bosses, sequences, followers, movers, splats, chasers
/// on paths, decoration palettes and snap rules.
/// </summary>
public class LevelCollectablesBossesAndMoversTests
{
    public LevelCollectablesBossesAndMoversTests()
    {
        // xUnit creates a new instance for every fact, so this reset runs before each test and the
        // frame counts in it are measured from a fresh loop.
        EngineLoop.Reset();
    }


    static void Near(Vector3 lExpected, Vector3 lActual)
    {
        // Comparing the squared length of the difference with 1e-6 accepts vectors within 0.001
        // units of each other, which absorbs float drift from rotations and interpolation; the
        // message prints both vectors on failure.
        Assert.True((lExpected - lActual).sqrMagnitude < 1e-6f, lExpected + " != " + lActual);
    }

    static GameObject Marker(string lName)
    {
        GameObject lMarker = new GameObject(lName);
        // Markers start inactive, so a test can tell from activeSelf whether a trigger, sequence
        // step or tween switched them on.
        lMarker.SetActive(false);
        return lMarker;
    }

    static TriggerReceiver Activates(GameObject lTarget)
    {
        // A receiver that both activates and enables its target; tests hand it to a TriggerEvent
        // or an end-of-move trigger and then check the target's activeSelf.
        return new TriggerReceiver { m_Activate = true, m_Enable = true, m_Receiver = lTarget };
    }

    // The player as a level's objects see it: its root, model and rig, with no run started.
    static PlayerController Player(Vector3 lAt)
    {
        GameObject lObject = new GameObject("Player");
        // The object stays inactive while the component is added and its fields are set, because
        // Unity defers Awake and OnEnable on an inactive object until activation, so the
        // controller wakes with its settings, roots and rig already in place.
        lObject.SetActive(false);
        PlayerController lPlayer = lObject.AddComponent<PlayerController>();
        Transform lModel = lObject.Child<Transform>("Model");
        // The controller component ends up disabled, so its own Update never runs and the player's
        // transform only changes where a test sets it.
        lPlayer.Set("m_ControlSettings", new[] { new DoodleControlSettings() }).Set("m_TransformRoot", lPlayer.transform)
            .Set("m_ModelTransform", lModel).Set("m_RigTransformRoot", lModel.gameObject.Child<Transform>("Rig")).enabled = false;
        // The position is set while still inactive, so the player is already at lAt when it
        // becomes active.
        lObject.transform.position = lAt;
        lObject.SetActive(true);
        return lPlayer;
    }

    static ThemeManager Theme(ObjectDetails[] lObjects, CollectableDetails[] lCollectables)
    {
        // The assets are scriptable object instances made in memory and the lists are stored as
        // given, so a test passing null leaves that list null.
        ObjectsScriptableObject lObjectAsset = ScriptableObject.CreateInstance<ObjectsScriptableObject>();
        lObjectAsset.m_ObjectDetails = lObjects;
        CollectablesScriptableObject lCollectableAsset = ScriptableObject.CreateInstance<CollectablesScriptableObject>();
        lCollectableAsset.m_CollectableDetails = lCollectables;
        DeathEffectsScriptableObject lDeaths = ScriptableObject.CreateInstance<DeathEffectsScriptableObject>();
        // Death effects are an empty array rather than null, and the start camera is a bare
        // transform.
        lDeaths.m_DeathEffects = new DeathEffectDetails[0];
        return new GameObject("ThemeManager").AddComponent<ThemeManager>().Set("m_Objects", lObjectAsset).Set("m_Collectables", lCollectableAsset)
            .Set("m_DeathEffects", lDeaths).Set("m_StartCamera", new GameObject("StartCamera").transform);
    }

    static CollectableDetails Collectable(string lName, GameObject lPrefab, bool lPersistent, int lBitOffset)
    {
        // Every collectable shows by day and by night and gets an internal identifier of "guid-"
        // plus its name; the persistent flag and bit offset are what the star test varies.
        return (new CollectableDetails { m_ObjectName = lName, m_ObjectPrefab = lPrefab, m_Persistent = lPersistent, m_BitOffset = lBitOffset, m_Day = true, m_Night = true }).Set("m_InternalIdentifier", "guid-" + lName);
    }

    // The first level of the level data, as LevelSelectedPopup hands it to the track before the level loads.
    static LevelField CurrentLevel(GeneratedTrackManager lTrack)
    {
        LevelManager.Instance.BeginUpdateFromGS(null);
        // The four indexes take the first entry at each level of LevelManager's indexer, after
        // BeginUpdateFromGS has been called with null.
        LevelField lLevel = LevelManager.Instance[0][0][0][0];
        // The chosen level is handed to the track, so a test that edits the returned level's
        // persistent data edits the one the track holds.
        lTrack.SetLevelScene(lLevel);
        return lLevel;
    }

    /// <summary>
    /// A persistent collectable is built only while its bit in the level's collected mask is clear;
    /// a non-persistent one is built whatever the mask holds.
    /// </summary>
    [Fact]
    public void PersistentStars_SkipTheBitsTheLevelsMaskHoldsAsCollected_OtherCollectablesAlwaysAppear()
    {
        new GameObject("User").AddComponent<User>();
        // The GameController is added disabled, so its Update does not run during the steps.
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        LevelField lLevel = CurrentLevel(new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>());
        // 1 << 2 is 4, so only bit 2 is marked collected; it is set after the level is chosen and
        // before any collectable spawns.
        lLevel.PersistentData.RawStarsCollected = 1 << 2;
        // Star is persistent with bit offset 1; Coin is not persistent and has offset 0.
        Theme(null, new[] { Collectable("Star", Marker("StarModel"), true, 1), Collectable("Coin", Marker("CoinModel"), false, 0) });
        GameObject lCollectables = new GameObject("Collectables");
        CollectableReference lFirst = lCollectables.Child<CollectableReference>("Star-0").Set("m_ReferencedTypeName", "Star");
        CollectableReference lSecond = lCollectables.Child<CollectableReference>("Star-1").Set("m_ReferencedTypeName", "Star");
        // The coin's name also ends in -1, but because it is not persistent it is expected to be
        // built regardless of the mask.
        CollectableReference lCoin = lCollectables.Child<CollectableReference>("Coin-1").Set("m_ReferencedTypeName", "Coin");
        // One step lets each reference build its model, which shows as a single child under the
        // reference.
        EngineLoop.Step();

        // Star-0 is bit 0 + 1 (clear), Star-1 is bit 1 + 1 (set): only the first is built.
        Assert.True(lFirst.CollectableActive);
        Assert.Equal(1, lFirst.transform.childCount);
        Assert.False(lSecond.CollectableActive);
        Assert.Equal(0, lSecond.transform.childCount);
        Assert.Equal(1, lCoin.transform.childCount);
    }

    /// <summary>
    /// Hitting the enemy spawns a drop picked from the level's bucket, counts one shot for the
    /// daily mission, and the drop then moves onto the player's model.
    /// </summary>
    [Fact]
    public void ShotEnemy_DropsItsLevelBucketsResource_WhichFliesToThePlayer_AndCountsForTheShootMission()
    {
        User lUser = new GameObject("User").AddComponent<User>();
        // A downloaded drop-rate document, as the backend would have stored it: the level's bucket always drops Resource1.
        lUser.SetSetting("meta.StaticData_ResourceManager", "{\"AppVersion\":1000005,\"Timestamp\":1,\"Data\":{\"m_Buckets\":[{\"m_BucketName\":\"\",\"m_DropRates\":[{\"m_ResourceName\":\"Resource1\",\"m_DropRate\":1.0}]}]}}");
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        // A scaling target of 1 means a single shot enemy completes the mission, so GetRemain
        // reaches 0 after one hit.
        Mission lShoot = new Mission { m_Name = "Shoot", m_ObjectiveType = Mission.EObjectiveType.k_shootEnemies, m_MissionType = Mission.EMissionType.Daily, m_ScalingTarget = new[] { 1 } };
        // The doodlbean list is empty rather than null.
        new GameObject("MissionManager").AddComponent<MissionManager>().Set("m_DailyMission", new List<Mission> { lShoot }).Set("m_DoodlbeanMission", new List<Mission>());
        GeneratedTrackManager lTrack = new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>();
        CurrentLevel(lTrack);
        // The level load leaves the level scene's Collectables root here.
        lTrack.Set("m_CollectablesGOStore", new GameObject("Collectables"));
        GameObject lPickup = new GameObject("Resource1Model");
        // The pickup prefab carries PickupAttract, so the dropped copy can be found by that
        // component under Collectables.
        lPickup.AddComponent<PickupAttract>();
        Theme(null, new[] { Collectable("Resource1", lPickup, false, 0) });
        // With the player at z 20 and the enemy at z 10, the drop starts 10 units from the model
        // it must reach.
        PlayerController lPlayer = Player(new Vector3(0f, 0f, 20f));
        GameObject lEnemyObject = new GameObject("Enemy");
        lEnemyObject.SetActive(false);
        // The enemy stays inactive until its body and death sound are set, and only then is it
        // placed and activated.
        EnemyHandler lEnemy = lEnemyObject.AddComponent<EnemyHandler>().Set("m_Object", lEnemyObject.Child<Transform>("Body").gameObject)
            .Set("m_DeathSound", new AudioPoolClip());
        lEnemyObject.transform.position = new Vector3(0f, 0f, 10f);
        lEnemyObject.SetActive(true);
        EngineLoop.Step();

        lEnemy.Hit();
        // Two steps give the drop time to appear under Collectables.
        EngineLoop.Step(2);
        PickupAttract lDrop = GameObject.Find("Collectables").GetComponentInChildren<PickupAttract>();
        Assert.NotNull(lDrop);
        Assert.Equal(0, lShoot.GetRemain());
        // After 30 more steps, half a second, the drop is expected exactly on the model's
        // position, compared without tolerance.
        EngineLoop.Step(30);
        Assert.Equal(lPlayer.ModelTransform.position, lDrop.transform.position);
    }

    /// <summary>
    /// Ammo trace, starting with 2 saved for the outfit. A shot straight after StartLevel is
    /// refused. After 31 steps the first shot fires and a second in the same frame is refused,
    /// leaving 1 shot and 1 round. Checkpoint records 1 round. The next shot fires, giving 2 shots
    /// and 0 rounds, and the one after fires nothing. Revive restores the checkpoint's 1 round for
    /// a third shot, and Death saves the 0 left.
    /// </summary>
    [Fact]
    public void ProjectileCannon_FiresTheOutfitsSavedAmmoAtItsCooldown_RevivesToTheCheckpoint_AndSavesOnDeath()
    {
        User lUser = new GameObject("User").AddComponent<User>();
        PlayerController lPlayer = Player(Vector3.zero);
        // The CharacterManager is disabled; its CurrentOutfit still names the outfit whose ammo
        // key is used.
        new GameObject("CharacterManager").AddComponent<CharacterManager>().enabled = false;
        // Tagged MainCamera so that Camera.main returns this camera.
        new GameObject("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
        GameObject lPrefab = Marker("Shot");
        // The shot prefab is an inactive marker with a Rigidbody and ProjectileShot, and is the
        // ProjectileManager's only pool prefab.
        lPrefab.AddComponent<Rigidbody>();
        lPrefab.AddComponent<ProjectileShot>();
        new GameObject("Projectiles").AddComponent<ProjectileManager>().Set("m_PoolPrefab", new[] { lPrefab });
        ProjectileData lData = new ProjectileData().Set("m_Name", "Shot");
        // The cannon's only projectile data is named "Shot", the same name as the pool prefab.
        new GameObject("Cannon").AddComponent<ProjectileCannon>().Set("m_ProjectileData", new[] { lData });
        string lKey = string.Format("ammo_{0}", CharacterManager.Instance.CurrentOutfit);
        // Two rounds are saved under the outfit's key before the first step.
        lUser.SetSetting(lKey, 2);
        EngineLoop.Step();
        // FindObjectsOfType skips inactive objects, so the inactive prefab is not counted and only
        // fired shots add up.
        System.Func<int> lShots = () => Object.FindObjectsOfType<ProjectileShot>().Length;

        lPlayer.DoAction(PlayerController.eAction.StartLevel);
        lPlayer.DoAction(PlayerController.eAction.Shoot);
        Assert.Equal(0, lShots());
        // Each 31-step wait is enough to clear the cooldown before the next shot.
        EngineLoop.Step(31);
        lPlayer.DoAction(PlayerController.eAction.Shoot);
        lPlayer.DoAction(PlayerController.eAction.Shoot);
        Assert.Equal(1, lShots());
        lPlayer.DoAction(PlayerController.eAction.Checkpoint);
        EngineLoop.Step(31);
        lPlayer.DoAction(PlayerController.eAction.Shoot);
        EngineLoop.Step(31);
        lPlayer.DoAction(PlayerController.eAction.Shoot);
        Assert.Equal(2, lShots());

        // A revive gives back the ammo held at the checkpoint; a death saves what is left.
        lPlayer.DoAction(PlayerController.eAction.Revive);
        EngineLoop.Step(31);
        lPlayer.DoAction(PlayerController.eAction.Shoot);
        Assert.Equal(3, lShots());
        lPlayer.DoAction(PlayerController.eAction.Death);
        int lSaved;
        // Death writes the remaining ammo back under the same key, read here as an int.
        lUser.GetSetting(lKey, out lSaved);
        Assert.Equal(0, lSaved);
    }

    /// <summary>
    /// The boss object raises the fluid mesh where it emerges and along the line it moves, measured
    /// in the fluid's local frame.
    /// </summary>
    [Fact]
    public void BossWave2Object_EmergesAndDragsATrailThroughTheFluidWhereverTheFluidStands()
    {
        GameObject lFluidObject = new GameObject("Fluid");
        lFluidObject.SetActive(false);
        MeshFilter lMesh = lFluidObject.AddComponent<MeshFilter>();
        // m_Size 5 gives the 5 by 5 vertex grid that the index formula below assumes, centred on
        // the fluid at world x 10.
        lFluidObject.AddComponent<BossWave2>().Set("m_MeshFilter", lMesh).Set("m_Size", 5);
        lFluidObject.transform.position = new Vector3(10f, 0f, 0f);
        lFluidObject.SetActive(true);
        GameObject lBoss = new GameObject("Tentacle");
        lBoss.SetActive(false);
        lBoss.AddComponent<BossWave2Object>().Set("m_BossWave", lFluidObject.GetComponent<BossWave2>()).Set("m_Size", 0.5f).Set("m_Strength", 10f);
        // Starting at world x 9, which is local -1, puts the emerge splash there when the object
        // activates.
        lBoss.transform.position = new Vector3(9f, 0f, 0f);
        lBoss.SetActive(true);

        // Moving to x 11, local 1, before any step makes the first update's trail run from local
        // -1 to 1 along z 0.
        lBoss.transform.position = new Vector3(11f, 0f, 0f);
        EngineLoop.Step(2);

        // Local grid point (x, z) is vertex (z + 2) * 5 + x + 2. The emerge splash at local (-1, 0) pushes all up, more
        // near it; the trail from (-1, 0) to (1, 0) adds along the whole line and leaves the rest as they were.
        System.Func<int, int, float> lHeight = (x, z) => lMesh.mesh.vertices[(z + 2) * 5 + x + 2].y;
        // Each height must beat the next. (0,0) is on the trail beside the splash, (1,0) is on the
        // trail but farther away, (0,1) is just off the trail, (0,2) is farther off, and the
        // corner (2,2) is farthest of all.
        Assert.True(lHeight(0, 0) > lHeight(1, 0));
        Assert.True(lHeight(1, 0) > lHeight(0, 1));
        Assert.True(lHeight(0, 1) > lHeight(0, 2));
        Assert.True(lHeight(0, 2) > lHeight(2, 2));
    }

    /// <summary>
    /// While the banner shows, time runs at the dilation curve's value. Once the show time ends,
    /// time returns to normal, and ending the popup pushes the boss HUD.
    /// </summary>
    [Fact]
    public void BossNameScreen_SlowsTimeWhileTheBannerShows_ThenItsCloseStartsTheBossHUD()
    {
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        GameObject lBoosts = new GameObject("BoostManager");
        Shield lShield = lBoosts.Child<Shield>("Shield");
        // The BoostManager is disabled, holding only the shield child so the HUD can count it.
        lBoosts.AddComponent<BoostManager>().Set("m_Shield", lShield).enabled = false;
        GameObject lCanvas = new GameObject("Game_UI");
        lCanvas.AddComponent<RectTransform>();
        lCanvas.AddComponent<Canvas>();
        UIManager lUI = lCanvas.AddComponent<UIManager>();
        BossNameScreen lScreen = lCanvas.Child<BossNameScreen>("BossNameScreen");
        lScreen.gameObject.AddComponent<Canvas>();
        EasyTween lBanner = lScreen.gameObject.Child<EasyTween>("Banner");
        EasyTween lTagline = lScreen.gameObject.Child<EasyTween>("Tagline");
        lScreen.Set("m_BossInfoBannerTween", lBanner).Set("m_TaglineBannerTween", lTagline).Set("m_ShowDuration", 1f)
            .Set("m_TimeDilation", AnimationCurve.Linear(0f, 0.25f, 1f, 0.25f)).gameObject.SetActive(false);
        UnityEngine.UI.Text lShields = lCanvas.Child<UnityEngine.UI.Text>("Shields");
        BossHUD lHUD = lCanvas.Child<BossHUD>("BossHUD").Set("m_ShieldNotifier", lShields.gameObject).Set("m_ShieldsRemainingText", lShields);
        lHUD.gameObject.SetActive(false);
        // Turning the shield on before the push gives the HUD one shield to report, shown as "x1".
        lShield.ToggleBoost(true);

        lUI.Push<BossNameScreen>();
        // After 30 steps the banner is open and time is slowed to 0.25.
        EngineLoop.Step(30);
        Assert.True(lBanner.IsOpen);
        Assert.Equal(0.25f, Time.timeScale);
        // After 62 steps in all, past the 1 s show, the banner has closed and the time scale is
        // back to 1.
        EngineLoop.Step(32);
        Assert.False(lBanner.IsOpen);
        Assert.Equal(1f, Time.timeScale);

        // Called directly, as the closing tween's callback would call it.
        lScreen.TweenCallback_EndPopup();
        Assert.Same(lHUD, lUI.TopPanel);
        Assert.True(lHUD.gameObject.activeSelf);
        Assert.Equal("x1", lShields.text);
    }

    /// <summary>
    /// The boss root scrolls the theme's material, the bouncer hops through its points and then
    /// hands over to the next scene, and each splash restarts one of the wave's two timers in turn.
    /// </summary>
    [Fact]
    public void BossLevelObjects_ScrollTheTheme_BounceThroughTheirPoints_AndRestartTheWaveOnEachSplash()
    {
        GameObject lTheme = Theme(null, null).gameObject;
        lTheme.AddComponent<MeshRenderer>().material = new Material((Shader)null);
        AnimateUVs lScroll = lTheme.AddComponent<AnimateUVs>();
        // A scroll speed of (0, 0.5) per second means that after 60 steps, one second, the y
        // texture offset is 0.5.
        new GameObject("Level Data").AddComponent<BossRoot>().Set("m_ScrollSpeed", new Vector2(0f, 0.5f));
        // Each hop lasts the clip's 0.4 s, so the two hops take 0.8 s, which fits inside the 60
        // steps.
        AnimationClip lHop = new AnimationClip { length = 0.4f };
        lHop.name = "Hop";
        GameObject lBouncer = new GameObject("Bouncer");
        lBouncer.SetActive(false);
        Animation lAnimation = lBouncer.AddComponent<Animation>();
        lAnimation.AddClip(lHop, "Hop");
        lAnimation.clip = lHop;
        Transform[] lPoints = { new GameObject("P0").transform, new GameObject("P1").transform, new GameObject("P2").transform };
        lPoints[0].position = Vector3.forward;
        lPoints[1].position = Vector3.right;
        lPoints[2].position = Vector3.back;
        GameObject lNext = Marker("NextScene");
        // The points lie at forward, right and back of the origin.
        lBouncer.AddComponent<BossBounceController>().Set("m_Animation", lAnimation).Set("m_BouncePoints", lPoints).Set("m_NextScene", lNext);
        lBouncer.SetActive(true);
        // Played after activation, so the first hop is already running when stepping starts.
        lAnimation.Play();
        GameObject lSeaObject = Marker("Sea");
        MeshRenderer lSea = lSeaObject.AddComponent<MeshRenderer>();
        // A speed of 2 is multiplied into the elapsed time the wave writes to the shader.
        BossWaveController lWave = lSeaObject.AddComponent<BossWaveController>().Set("m_Renderer", lSea).Set("m_Speed", 2f);
        lSeaObject.SetActive(true);
        // One block is reused for each read of the sea renderer's property values.
        MaterialPropertyBlock lBlock = new MaterialPropertyBlock();
        EngineLoop.Step(60);

        Assert.Equal(0.5f, lScroll.targetMaterial.GetTextureOffset("_MainTex").y, 1);
        // Two hops for three points (the last is only looked at), then the next scene takes over.
        Assert.False(lBouncer.activeSelf);
        Assert.True(lNext.activeSelf);
        Assert.InRange(lBouncer.transform.rotation.eulerAngles.y, 175f, 180.1f);

        // The first splash restarts id_WaveTime, so 30 steps later it reads 0.5 s × 2 = 1.
        // id_WaveTime2 still counts from activation, 90 steps or 1.5 s, and reads 3. The second
        // splash restarts id_WaveTime2, so one step gives 2 × 1/60 = 1/30.
        lWave.Splash();
        EngineLoop.Step(30);
        lSea.GetPropertyBlock(lBlock);
        Assert.Equal(1f, lBlock.GetFloat("id_WaveTime"), 2);
        Assert.Equal(3f, lBlock.GetFloat("id_WaveTime2"), 2);
        lWave.Splash();
        EngineLoop.Step(1);
        lSea.GetPropertyBlock(lBlock);
        Assert.Equal(1f / 30f, lBlock.GetFloat("id_WaveTime2"), 2);
    }

    /// <summary>
    /// Each sequence action is run directly through DoEvent, in list order, and each kind changes a
    /// different target.
    /// </summary>
    [Fact]
    public void SequenceSteps_SwitchObjectsAndComponents_SendMessages_PlayParticlesAndTheSequencersAnimation()
    {
        GameObject lDoor = Marker("Door");
        Behaviour lLight = new GameObject("Light").AddComponent<EyeTrackPlayer>();
        GameObject lLamp = Marker("Lamp");
        GameObject lSwitch = new GameObject("Switch");
        lSwitch.AddComponent<TriggerEvent>().Set("m_TriggerName", "Go").Set("m_Receivers", new[] { Activates(lLamp) });
        ParticleSystem lSparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
        Animation lAnimation = new GameObject("Character").AddComponent<Animation>();
        lAnimation.AddClip(new AnimationClip { length = 2f }, "Wave");
        FFSequenceAction_Animation lWave = new FFSequenceAction_Animation { m_AnimationClipName = "Wave" };
        // lWave names only a clip and sits in the sequencer's action list; it is expected to play
        // on the animation set as the sequencer's AnimationReferance.
        FFSequencer lSequencer = new GameObject("Anchor").AddComponent<FFSequencer>().Set("m_Actions", new List<FFSequenceAction> { lWave });
        EngineLoop.Step();

        // The animation is assigned after the first step, just before the actions run.
        lSequencer.AnimationReferance = lAnimation;
        FFSequenceAction[] lSteps =
        {
            new FFSequenceAction_GameObject { m_Receiver = lDoor, m_Enable = true },
            new FFSequenceAction_Component { m_Receiver = null },
            new FFSequenceAction_Message { m_Receiver = lSwitch.Child<Transform>("Button").gameObject, m_Parent = true, m_TriggerName = "Go" },
            new FFSequenceAction_Particle { m_Receiver = lSparks },
            lWave,
        };
        // The component step's receiver is given through the Receiver property after construction,
        // replacing the null from the initializer.
        lSteps[1].Receiver = lLight;
        // The message step targets the child Button with m_Parent set, and is expected to reach
        // the Switch's TriggerEvent named "Go", which activates the lamp.
        foreach (FFSequenceAction lStep in lSteps)
        {
            lStep.DoEvent();
        }

        Assert.True(lDoor.activeSelf);
        // The component step has switched the light component off.
        Assert.False(lLight.enabled);
        Assert.True(lLamp.activeSelf);
        Assert.True(lSparks.isPlaying);
        Assert.True(lAnimation.IsPlaying("Wave"));
    }

    /// <summary>
    /// Each follower reads the player or the camera after a step and sets its own position or
    /// rotation from it.
    /// </summary>
    [Fact]
    public void Followers_TrailLookAndFaceThePlayerOrTheCamera()
    {
        PlayerController lPlayer = Player(Vector3.zero);
        new GameObject("FollowManager").AddComponent<FollowManager>();
        // With m_FollowY false the shadow keeps its own y of -3 and takes the player's x and z, so
        // after the move to (2, 1, 4) it sits at (2, -3, 4).
        FollowPlayer lShadow = new GameObject("Shadow").AddComponent<FollowPlayer>().Set("m_FollowY", false);
        lShadow.transform.position = new Vector3(0f, -3f, 0f);
        EyeTrackPlayer lEye = new GameObject("Eye").AddComponent<EyeTrackPlayer>();
        lEye.transform.position = new Vector3(10f, 0f, 0f);
        LookAtOnAxis lTurret = new GameObject("Turret").AddComponent<LookAtOnAxis>();
        // The turret turns only about the Y axis.
        lTurret.m_Axis = LookAtOnAxis.Axis.Y;
        lTurret.transform.position = new Vector3(0f, 0f, 10f);
        FaceCamera lGlow = new GameObject("Glow").AddComponent<FaceCamera>();
        Camera lCamera = new GameObject("Camera").AddComponent<Camera>();
        // The camera sits at z -10, on the glow's side, so after a render the glow's forward
        // points back toward it, (0, 0, -1).
        lCamera.transform.position = new Vector3(0f, 0f, -10f);
        EngineLoop.Step();

        // The trail a run records starts 20 units behind the player: a follower 5 back sits a quarter of the way.
        Transform lTail = new GameObject("Tail").transform;
        FollowManager.Instance.UpdateDistance(5f, lTail);
        Near(new Vector3(0f, 0f, -5f), lTail.localPosition);

        lPlayer.transform.position = new Vector3(2f, 1f, 4f);
        EngineLoop.Step();
        lCamera.Render();

        Near(new Vector3(2f, -3f, 4f), lShadow.transform.position);
        // The eye's forward is compared with the unit direction to the player's rig root, not to
        // the player's root.
        Near((lPlayer.RigTransformRoot.position - lEye.transform.position).normalized, lEye.transform.forward);
        Assert.Equal(180f, lTurret.transform.eulerAngles.y, 1);
        Near(Vector3.back, lGlow.transform.forward);
    }

    /// <summary>
    /// The hopper waits for a landing, then moves toward the player clamped to its x bounds, arcs
    /// by its y curve and fires its end trigger. The camera track follows the player's x clamped to
    /// its own bounds until told to stop.
    /// </summary>
    [Fact]
    public void PlayerActionTrack_MovesTowardThePlayerWithinItsBoundsOnTheAction_AndPlayerTrackFollowsWithinItsOwn()
    {
        // A player at x 8 lies outside both bounds, so the hopper stops at 3 and the camera at 5.
        PlayerController lPlayer = Player(new Vector3(8f, 0f, 0f));
        GameObject lMoved = Marker("Moved");
        // The move time is 0.5 s, the speed curve is linear, and the y curve peaks at 1 halfway
        // through.
        PlayerActionTrack lHopper = new GameObject("Hopper").AddComponent<PlayerActionTrack>().Set("m_MoveTime", 0.5f)
            .Set("m_XBounds", new AdvancedInspector.RangeFloat(-2f, 3f)).Set("m_SpeedCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f))
            .Set("m_YHeight", 1f).Set("m_YCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)))
            .Set("m_MoveEndTrigger", new[] { Activates(lMoved) });
        Transform lRoot = new GameObject("Root").transform;
        PlayerTrack lCamera = new GameObject("Camera").AddComponent<PlayerTrack>().Set("m_RootTransform", lRoot)
            .Set("m_XBounds", new AdvancedInspector.RangeFloat(-1f, 5f)).Set("m_LerpTime", 0.0001f);
        EngineLoop.Step();

        // The Jumnp action alone does not move the hopper, so x is still 0 after 15 steps.
        lPlayer.DoAction(PlayerController.eAction.Jumnp);
        EngineLoop.Step(15);
        Assert.Equal(0f, lHopper.transform.position.x);
        lPlayer.DoAction(PlayerController.eAction.Land);
        // 15 steps after landing is 0.25 s, half the move: x is halfway from 0 to 3, which is 1.5,
        // and y is at the curve's peak of 1.
        EngineLoop.Step(15);
        Assert.Equal(1.5f, lHopper.transform.position.x, 1);
        Assert.Equal(1f, lHopper.transform.position.y, 1);
        // 31 steps after landing the move is over: the hopper is at x 3 on y 0, and the end
        // trigger has activated Moved.
        EngineLoop.Step(16);
        Assert.Equal(new Vector3(3f, 0f, 0f), lHopper.transform.position);
        Assert.True(lMoved.activeSelf);
        Assert.Equal(5f, lCamera.transform.position.x, 2);

        // After UnFollowPlayer the camera is expected back at x 0, where its root transform sits.
        lCamera.UnFollowPlayer();
        EngineLoop.Step();
        Assert.Equal(0f, lCamera.transform.position.x, 2);
    }

    /// <summary>
    /// Each component loops on its own period from activation, so the values below follow from
    /// elapsed time alone.
    /// </summary>
    [Fact]
    public void GenericMoverRotatorAndFlicker_LoopOverTheirTimes()
    {
        GenericMover lMover = new GameObject("Mover").AddComponent<GenericMover>();
        lMover.transform.localPosition = new Vector3(0f, 5f, 0f);
        lMover._axis = Vector3.up;
        lMover._lowerDistance = -1f;
        lMover._upperDistance = 3f;
        lMover._movementTime = 1f;
        lMover._movementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        GenericRotator lRotator = new GameObject("Rotator").AddComponent<GenericRotator>();
        lRotator._axis = Vector3.up;
        lRotator._minAngle = -30f;
        lRotator._maxAngle = 30f;
        lRotator._rotationTime = 2f;
        lRotator._rotationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        GenericFlicker lFlicker = new GameObject("Flicker").AddComponent<GenericFlicker>();
        lFlicker._target = new GameObject("Bulb");
        lFlicker._flickerDelayTime = 1f;
        lFlicker._flickerToggleTime = 0.1f;
        lFlicker._flickerToggleCount = 2;
        // This first step plus the 29 below make 30 steps, 0.5 s.
        EngineLoop.Step();

        EngineLoop.Step(29);
        // At 0.5 s the linear curve is at 0.5, so y = 5 + (-1 + 4 × 0.5) = 6.
        Assert.Equal(6f, lMover.transform.localPosition.y, 2);
        // At a quarter of its 2 s the rotator is at -30 + 60 × 0.25 = -15; Unity reports that as
        // 345, and DeltaAngle maps it back to -15.
        Assert.Equal(0f, Mathf.DeltaAngle(0f, lRotator.transform.localEulerAngles.y) + 15f, 0);
        Assert.True(lFlicker._target.activeSelf);
        // 63 steps is 1.05 s, so the mover has looped to 0.05 of a new cycle: 5 + (-1 + 4 × 0.05)
        // = 4.2. The flicker's 1 s delay has passed and the bulb is off.
        EngineLoop.Step(33);
        Assert.Equal(4.2f, lMover.transform.localPosition.y, 2);
        Assert.False(lFlicker._target.activeSelf);
        // 70 steps is about 1.17 s, past the 0.1 s toggle at 1.1 s, so the bulb is on again.
        EngineLoop.Step(7);
        Assert.True(lFlicker._target.activeSelf);
    }

    /// <summary>
    /// The wall's alpha follows its distance past the player, and the node tween interpolates its
    /// local position between its open and close endpoints.
    /// </summary>
    [Fact]
    public void ObjectFade_FadesOutOverFourUnitsPastItsPoint_AndNodeTweenOpensAndClosesAway()
    {
        Player(Vector3.zero);
        GameObject lWall = new GameObject("Wall");
        lWall.AddComponent<MeshRenderer>().material = new Material((Shader)null);
        lWall.AddComponent<ObjectFade>();
        // The wall is 1 unit behind the player, so its alpha is 1 - 1/4 = 0.75.
        lWall.transform.position = new Vector3(0f, 0f, -1f);
        NodeTween lDoor = new GameObject("Door").AddComponent<NodeTween>();
        lDoor.m_Open_From = Vector3.zero;
        lDoor.m_Open_To = new Vector3(0f, 4f, 0f);
        lDoor.m_Open_Time = 1f;
        lDoor.m_Close_From = lDoor.m_Open_To;
        lDoor.m_Close_To = Vector3.zero;
        lDoor.m_Close_Time = 0.5f;
        // Close waits 0.5 s and then runs for 0.5 s, so it finishes 1 s after Close is called and,
        // with m_Close_Deactivate, deactivates the door.
        lDoor.m_Close_Delay = 0.5f;
        lDoor.m_Close_Deactivate = true;
        EngineLoop.Step();

        Assert.Equal(0.75f, lWall.GetComponent<Renderer>().material.color.a, 3);

        lDoor.Open();
        // 30 steps is halfway through the 1 s open, so y is 2.
        EngineLoop.Step(30);
        Assert.Equal(2f, lDoor.transform.localPosition.y, 1);
        // After 61 steps the open is complete at y 4 and the tween has disabled itself.
        EngineLoop.Step(31);
        Assert.Equal(4f, lDoor.transform.localPosition.y);
        Assert.False(lDoor.enabled);
        lDoor.Close();
        // After 29 steps the close is still within its 0.5 s delay, so y stays at 4.
        EngineLoop.Step(29);
        Assert.Equal(4f, lDoor.transform.localPosition.y);
        // 61 steps after Close, past the delay plus the close time, the door is back at zero and
        // inactive.
        EngineLoop.Step(32);
        Assert.False(lDoor.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, lDoor.transform.localPosition);
    }

    // A splat prefab: the handler with its renderer, a "Splatter" child and a particle system.
    static GameObject Splat()
    {
        // The prefab is inactive, so it is never counted by FindObjectsOfType and its pooled
        // copies start hidden.
        GameObject lPrefab = Marker("Splat");
        lPrefab.AddComponent<PaintHandler>().Set("m_PaintRenderer", lPrefab.AddComponent<MeshRenderer>());
        lPrefab.Child<ParticleSystem>("Splatter");
        return lPrefab;
    }

    /// <summary>
    /// Splats take the paint colour through a property block, scattered ones appear only after
    /// stepping, and render queues follow the order splats are shown.
    /// </summary>
    [Fact]
    public void PaintSplats_TakeThePaintsColour_ScatterAfterTheirDelays_AndDrawInTheOrderTheyAppeared()
    {
        GameObject lSplatPrefab = Splat();
        // The prefab gets a shared material, so the copies have one to tint and to queue.
        lSplatPrefab.GetComponent<Renderer>().sharedMaterial = new Material((Shader)null);
        PaintManager lPaint = new GameObject("PaintManager").AddComponent<PaintManager>().Set("m_PoolPrefab", new[] { lSplatPrefab })
            .Set("m_SplatSounds", new AudioPoolRandomClip());
        GameObject lDropPrefab = Marker("Drop");
        lDropPrefab.Child<ParticleSystem>("Splatter");
        Transform lSplashes = new GameObject("Splashes").transform;
        new GameObject("SplashManager").AddComponent<SplashManager>().Set("m_PoolPrefab", new[] { lDropPrefab }).Set("m_ActiveTransform", lSplashes)
            .Set("m_SplatSounds", new AudioPoolRandomClip());
        Camera lCamera = new GameObject("Camera").AddComponent<Camera>();
        Transform lPlatform = new GameObject("Platform").transform;
        lPlatform.position = new Vector3(0f, 3f, 40f);
        EngineLoop.Step();

        // PaintSplat returns a token for a red splat, which the test activates itself.
        AssetToken lSplat = lPaint.PaintSplat(Color.red, 0.1f);
        lSplat.assetGameObject.SetActive(true);
        MaterialPropertyBlock lBlock = new MaterialPropertyBlock();
        lSplat.assetGameObject.GetComponent<Renderer>().GetPropertyBlock(lBlock);
        Assert.Equal(Color.red, lBlock.GetColor("_Color"));
        // The particle start colour is the paint colour scaled by 0.7.
        Assert.Equal(Color.red * 0.7f, lSplat.assetGameObject.GetComponentInChildren<ParticleSystem>().startColor);

        // The last two arguments are 0.1 and 0.3. No scattered splat or drop exists before a step,
        // and all have appeared after 20 steps, a third of a second.
        lPaint.SplatterScatter(lPlatform, Color.blue, 2, 0.1f, 0.3f);
        SplashManager.Instance.SplatterScatter(lPlatform, Color.green, 1, 0.1f, 0.3f);
        Assert.Single(Object.FindObjectsOfType<PaintHandler>());
        EngineLoop.Step(20);
        Assert.Equal(3, Object.FindObjectsOfType<PaintHandler>().Length);
        ParticleSystem lDrop = lSplashes.GetComponentInChildren<ParticleSystem>();
        Assert.Equal(Color.green * 0.7f, lDrop.startColor);
        // The drop's parent sits at y 0 rather than the platform's 3, and at the platform's z of
        // 40.
        Assert.Equal(0f, lDrop.transform.parent.position.y);
        Assert.Equal(40f, lDrop.transform.parent.position.z);

        lCamera.Render();
        // The only shown splat gets queue 2200 when the camera renders.
        Assert.Equal(2200, lSplat.assetGameObject.GetComponent<Renderer>().material.renderQueue);
        lSplat.assetGameObject.SetActive(false);
        lCamera.Render();
        int lQueues = 0;
        foreach (PaintHandler lShown in Object.FindObjectsOfType<PaintHandler>())
        {
            lQueues += lShown.GetComponent<Renderer>().material.renderQueue;
        }
        // With the first splat hidden, the two shown splats take 2200 and 2201; summing them
        // avoids relying on the order FindObjectsOfType returns.
        Assert.Equal(2200 + 2201, lQueues);
    }

    static T Keys<T, K>(GameObject lPath, params K[] lKeys) where T : Component
    {
        // Adds a keyframe list of type T to the path object and fills its private _keyframes with
        // the given keys, in the given order.
        return lPath.AddComponent<T>().Set("_keyframes", new List<K>(lKeys));
    }

    /// <summary>
    /// The chaser runs at its keyframed share of the player's speed of 6. For 1 s at share 1 it
    /// reaches z 6, past the fire trigger at 5. It then passes 8, where Roar plays, and 10, where
    /// the share drops to 0.5, and stops at the waiting trigger at 20.
    /// </summary>
    [Fact]
    public void ChaseHandlerPath_WaitsForItsTrigger_ThenRunsAtItsKeyframedShareOfThePlayersSpeed_FiringItsPathEvents()
    {
        // The track is marked as having loaded its level.
        new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>().Set("m_LevelLoaded", true);
        // DebugVelocity 6 is the player speed that the chaser's speed share multiplies.
        Player(Vector3.zero).DebugVelocity = 6f;
        GameObject lPathObject = new GameObject("Path");
        Path lPath = lPathObject.AddComponent<Path>();
        lPath.nodes = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 30f) };
        GameObject lGate = Marker("Gate");
        GameObject lSwitch = new GameObject("Switch");
        lSwitch.AddComponent<TriggerEvent>().Set("m_TriggerName", string.Empty).Set("m_Receivers", new[] { Activates(lGate) });
        TriggerKeyframe lOpen = new TriggerKeyframe { position = 5f, value = new TriggerKeyStruct { m_Type = eTriggerKeyframeType.FireTrigger, m_Receiver = lSwitch } };
        TriggerKeyframe lWait = new TriggerKeyframe { position = 20f, value = new TriggerKeyStruct { m_Type = eTriggerKeyframeType.Trigger } };
        AnimationKeyframe lRoar = new AnimationKeyframe { position = 8f, value = new AnimationKeyStruct { m_AnimationAction = eAnimationAction.Play, m_AnimationName = "Roar" } };
        Path.KeyframeList[] lLists =
        {
            Keys<TriggerKeyframeList, TriggerKeyframe>(lPathObject, lOpen, lWait),
            Keys<AnimationKeyframeList, AnimationKeyframe>(lPathObject, lRoar),
            Keys<MoveSpeedKeyframeList, Path.FloatKeyframe>(lPathObject, new Path.FloatKeyframe { position = 9f, value = 1f }, new Path.FloatKeyframe { position = 10f, value = 0.5f }),
        };
        PathHandler lHandler = new GameObject("Handler").AddComponent<PathHandler>().Set("_path", lPath);
        GameObject lChaserObject = new GameObject("Chaser");
        lChaserObject.SetActive(false);
        Animation lAnimation = lChaserObject.Child<Animation>("Model");
        lAnimation.AddClip(new AnimationClip { length = 10f }, "Roar");
        ChaseHandlerPath lChaser = lChaserObject.AddComponent<ChaseHandlerPath>();
        lChaser.pathList = new[] { lHandler };
        lChaser.Set("_path", lPath);
        foreach (Path.KeyframeList lList in lLists)
        {
            // Each keyframe list is registered with the handler against the chaser before the
            // chaser activates.
            lHandler.AddMovingObject(lList, lChaser);
        }
        lChaserObject.SetActive(true);
        // Before DoTrigger the chaser stays at the start of the path through 30 steps.
        EngineLoop.Step(30);
        Assert.Equal(Vector3.zero, lChaser.transform.position);

        // The trigger name is empty, the same as the name the chaser waits on.
        lChaser.DoTrigger(string.Empty);
        EngineLoop.Step(60);
        // 60 steps (1 s) at 6 × 1 units per second put it at z 6, past the fire trigger at 5,
        // which has opened the gate.
        Assert.Equal(6f, lChaser.transform.position.z, 1);
        Assert.True(lGate.activeSelf);
        EngineLoop.Step(60);
        // The next 60 steps take it past 8 and 10, so Roar is playing and the speed share is 0.5.
        Assert.True(lAnimation.IsPlaying("Roar"));
        Assert.Equal(0.5f, lChaser.speed);
        EngineLoop.Step(300);
        // After 300 more steps it is held at the waiting trigger at 20.
        Assert.InRange(lChaser.transform.position.z, 20f, 20.1f);
    }

    /// <summary>
    /// Rock weighs 1 and Tree 3, so Tree should win about 3/4 of 400 draws, around 300, inside 270
    /// to 330. guid-gone is not a theme object, and despite its weight of 100 it is expected not to
    /// count. With 0.2 the tree, whose threshold is 0.5, is left out and only rock can be returned.
    /// </summary>
    [Fact]
    public void AutoDecorationPalette_PicksByWeightAmongTheThemesObjectsUnderTheThreshold()
    {
        Theme(new[] { (new ObjectDetails { m_ObjectName = "Rock" }).Set("m_InternalIdentifier", "guid-rock"), (new ObjectDetails { m_ObjectName = "Tree" }).Set("m_InternalIdentifier", "guid-tree") }, null);
        AutoDecorationPalette lPalette = ScriptableObject.CreateInstance<AutoDecorationPalette>();
        lPalette.m_Items = new List<AutoDecorationItem>
        {
            new AutoDecorationItem { m_ReferenceGUID = "guid-rock", m_Weight = 1f },
            new AutoDecorationItem { m_ReferenceGUID = "guid-tree", m_Weight = 3f, m_Threshold = 0.5f },
            new AutoDecorationItem { m_ReferenceGUID = "guid-gone", m_Weight = 100f },
        };

        int lTrees = 0;
        for (int i = 0; i < 400; i++)
        {
            lTrees += lPalette.GetRandomElement(1f) == "guid-tree" ? 1 : 0;
        }
        Assert.InRange(lTrees, 270, 330);
        Assert.Equal("guid-rock", lPalette.GetRandomElement(0.2f));
    }

    [Fact]
    public void DroppedObject_LandsAtItsSnapRulesHeightAboveTheGround()
    {
        SnapRule lRule = ScriptableObject.CreateInstance<SnapRule>();
        lRule.HeightOffset = 1f;
        ObjectDetails lCrateDetails = (new ObjectDetails { m_ObjectName = "Crate", m_SnapRule = lRule }).Set("m_InternalIdentifier", "guid-crate");
        Theme(new[] { lCrateDetails }, null);
        GameObject lGround = new GameObject("Ground");
        lGround.layer = 15;
        lGround.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
        GameObject lCrate = new GameObject("Crate");
        lCrate.AddComponent<ObjectReference>().Set("m_ReferencedTypeName", "Crate");
        EnemyDropper lDropper = new GameObject("Dropper").AddComponent<EnemyDropper>();
        lDropper.transform.position = new Vector3(0f, 10f, 0f);
        // The dropper holds the crate in its object list, with a fall curve that rises linearly
        // from 0 to 8.5 over one second.
        lDropper.Set("m_ObjectList", new List<Transform> { lCrate.transform }).Set("m_FallSpeed", AnimationCurve.Linear(0f, 0f, 1f, 8.5f));
        EngineLoop.Step();

        lDropper.Drop();
        EngineLoop.Step(30);
        // After 30 steps the crate is still falling, between y 5.5 and 6.
        Assert.InRange(lCrate.transform.position.y, 5.5f, 6f);
        EngineLoop.Step(32);
        // After 62 steps it has landed: the box top at 0.5, from its size of 1 centred on the
        // origin, plus the rule's height offset of 1 gives 1.5.
        Assert.Equal(1.5f, lCrate.transform.position.y, 2);
    }
}
