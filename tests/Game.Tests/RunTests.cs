/*
 * Builds the objects a run needs (services, UI panels, player, cameras, theme, boosts) and a level
 * scene of kRows rows 18 units apart, then drives a level from UI.PlayGame. Game creates
 * everything, registers Level as the builder of scene "World01_Level01" and steps until the ship
 * hub's HUD is on top. Play selects the first level and starts it. Reflection helpers fill
 * serialized fields that a scene would otherwise supply. s_RowPlatforms is static state shared
 * between Game, which resets it, and Level, which reads it when the scene is built. PickupTests
 * also builds on Game and Play.
 */
using System;
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.FFBundleManager;
using Game.UI;
using LevelManagerNamespace;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;

/// <summary>
/// Playing a level: the objects scene 1 holds for a run, a level scene of rows 18 units apart, and the game's own
/// classes taking it from UI.PlayGame to the finish.
/// </summary>
public class RunTests
{
    public RunTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
    }

    /// <summary>
    /// Six rows, so the rows sit at z = 0, 18, ..., 90, and the last one, at 90, is the finish.
    /// </summary>
    internal const int kRows = 6;

    // A 0-1-0 hop over one row, 3 units high.
    static PrecalculateArc Arc()
    {
        PrecalculateArc lArc = new PrecalculateArc();
        // Keyframes (0,0), (0.5,1), (1,0) make a hop that rises to full height halfway and lands
        // at the end; both the jump curve and the camera curve use it.
        AnimationCurve lCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
        foreach (var lField in new[] { "m_Curve", "m_CameraCurve" })
        {
            typeof(PrecalculateArc).GetField(lField, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(lArc, lCurve);
        }
        lArc.JumpHeight = 3f;
        // The jump distance of 18 matches the row spacing that Level uses, so each hop lands on
        // the next row.
        lArc.JumpDistance = 18f;
        return lArc;
    }

    // What Unity's serializer gives every serialized field a scene leaves unset: an empty curve, array or list, and
    // a fresh instance of a serializable class.
    static T Serialized<T>(T lObject) where T : UnityEngine.Object
    {
        // Walks from the object's own type up to, but not including, MonoBehaviour or
        // ScriptableObject; callers pass only subclasses of those.
        for (Type lType = lObject.GetType(); lType != typeof(MonoBehaviour) && lType != typeof(ScriptableObject); lType = lType.BaseType)
        {
            // DeclaredOnly takes each class's own fields at its own level, so private fields of
            // base classes are reached too.
            foreach (System.Reflection.FieldInfo lField in lType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                Type lFieldType = lField.FieldType;
                // Only public or [SerializeField] fields that are still null are filled;
                // value-type fields box to non-null and are left as they are.
                if ((!lField.IsPublic && !lField.IsDefined(typeof(SerializeField), false)) || lField.GetValue(lObject) != null)
                {
                    continue;
                }
                if (lFieldType.IsArray)
                {
                    // An array becomes a zero-length array of its element type.
                    lField.SetValue(lObject, Array.CreateInstance(lFieldType.GetElementType(), 0));
                }
                else if (lFieldType == typeof(AnimationCurve) || lFieldType.IsGenericType && lFieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)
                    || lFieldType.IsClass && lFieldType.IsSerializable && !lFieldType.IsAbstract && lFieldType != typeof(string) && !typeof(Delegate).IsAssignableFrom(lFieldType) && lFieldType.GetConstructor(Type.EmptyTypes) != null)
                {
                    // Curves, lists and concrete serializable classes with a parameterless
                    // constructor get a new instance; strings, delegates and abstract types are
                    // left null.
                    lField.SetValue(lObject, Activator.CreateInstance(lFieldType));
                }
            }
        }
        return lObject;
    }

    static PlatformDetails Platform(string lName, eArcType lArc, ePlatformProperty lProperty)
    {
        // A platform type: its object name, the arc it uses and its property, such as Finish or
        // Death.
        return new PlatformDetails { m_ObjectName = lName, m_ArcType = lArc, m_PlatformProperty = lProperty };
    }

    // A panel of the Game_UI stack, inactive until pushed, with a Text in each of the named fields.
    static T Panel<T>(UIManager lManager, params string[] lTexts) where T : ZenveVio.UI.UIPanel
    {
        // The panel becomes a child of the UI manager's object, named after its type.
        T lPanel = lManager.gameObject.Child<T>(typeof(T).Name);
        lPanel.gameObject.AddComponent<RectTransform>();
        foreach (string lText in lTexts)
        {
            lPanel.Set(lText, lPanel.gameObject.Child<Text>(lText));
        }
        // Panels start inactive, since pushing a panel shows it.
        lPanel.gameObject.SetActive(false);
        return lPanel;
    }

    // A panel's serialized references to children of their own, named by the field ("Row/m_Field" nests it in a row):
    // a GameObject, or a child holding the field's component type.
    static T Children<T>(T lPanel, params string[] lPaths) where T : Component
    {
        foreach (string lPath in lPaths)
        {
            // The text after the last slash names the field; for "Coins/m_CoinsCollected" the
            // parent is "Coins" and the field is "m_CoinsCollected".
            int lSlash = lPath.LastIndexOf('/');
            string lField = lPath.Substring(lSlash + 1);
            // A missing parent path is created as a child, so a row that does not exist yet is
            // made on first use.
            Transform lParent = lSlash < 0 ? lPanel.transform : lPanel.transform.Find(lPath.Substring(0, lSlash));
            if (lParent == null)
            {
                lParent = lPanel.gameObject.Child<Transform>(lPath.Substring(0, lSlash));
            }
            Type lType = null;
            // Searches up the base types for the field's declaration; the field must exist on the
            // panel's type or on one of its bases.
            for (Type lOwner = lPanel.GetType(); lType == null; lOwner = lOwner.BaseType)
            {
                lType = lOwner.GetField(lField, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)?.FieldType;
            }
            GameObject lChild = new GameObject(lField);
            lChild.transform.SetParent(lParent, false);
            // A GameObject field gets the child itself, a Transform field gets its transform, and
            // any other type gets a new component of that type on the child.
            lPanel.Set(lField, lType == typeof(GameObject) ? (object)lChild : lType == typeof(Transform) ? lChild.transform : lChild.AddComponent(lType));
        }
        return lPanel;
    }

    // What platform type each row of the level holds (null: a bare platform); the last is the finish.
    internal static string[] s_RowPlatforms;

    /// <summary>
    /// The objects scene 1 holds for a run, and a level scene "World01_Level01" of kRows rows 18 units apart (the
    /// last a finish), loaded by its path. Steps through the loading to the ship hub and answers the GameController.
    /// </summary>
    internal static GameController Game()
    {
        new GameObject("User").AddComponent<User>().SetSetting("GameCenter", false);
        // Level data is loaded here because Play and the tests index into LevelManager.Instance.
        LevelManager.Instance.BeginUpdateFromGS(null);
        new GameObject("ServiceLocator").AddComponent<ServiceLocator>();
        new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
        Serialized(new GameObject("MissionManager").AddComponent<MissionManager>());
        new GameObject("InputManager").AddComponent<InputManager>();
        GameObject lPerformance = new GameObject("PerformanceDetector");
        // Inactive while its config is assigned, so the detector's Awake runs only after
        // activation, with _config set.
        lPerformance.SetActive(false);
        Serialized(lPerformance.AddComponent<PerformanceDetector>())._config = Resources.Load<TextAsset>("PerformanceDetectorConfig");
        lPerformance.SetActive(true);
        new GameObject("MusicBehaviour").AddComponent<MusicBehaviour>();
        new GameObject("SwipeInterpreter").AddComponent<SwipeInterpreter>();
        new GameObject("FollowManager").AddComponent<FollowManager>();
        new GameObject("ZoneParticlesController").AddComponent<ZoneParticlesController>();
        new GameObject("StandardShaderController").AddComponent<StandardShaderController>();
        new GameObject("ScreenEffects").AddComponent<ScreenEffects>();
        GameController lGame = new GameObject("GameController").AddComponent<GameController>();
        UI lUI = new GameObject("UI Root").Child<UI>("UI");
        UIFont lFont = lUI.gameObject.Child<UIFont>("DynamicFont");
        // The UI's font cache uses the dynamic font from Resources.
        lFont.dynamicFont = Resources.Load<Font>("Fonts/DynamicFont");
        lUI.Set("m_dynamicFontCache", lFont);

        GameObject lCanvas = new GameObject("Game_UI");
        lCanvas.AddComponent<RectTransform>();
        lCanvas.AddComponent<Canvas>();
        UIManager lManager = lCanvas.AddComponent<UIManager>();
        Panel<InitialLoadingScreen>(lManager, "m_LoadingText");
        LevelStartScreen lStart = Panel<LevelStartScreen>(lManager, "m_LevelName");
        lStart.gameObject.AddComponent<Canvas>();
        EasyTween lBanner = lStart.gameObject.Child<EasyTween>("Banner");
        lBanner.gameObject.AddComponent<RectTransform>();
        lStart.Set("m_NameBannerTween", lBanner);
        LevelHUD lHUD = Panel<LevelHUD>(lManager, "m_ShieldsRemainingText");
        GridLayoutGroup lGrid = lHUD.gameObject.Child<GridLayoutGroup>("Collected");
        lHUD.Set("m_CollectedGrid", lGrid).Set("m_ShieldNotifier", lHUD.gameObject.Child<Transform>("Shield").gameObject);
        // Each counter is a HUDCollectedItem under "Collected" holding a Text named "Count";
        // PickupTests reads "Collected/m_CoinsCollected/Count".
        foreach (string lCounter in new[] { "m_DoodleBeanCount", "m_CoinsCollected", "m_BlueCoinsCollected", "m_Resource1Collected", "m_Resource2Collected", "m_Resource3Collected", "m_StarCollected" })
        {
            lHUD.Set(lCounter, lGrid.gameObject.Child<HUDCollectedItem>(lCounter).gameObject.Child<Text>("Count"));
        }
        Panel<PausePopup>(lManager, "m_DoodleBeanCountText");
        Panel<RestartScreen>(lManager);
        Panel<BetaPopup>(lManager, "m_PopupText");
        // Nested paths such as "Coins/m_CoinsCollected" place those texts inside "Coins" and
        // "BlueCoins" rows.
        Children(Panel<RestartPopup>(lManager, "m_CoinCostText"), "m_RestartObject", "m_FreeContinueObject", "m_CoinContinueObject", "m_CostSpriteParent", "Coins/m_CoinsCollected", "BlueCoins/m_BlueCoinsCollected");
        Children(Panel<LostRewardsPopup>(lManager, "m_PlayersCoins", "m_PlayersBlueCoins", "m_StarsText", "m_ContinueCostText"), "m_CostSpriteParent", "m_CoinContinue", "m_FreeContinue", "m_PauseContinue");
        // m_LevelSummaryPopup is created first, so the nested paths in the loop below find it as
        // their parent.
        LevelSummary lSummary = Children(Panel<LevelSummary>(lManager), "m_LevelSummaryPopup", "m_CollectionSound");
        foreach (string lRow in new[] { "DoodleBeans", "Coins", "BlueCoins", "Resource1", "Resource2", "Resource3", "Stars" })
        {
            // For "Coins" this adds m_Coins on the panel and m_CoinsText under
            // m_LevelSummaryPopup.
            Children(lSummary, "m_" + lRow, "m_LevelSummaryPopup/m_" + lRow + "Text");
        }
        Panel<ShipHUD>(lManager, "m_CoinsText", "m_BlueCoinsText");
        BossSummary lBoss = Panel<BossSummary>(lManager, "m_DoodleBeansText");
        lBoss.Set("m_LevelSummaryPopup", lBoss.gameObject.Child<Transform>("Popup").gameObject).Set("m_DoodleBeans", lBoss.gameObject.Child<EasyTween>("Beans"));
        EndOfLevelScreen lEnd = Panel<EndOfLevelScreen>(lManager);
        foreach (string lButton in new[] { "m_ContinueButton", "m_BackToShipInternal", "m_BackToShipExternal" })
        {
            lEnd.Set(lButton, lEnd.gameObject.Child<Transform>(lButton).gameObject);
        }

        // The player: root, model, collision and camera pivot, and the character's animation.
        GameObject lPlayerObject = new GameObject("Player");
        // The player stays inactive until all its references and control settings are set.
        lPlayerObject.SetActive(false);
        PlayerController lPlayer = Serialized(lPlayerObject.AddComponent<PlayerController>());
        GameObject lModel = new GameObject("Model");
        lModel.transform.SetParent(lPlayer.transform, false);
        AnimationManager lAnimations = lModel.AddComponent<AnimationManager>();
        lAnimations.m_Animation = lModel.AddComponent<Animation>();
        lPlayer.Set("m_TransformRoot", lPlayer.transform).Set("m_ModelTransform", lModel.transform)
            .Set("m_CollisionTransform", lModel.gameObject.Child<Transform>("Collision")).Set("m_CameraPivot", lPlayer.gameObject.Child<Transform>("CameraPivot"))
            .Set("m_CharacterAnchor", lModel.gameObject.Child<Transform>("CharacterAnchor")).Set("m_AnimationTransform", lModel.gameObject.Child<Transform>("Animation"))
            .Set("m_AnimationManager", lAnimations).Set("m_JumpArcScale", AnimationCurve.Linear(0f, 1f, 36f, 1f))
            .Set("m_DefaultPlatform", Platform("Normal", eArcType.Normal, ePlatformProperty.None));
        lPlayer.gameObject.Child<Transform>("Floor");
        // One control setting per LevelType value, each with velocity 18 and both control
        // transforms on the model.
        DoodleControlSettings[] lControls = new DoodleControlSettings[Enum.GetValues(typeof(LevelType)).Length];
        for (int i = 0; i < lControls.Length; i++)
        {
            lControls[i] = new DoodleControlSettings { m_Velocity = 18f, m_CC_RootTransform = lModel.transform, m_CC_StandTransform = lModel.transform };
        }
        lPlayer.Set("m_ControlSettings", lControls);
        lPlayerObject.SetActive(true);

        // The main camera and the camera modes, keyed by the text after "_".
        Camera lCamera = new GameObject("Main Camera").AddComponent<Camera>();
        lCamera.gameObject.AddComponent<MainCamera>().Set("m_Camera", lCamera);
        CameraController lCameraController = new GameObject("CameraController").AddComponent<CameraController>();
        // The default behaviour "Follow" matches the "Camera_Follow" child below.
        lCameraController.Set("m_MainCamera", lCamera).Set("m_MainCameraTransform", lCamera.transform).Set("m_DefaultBehaviour", "Follow")
            .Set("m_EaseTween", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Serialized(lCameraController.gameObject.Child<CameraBehaviourFollow>("Camera_Follow"));
        Serialized(lCameraController.gameObject.Child<CameraBehaviourFollowIntro>("Camera_FollowIntro"));
        Serialized(lCameraController.gameObject.Child<CameraBehaviourFollowWaterDeath>("Camera_FollowWaterDeath"));
        CameraBehaviourFollowCircle lCircle = Serialized(lCameraController.gameObject.Child<CameraBehaviourFollowCircle>("Camera_FollowCircle"));
        lCircle.CameraPoint = lCircle.transform.parent.gameObject.Child<Transform>("CirclePoint");
        // The circle behaviour's object is moved under its own CirclePoint.
        lCircle.transform.SetParent(lCircle.CameraPoint, false);

        GameObject lPrefabs = new GameObject("Prefabs");
        // The prefab holder is inactive, so the prefabs under it do not run as scene objects.
        lPrefabs.SetActive(false);
        // The only character is "Doodler"; tests that need others replace m_CharacterList.
        CharacterManager.CharacterData lCharacter = new CharacterManager.CharacterData { m_Name = "Doodler" };
        lCharacter.m_CharacterBase = lPrefabs.Child<CharacterHandlerMiderel>("Doodler").gameObject;
        lCharacter.m_CharacterBase.GetComponent<CharacterHandler>().m_MeshTransform = lCharacter.m_CharacterBase.Child<Transform>("Mesh");
        lCharacter.m_AnimationManager = lPrefabs.Child<AnimationManager>("DoodlerAnimations").gameObject;
        CharacterManager lCharacters = new GameObject("CharacterManager").AddComponent<CharacterManager>().Set("m_CharacterList", new[] { lCharacter });
        lCharacters.m_AvatarCamera = lCharacters.gameObject.Child<Camera>("AvatarCamera");

        // The level's theme: the platforms the player names, the arcs by eArcType.
        GeneratedTrackManager lTrack = new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>();
        // One arc for each eArcType value, all with the same hop.
        lTrack.m_PrecalculateArcs = new PrecalculateArc[Enum.GetValues(typeof(eArcType)).Length];
        for (int i = 0; i < lTrack.m_PrecalculateArcs.Length; i++)
        {
            lTrack.m_PrecalculateArcs[i] = Arc();
        }
        PlatformsScriptableObject lPlatforms = ScriptableObject.CreateInstance<PlatformsScriptableObject>();
        lPlatforms.m_PlatformDetails = new[] { Platform("StartLine", eArcType.StartLine, ePlatformProperty.None), Platform("Normal", eArcType.Normal, ePlatformProperty.None), Platform("Finish", eArcType.Finish, ePlatformProperty.Finish) };
        // Each type also builds its own platform (a box on the platform layer) where a row's PlatformReference names it.
        lPlatforms.m_PlatformDetails = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(lPlatforms.m_PlatformDetails, new[] { Platform("Checkpoint", eArcType.Normal, ePlatformProperty.Checkpoint), Platform("Spikes", eArcType.Normal, ePlatformProperty.Death) }));
        foreach (PlatformDetails lDetails in lPlatforms.m_PlatformDetails)
        {
            GameObject lPlatform = lPrefabs.Child<BoxCollider>("Platform_" + lDetails.m_ObjectName).gameObject;
            lPlatform.GetComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 4f);
            // Layer 15, the same layer Level puts its bare platforms on.
            lPlatform.layer = 15;
            lDetails.m_PlatformPrefabList = new[] { new PlatformDetails.PrefabList { PlatformPrefabs = new[] { lPlatform } } };
            // The identifier, declared on DetailDescriptorBase, is set by reflection to "guid-"
            // plus the object name, e.g. "guid-Finish".
            typeof(DetailDescriptorBase).GetField("m_InternalIdentifier", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(lDetails, "guid-" + lDetails.m_ObjectName);
        }
        DeathEffectsScriptableObject lDeaths = ScriptableObject.CreateInstance<DeathEffectsScriptableObject>();
        lDeaths.m_DeathEffects = new DeathEffectDetails[0];
        new GameObject("ThemeManager").AddComponent<ThemeManager>().Set("m_Platforms", lPlatforms).Set("m_DeathEffects", lDeaths)
            .Set("m_Audio", Serialized(ScriptableObject.CreateInstance<AudioScriptableObject>()))
            .Set("m_StartCamera", new GameObject("StartCamera").transform);

        GameObject lBoosts = new GameObject("BoostManager");
        // The four boosts are children of the BoostManager; PickupTests switches on
        // m_CoinMultiplier.
        lBoosts.AddComponent<BoostManager>().Set("m_Shield", lBoosts.Child<Shield>("Shield")).Set("m_CoinMagnet", lBoosts.Child<CoinMagnet>("CoinMagnet"))
            .Set("m_CoinMultiplier", lBoosts.Child<CoinMultiplier>("CoinMultiplier")).Set("m_CheckpointFlag", lBoosts.Child<CheckpointFlag>("CheckpointFlag"));

        // The rest of a run: the transporter and jetpack of the intro and outro, the shot pools, the prefab of a continue's cost.
        Transporter lTransporter = new GameObject("Transporter").AddComponent<Transporter>();
        Animator lTransporterModel = lTransporter.gameObject.Child<Animator>("Model");
        lTransporter.Set("m_Model", lTransporterModel.gameObject).Set("m_TransporterAudio", new AudioPoolClip()).Set("m_TransportAnim", lTransporterModel);
        JetPack lJetPack = new GameObject("JetPack").AddComponent<JetPack>();
        lJetPack.Set("m_Model", lJetPack.gameObject.Child<Transform>("Model").gameObject).Set("m_JetpackAudio", new AudioPoolClip()).Set("m_ScaleCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Serialized(new GameObject("ProjectileManager").AddComponent<ProjectileManager>());
        Serialized(new GameObject("PaintManager").AddComponent<PaintManager>());
        new GameObject("MiderelAdverts").AddComponent<MiderelAdverts>();
        Resources.AddPrefab("Store/Cost/BlueCoin", lPrefabs.Child<Transform>("BlueCoin").gameObject);
        // The row table is renewed on each Game call; only the last row is named, "Finish", and
        // all the others are bare platforms.
        s_RowPlatforms = new string[kRows];
        s_RowPlatforms[kRows - 1] = "Finish";

        // Level builds the scene's contents when "World01_Level01" is loaded, reading
        // s_RowPlatforms at that time.
        SceneManager.RegisterScene("World01_Level01", 5, Level);
        EngineLoop.Step(20);
        // Twenty frames of loading end with the ship hub's HUD on top.
        Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);
        return lGame;
    }

    // The level scene: its root and a row of one platform (layer 15) every 18 units; the last row is the finish.
    internal static void Level()
    {
        GameObject lLevel = new GameObject("Level Data");
        lLevel.AddComponent<LevelRoot>();
        new GameObject("Collectables");
        for (int i = 0; i < kRows; i++)
        {
            BaseRow lRow = lLevel.Child<BaseRow>("Row" + i);
            // Row i sits at z = i * 18, e.g. row 5 at 90.
            lRow.transform.position = new Vector3(0f, 0f, i * 18f);
            if (s_RowPlatforms[i] != null)
            {
                // A named row gets a PlatformReference to that type and no bare platform of its
                // own.
                lRow.gameObject.Child<PlatformReference>("Platform").Set("m_ReferencedTypeName", s_RowPlatforms[i]);
                continue;
            }
            // An unnamed row gets a 4 by 0.5 by 4 box on layer 15.
            GameObject lPlatform = lRow.gameObject.Child<BoxCollider>("Platform").gameObject;
            lPlatform.GetComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 4f);
            lPlatform.layer = 15;
        }
    }

    // The first level of the level data, played as LevelSelectedPopup plays it.
    internal static void Play()
    {
        // The track is given the first level before the game starts, as the level select does.
        GeneratedTrackManager.Instance.SetLevelScene(LevelManager.Instance[0][0][0][0]);
        UI.Instance.PlayGame(false, true);
    }

    [Fact]
    public void HUDPause_FreezesTime_AndContinueRestoresIt()
    {
        Game();
        Play();
        EngineLoop.Step(280);

        // Pausing from the HUD puts the pause popup on top and sets the time scale to 0.
        UnityEngine.Object.FindObjectOfType<LevelHUD>().ButtonEvent_Pause();
        Assert.IsType<PausePopup>(UIManager.Instance.TopPanel);
        Assert.Equal(0f, Time.timeScale);
        float lDistance = PlayerController.Instance.ModelTransform.position.z;
        EngineLoop.Step(30);
        // With time frozen, thirty frames leave the player's z position unchanged.
        Assert.Equal(lDistance, PlayerController.Instance.ModelTransform.position.z);

        UIManager.Instance.TopPanel.GetComponent<PausePopup>().ButtonEvent_Continue();
        // Continue brings the time scale back to 1, and the player moves forward again.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(PausePopup.IsDisplayed);
        EngineLoop.Step(30);
        Assert.True(PlayerController.Instance.ModelTransform.position.z > lDistance);
    }

    [Fact]
    public void BossSummary_CountsUpTheBeansCollected_NotTheStars()
    {
        GameController lGame = Game();
        Play();
        EngineLoop.Step(5);
        // Two beans collected, at indexes 0 and 1.
        lGame.Collect(0, "DoodleBean");
        lGame.Collect(1, "DoodleBean");

        lGame.StartBossSummaryUI();
        UnityEngine.Object.FindObjectOfType<BossSummary>().DisplayPopup();
        // 120 frames let the popup count up to the final value.
        EngineLoop.Step(120);

        // The bean text shows the two beans collected, and the game is left in the Result state.
        Assert.Equal("2/5", UnityEngine.Object.FindObjectOfType<BossSummary>().transform.Find("m_DoodleBeansText").GetComponent<Text>().text);
        Assert.Equal(GameController.State.Result, lGame.state);
    }
}
