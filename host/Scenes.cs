// The scene builders: each creates the objects of a scene that the code loads, with the real components it holds and
// their serialized references set to fresh objects of the needed type. Engine scenes and art are not shipped, so the
// objects are bare: no layouts, no art.
using System;
using System.Reflection;
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.FFBundleManager;
using BrivaRo.PickupManager;
using Game.UI;
using LevelManagerNamespace;
using PlanetMenu;
using ShipRooms;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UIManager = ZenveVio.UI.UIManager;
using Object = UnityEngine.Object;

public static class Scenes
{
    public const string kGame = "Game";

    public static void Register()
    {
        SceneManager.RegisterScene("Landing", 0, BuildLanding);
        SceneManager.RegisterScene(kGame, 1, BuildGame);
        SceneManager.RegisterScene("Game_UI", 2, BuildGameUI);
        SceneManager.RegisterScene("Game_Ship", 3, BuildShip);
        SceneManager.RegisterScene("Game_PlanetNavigation", 4, BuildPlanetNavigation);
        // The level scenes named in the level meta table, by their file names.
        int lIndex = 5;
        foreach (LevelMetaTable.Element lLevel in (System.Collections.IList)Build.Get(Build.Get(Resources.Load<LevelMetaTable>("LevelMetaTable"), "m_MetaTable"), "values"))
        {
            LevelMeta lMeta = lLevel.Meta;
            SceneManager.RegisterScene(System.IO.Path.GetFileNameWithoutExtension(lLevel.Path), lIndex++, () => BuildLevel(lMeta));
        }
    }

    #region Landing (scene 0)

    static void BuildLanding()
    {
        GameObject lAudio = Build.Object("AudioPoolManager");
        Build.Add<AudioPoolManager>(lAudio);
        Object.DontDestroyOnLoad(lAudio);

        Build.Add<User>(Build.Object("User"));
        // The analytics, from the landing scene's first logs on, kept for the whole game.
        GameObject lMetrics = Build.Object("ValvadorMetrics");
        Build.Add<ValvadorMetrics>(lMetrics);
        Build.Add<BrivaRo.Utils.DontDestoryOnLoad>(lMetrics);

        LandingSceneController lLanding = Build.Add<LandingSceneController>(Build.Object("LandingSceneController"));
        InitialLoadingScreen lLoadingScreen = Build.Add<InitialLoadingScreen>(Build.Object("InitialLoadingScreen", Canvas("Canvas").transform));
        Build.Set(lLanding, "m_InitialLoadingScreen", lLoadingScreen);

        Prefabs.Make();
        Build.Finish();
    }

    #endregion

    #region Game (scene 1)

    static void BuildGame()
    {
        // Update order is creation order: the EventSystem delivers the pointer events first, so the code that reads
        // touches (the swipe interpreter here) sees their Began and Ended phases before the InputManager (Game_UI)
        // moves its touches on.
        Build.Add<EventSystem>(Build.Object("EventSystem"));
        Build.Add<SwipeInterpreter>(Build.Object("SwipeInterpreter"));
        Build.Add<GameController>(Build.Object("GameController"));

        // UIBase collects the NGUI panels under its parent.
        GameObject lUIRoot = Build.Object("UI Root");
        Build.Add<UIRoot>(lUIRoot);
        // Its NGUI panels, registered by name when UI wakes: the toast (the Toaster's first child carries the tween
        // that ends a toast), the wait panel with its back button, and the cloud screens each on a panel of its name.
        GameObject lToaster = Build.Child<Toaster>(Build.Child<UIPanel>(lUIRoot.transform, "ToastMessage"), "Toaster").gameObject;
        Build.Child<TweenPosition>(lToaster.transform, "Toast");
        // Its progress toasts fill a bar.
        Build.Set(lToaster.GetComponent<Toaster>(), "p_progressBar", Build.Child<ClippedProgressBar>(lToaster.transform, "ProgressBar"));
        Build.Object("BackButton", Build.Child<UIPanel>(lUIRoot.transform, "Wait"));
        CloudSyncRequiredScreen lSyncRequired = Screen<CloudSyncRequiredScreen>(lUIRoot, "CloudSyncRequired");
        CloudClientUpdateRequiredScreen lUpdateRequired = Screen<CloudClientUpdateRequiredScreen>(lUIRoot, "CloudClientUpdateRequired");
        Screen<CloudSyncScreens.CloudSynchronisingScreen>(lUIRoot, "CloudSynchronising");
        CloudConflictScreen lConflict = Screen<CloudConflictScreen>(lUIRoot, "CloudConflict");
        lConflict.m_LocalGrid = ConflictSide(lConflict, "Local");
        lConflict.m_CloundGrid = ConflictSide(lConflict, "Cloud");
        lConflict.m_DataPanel = Build.Object("DataPanel", lConflict);
        Build.Child<UISprite>(lConflict.m_DataPanel.transform, "Sprite");
        Build.Child<UILabel>(lConflict.m_DataPanel.transform, "Amount");
        // Their buttons call their handlers.
        foreach (UIScreen lCloud in new UIScreen[] { lSyncRequired, lUpdateRequired, lConflict })
        {
            ScreenButtons(lCloud, lCloud.GetComponent<UIPanel>());
        }
        // The fade the ScreenFade tweens (its managed sprite), the sale popups (each showing a panel of its screen's
        // name) and the purchase tutorial (no steps: nothing to teach).
        TweenAlpha lFade = Build.Child<TweenAlpha>(Build.Child<UIPanel>(lUIRoot.transform, "Fade"), "ManagedSprite Fade");
        lFade.gameObject.AddComponent<UISprite>();
        // The panel that ends a pause: each time it shows, its tween is replayed and brings the time scale from the
        // pause's 0 back to 1 in a second of real time; then it hides.
        UIPanel lResume = Build.Child<UIPanel>(lUIRoot.transform, "Resume");
        Build.Add<ResetPanel>(lResume.gameObject);
        Build.Add<TweenTime>(lResume.gameObject).from = 0f;
        SalePopup<FlashSalePopup>(lUIRoot, "FlashSale");
        SalePopup<PushSalePopup>(lUIRoot, "PushSale");
        Screen<PurchaseTutorial>(lUIRoot, "PurchaseTutorial");
        Build.Child<UIPanel>(Build.Child<MainMenuInterstitialMessage>(lUIRoot.transform, "Interstitial"), "Interstitial");
        // The download screen: its hint, its progress bar and the skip button it shows after 5 s.
        DownloadScreen lDownload = Screen<DownloadScreen>(lUIRoot, "DownloadScreen");
        Build.Set(lDownload, "m_HintLabel", Build.Child<UILabel>(lDownload, "Hint"));
        ClippedProgressBar lProgress = Build.Child<ClippedProgressBar>(lDownload, "Progress");
        // UI registers its NGUI panels by name: this bar's clip panel is named apart from the toast bar's.
        Build.Set(lDownload, "progressBar", Build.Set(lProgress, "m_ClipPanel", Build.Child<UIPanel>(lProgress, "DownloadClipPanel")));
        Build.Set(lDownload, "m_SkipButtonDelayFirstTime", 5f);
        lDownload.m_SkipButtonRoot = Build.Child<UIButton>(lDownload, "Skip").gameObject;
        lDownload.m_SkipButtonRoot.GetComponent<UIButton>().onClick.Add(new EventDelegate(lDownload, "SkipPressed"));
        // The camera filter test (it adds the filters to the main camera) and its panel, whose buttons step through them.
        DebugCameraFXManager lFilters = Build.Add<DebugCameraFXManager>(Build.Object("DebugCameraFXManager"));
        UIPanel lFilterPanel = Build.Child<UIPanel>(lUIRoot.transform, "CameraFXDebug");
        foreach (string lMethod in new[] { "NextFilter", "PrevFilter", "ClearFilter" })
        {
            Build.Child<UIButton>(lFilterPanel, lMethod).onClick.Add(new EventDelegate(lFilters, lMethod));
        }
        // Every other NGUI screen, bare, showing a child panel of its screen name (a promo popup's setup names its panel
        // after its class) that holds a button for each of its own handlers, and its widgets; the download screen is the
        // debug tools' part. The message dialog's labels are found by name.
        foreach (Type lType in typeof(UIScreen).Assembly.GetTypes())
        {
            if (typeof(UIScreen).IsAssignableFrom(lType) && !lType.IsAbstract && !lType.ContainsGenericParameters && lType != typeof(DownloadScreen)
                && !Array.Exists(lUIRoot.GetComponentsInChildren<UIScreen>(true), lExisting => lExisting.GetType() == lType))
            {
                UIScreen lScreen = (UIScreen)Build.Add(Build.Object(lType.Name, lUIRoot.transform), lType);
                if (lScreen is PromoPopup)
                {
                    Build.Set(lScreen, "m_PanelName", lType.Name);
                }
                ScreenButtons(lScreen, Build.Child<UIPanel>(lScreen, lScreen.ScreenName.Length > 0 ? lScreen.ScreenName : lType.Name));
                Widgets(lScreen);
            }
        }
        UIPanel lMessagePanel = lUIRoot.GetComponentInChildren<Message>(true).GetComponentInChildren<UIPanel>(true);
        Build.Child<UILabel>(lMessagePanel, "ManagedLabel MessageTitle");
        Build.Child<UILabel>(lMessagePanel, "ManagedLabel MessageMessage");
        // The loading screen's progress bar clips with a panel of its own name (the UI finds panels by name).
        Component lBar = (Component)Build.Get(lUIRoot.GetComponentInChildren<LoadingScreen>(true), "progressBar");
        lBar.name = "Progress";
        Build.Set(lBar, "m_ClipPanel", Build.Child<UIPanel>(lBar, "LoadingClipPanel"));
        // The debug page's sliders, one a value it tunes (0 to 100).
        DebugPage lDebug = lUIRoot.GetComponentInChildren<DebugPage>(true);
        lDebug.m_DebugEntries = new DebugPage.DebugEntry[Enum.GetValues(typeof(DebugPage.eDebugTypes)).Length];
        for (int i = 0; i < lDebug.m_DebugEntries.Length; i++)
        {
            UISlider lSlider = Build.Child<UISlider>(lDebug.GetComponentInChildren<UIPanel>(true), ((DebugPage.eDebugTypes)i).ToString());
            lDebug.m_DebugEntries[i] = new DebugPage.DebugEntry { m_Slider = lSlider, m_Label = Build.Child<UILabel>(lSlider, "Label"), m_MaxFloat = 100f };
        }
        // The Facebook rewards: tiles (a description and an item sprite, the sprite named after the reward type) in a grid,
        // and a grid of their own on the upsell screens.
        FacebookReward lRewards = lUIRoot.GetComponentInChildren<FacebookReward>(true);
        lRewards.m_FaceBookRewardLeft = Prefabs.Template("FacebookRewardTile");
        Build.Child<UILabel>(Build.Object("DescriptionAnchor", lRewards.m_FaceBookRewardLeft.transform).transform, "Description");
        Build.Child<UISprite>(Build.Object("Item", lRewards.m_FaceBookRewardLeft.transform).transform, "Sprite");
        lRewards.m_SpriteNames = Enum.GetNames(typeof(FacebookReward.ERewardType));
        // It shows over the upsell that the login came from.
        lRewards.m_Popup = true;
        foreach (UIScreen lScreen in new UIScreen[] { lRewards, lUIRoot.GetComponentInChildren<FacebookUpsellPopup>(true), lUIRoot.GetComponentInChildren<FacebookUpsellFullScreen>(true) })
        {
            Build.Set(lScreen, "m_Grid", Build.Child<UIGrid>(lScreen.GetComponentInChildren<UIPanel>(true), "Grid").gameObject);
        }
        UI lUI = Build.Child<UI>(lUIRoot.transform, "UI");
        UIFont lFont = Build.Child<UIFont>(lUI, "DynamicFont");
        lFont.dynamicFont = Resources.Load<Font>("Fonts/DynamicFont");
        Build.Set(lUI, "m_dynamicFontCache", lFont);
        lResume.GetComponent<TweenTime>().onFinished.Add(new EventDelegate(lUI, "DisablePanelCallback"));

        // The stack's panels: every Game/UI panel, inactive until pushed.
        UIManager lUIManager = Build.Add<UIManager>(Canvas("UIManager"));
        foreach (Type lType in typeof(ShipHUD).Assembly.GetTypes())
        {
            if (typeof(ZenveVio.UI.UIPanel).IsAssignableFrom(lType) && !lType.IsAbstract)
            {
                GameObject lPanel = Build.Object(lType.Name, lUIManager);
                lPanel.AddComponent<RectTransform>();
                lPanel.SetActive(false);
                Build.Add(lPanel, lType);
                if (lType == typeof(LevelStartScreen) || lType == typeof(BossNameScreen))
                {
                    // These panels measure the root canvas from their own (nested) canvas.
                    Build.Add<Canvas>(lPanel);
                }
                Buttons(lPanel.GetComponent(lType));
            }
        }

        // The player: the controller stays at the origin with the "Floor" and the collision transform (which copies the
        // model's world position into its local one); the root moves along the lane with the camera pivot, the model hops
        // under it carrying the character anchor and the collision capsule's ends. It runs a row (18 units) a second and
        // hops the arc's full length; by default it lands as on a "Normal" platform.
        GameObject lPlayerObject = Build.Object("Player");
        PlayerController lPlayer = Build.Add<PlayerController>(lPlayerObject);
        Build.Object("Floor", lPlayer);
        Transform lRoot = Build.Object("TransformRoot", lPlayer).transform;
        Transform lModel = Build.Object("Model", lRoot).transform;
        GameObject lAnchor = Build.Object("CharacterAnchor", lModel);
        Build.Add<FFSequencer>(lAnchor);
        Build.Set(lPlayer, "m_TransformRoot", lRoot);
        Build.Set(lPlayer, "m_ModelTransform", lModel);
        Build.Set(lPlayer, "m_CollisionTransform", Build.Object("Collision", lPlayer).transform);
        Transform lCameraPivot = Build.Object("CameraPivot", lRoot).transform;
        Build.Set(lPlayer, "m_CameraPivot", lCameraPivot);
        // The intro and outro cameras sit on the pivot, placed behind and above the player.
        foreach (string lField in new[] { "m_TransporterIntroCameraPos", "m_JetpackIntroCameraPos", "m_JetpackOutroCameraPos" })
        {
            Build.Set(lPlayer, lField, new Vector3(0f, 3f, -8f));
        }
        Build.Set(lPlayer, "m_CharacterAnchor", lAnchor.transform);
        Build.Set(lPlayer, "m_JumpArcScale", AnimationCurve.Linear(0f, 1f, 36f, 1f));
        Build.Set(lPlayer, "m_DefaultPlatform", Platform("Normal", eArcType.Normal, ePlatformProperty.None, null));
        Build.Set(lPlayer, "m_DefaultBossPlatform", Platform("Boss", eArcType.Boss, ePlatformProperty.None, null));
        Transform lCapsuleRoot = Build.Object("CC_Root", lModel).transform;
        Transform lCapsuleStand = Build.Object("CC_Stand", lModel).transform;
        DoodleControlSettings[] lControls = new DoodleControlSettings[Enum.GetValues(typeof(LevelType)).Length];
        for (int i = 0; i < lControls.Length; i++)
        {
            lControls[i] = JsonUtility.FromJson<DoodleControlSettings>("{}");
            lControls[i].m_ControlName = ((LevelType)i).ToString();
            lControls[i].m_Velocity = 18f;
            lControls[i].m_TiltSensitivity = 10f;
            lControls[i].m_CC_RootTransform = lCapsuleRoot;
            lControls[i].m_CC_StandTransform = lCapsuleStand;
        }
        Build.Set(lPlayer, "m_ControlSettings", lControls);
        Sounds(lPlayer, "m_AudioCelebration", "m_AudioRevive");
        // The rocket it rides in rocket levels, hidden until one starts.
        GameObject lRocket = Build.Object("Rocket", lModel);
        lRocket.SetActive(false);
        Build.Set(lPlayer, "m_Rocket", lRocket);
        // The cannon a tap fires while running, a little over the model: the pool's shot, locking on within 20 units.
        ProjectileCannon lCannon = Build.Child<ProjectileCannon>(lModel, "ProjectileCannon");
        lCannon.transform.localPosition = new Vector3(0f, 1f, 0f);
        Build.Set(lCannon, "m_ProjectileData", new[] { JsonUtility.FromJson<ProjectileData>("{\"m_Name\":\"Shot\",\"m_LockonDistance\":20}") });

        // The main camera (its listener chosen by the AudioController) and the camera modes, keyed by the text after "_".
        GameObject lCameraObject = Build.Object("Main Camera");
        lCameraObject.tag = "MainCamera";
        Camera lCamera = Build.Add<Camera>(lCameraObject);
        Build.Add<AudioListenerItem>(lCameraObject);
        // The debug console's Rendering entry swaps its shaders.
        Build.Add<RenderDebug>(lCameraObject);
        Build.Set(Build.Add<MainCamera>(lCameraObject), "m_Camera", lCamera);
        CameraController lCameraController = Build.Add<CameraController>(Build.Object("CameraController"));
        Build.Set(lCameraController, "m_MainCamera", lCamera);
        Build.Set(lCameraController, "m_MainCameraTransform", lCameraObject.transform);
        Build.Set(lCameraController, "m_DefaultBehaviour", "Follow");
        Build.Set(lCameraController, "m_ShakeDetails", ShakeDetails());
        Build.Set(lCameraController, "m_EaseTween", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        // The running camera gives the player the controls.
        Build.Set(CameraMode<CameraBehaviourFollow>(lCameraController, "Follow"), "m_ControlsState", eControlState.Normal);
        CameraMode<CameraBehaviourFollowIntro>(lCameraController, "FollowIntro").m_CameraFollowTransform = lCameraPivot;
        CameraMode<CameraBehaviourFollowOutro>(lCameraController, "FollowOutro").m_CameraFollowTransform = lCameraPivot;
        CameraMode<CameraBehaviourFollow>(lCameraController, "FollowComplete");
        // The boss arena's camera hangs from the point it turns round the arena's centre.
        Transform lCirclePoint = Build.Object("CirclePoint", lCameraController).transform;
        Build.Child<CameraBehaviourFollowCircle>(lCirclePoint, "Camera_FollowCircle").CameraPoint = lCirclePoint;
        Build.Set(CameraMode<CameraBehaviourFollowRocket>(lCameraController, "FollowRocket"), "m_ControlsState", eControlState.Normal);
        Build.Set(lUI, "m_CutsceneCameraBehaviour", CameraMode<CameraBehaviourFollowCutscene>(lCameraController, "FollowCutscene"));
        CameraMode<CameraBehaviourFollowWaterDeath>(lCameraController, "FollowFall");

        CharacterManager lCharacters = Build.Add<CharacterManager>(Build.Object("CharacterManager"));
        Build.Set(lCharacters, "m_CharacterList", new[] { Prefabs.Character, Prefabs.Astro });

        PerformanceDetector lPerformance = Build.Add<PerformanceDetector>(Build.Object("PerformanceDetector"));
        lPerformance._config = Resources.Load<TextAsset>("PerformanceDetectorConfig");

        Build.Add<ServiceLocator>(Build.Object("ServiceLocator"));
        Build.Add<AssetBundleManager>(Build.Object("AssetBundleManager"));
        Build.Add<AssetBundleController>(Build.Object("AssetBundleController"));
        FFAchievementManager lAchievements = Build.Add<FFAchievementManager>(Build.Object("FFAchievementManager"));
        // The leaderboards the code asks for by friendly name (the leaderboard types); no achievement is named in the code.
        lAchievements.m_Leaderboards = Array.ConvertAll(Enum.GetNames(typeof(EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType)), lName => new FFAchievementManager.FLeaderboard { m_Name = lName, m_ID = lName });
        Build.Add<HTR2GlobalConfig>(Build.Object("HTR2GlobalConfig"));

        GameObject lMusic = Build.Object("MusicBehaviour");
        Build.Add<AudioSource>(lMusic);
        Build.Add<MusicBehaviour>(lMusic);

        // Today's missions (jumps, Doodle Beans) and the bean challenges (Stars, an enemy shot), paying coins; skips cost
        // by mission type and the mission levels' points rise along the curve.
        MissionManager lMissions = Build.Add<MissionManager>(Build.Object("MissionManager"));
        Build.Set(lMissions, "m_DailyMission", new System.Collections.Generic.List<Mission>
        {
            NewMission("DailyJumps", Mission.EObjectiveType.k_jumpCount, Mission.EMissionType.Daily, 10, null),
            NewMission("DailyBeans", Mission.EObjectiveType.k_collectSpeficicPickup, Mission.EMissionType.Daily, 5, "DoodleBean"),
        });
        Build.Set(lMissions, "m_DoodlbeanMission", new System.Collections.Generic.List<Mission>
        {
            NewMission("Stars", Mission.EObjectiveType.k_collectSpeficicPickup, Mission.EMissionType.Short, 3, "Star"),
            NewMission("ShootEnemy", Mission.EObjectiveType.k_shootEnemies, Mission.EMissionType.Short, 1, null),
        });
        Build.Set(lMissions, "m_ScoreThresholdCurve", AnimationCurve.Linear(1f, 100f, 20f, 2000f));
        Build.Set(lMissions, "m_SkipTypeCost", new[] { 1, 1, 2, 3, 5 });
        Build.Add<ToastManager>(Build.Object("ToastManager"));
        Sounds(ToastManager.Instance, "m_toastIn", "m_toastOut");
        Build.Add<BulletinManager>(Build.Object("BulletinManager"));
        GameObject lFacebook = Build.Object("MiderelFacebookMgr");
        Build.Add<FacebookLoginManager>(lFacebook);
        Build.Add<MiderelFacebookMgr>(lFacebook);
        // The local reminders (no push project ids): the daily challenge's text, and an idle reminder on days 1 and 3.
        JsonUtility.FromJsonOverwrite("{\"dailyChallengeTextIds\":[\"Notification_Challenge\"],\"idleNotificationData\":[{\"days\":[1,3],\"textIds\":[\"Notification_Idle\"]}]}",
            Build.Add<MiderelNotificationMgr>(Build.Object("MiderelNotificationMgr")));
        Build.Add<NaughtyListHelper>(Build.Object("NaughtyListHelper"));
        Build.Add<BrivaRo.Adverts.WebViewCrashDetector>(Build.Object("WebViewCrashDetector"));
        Build.Add<AudioController>(Build.Object("AudioController"));
        Build.Add<WelsaNoSDKHelper>(Build.Object("WelsaNoSDKHelper"));
        Build.Add<MiderelAdverts>(Build.Object("MiderelAdverts"));
        Build.Add<HTR2StaticConfig>(Build.Object("HTR2StaticConfig"));
        Build.Add<UIConnectivityBridge>(Build.Object("UIConnectivityBridge"));
        Build.Add<PushSaleMgr>(Build.Object("PushSaleMgr"));
        Build.Add<FlashSaleMgr>(Build.Object("FlashSaleMgr"));
        Build.Add<BamabooLog>(Build.Object("BamabooLog"));
        Build.Add<LastPlayedHelper>(Build.Object("LastPlayedHelper"));
        // The loading hints, by text key.
        Build.Set(Build.Add<HintManager>(Build.Object("HintManager")), "hintIdentifiers", new[] { "Hint1", "Hint2", "Hint3" });
        // The controller checks its manager when it wakes.
        GameObject lGameSparks = Build.Object("GameSparks");
        lGameSparks.SetActive(false);
        Build.Set(Build.Add<GameSparksController>(lGameSparks), "m_GameSparksManager", Build.Add<GameSparksManager>(lGameSparks));
        lGameSparks.SetActive(true);
        // The message spaces and types the code names: the ship hub is the space "MainMenu", where the sales and the interstitial show.
        MessageScreens.MessageManager lMessages = Build.Add<MessageScreens.MessageManager>(Build.Object("MessageManager"));
        lMessages.m_MsgSpaceData = new[] { new MessageScreens.MessageManager.MessageSpaceData { m_SpaceName = "MainMenu", m_MaxMessagesPerSpace = 1 } };
        lMessages.MessagePriorities = new System.Collections.Generic.List<MessageScreens.MessageManager.MessageTypeData> { Message("FlashSale", "MainMenu"), Message("PushSale", "MainMenu"), Message("Interstitial", "MainMenu") };
        // The other types, each on its screen's panel: those the code creates, and the other message screens' own.
        lMessages.MessagePriorities.AddRange(new[] { Message("UpdateAvailable", "MainMenu"), Message("NewContent", "MainMenu"), Message("StarterPackPromo", "MainMenu", "StarterPackPromoPopup"),
            Message("NotificationsUpsell", "MainMenu"), Message("FacebookUpsellPopup", "MainMenu"), Message("FacebookUpsellFullScreen", "MainMenu"), Message("RateThisApp", "MainMenu") });
        // The settings the scene lists, each calling its handler on the settings screen, with its row prefab and its
        // table; the language list's row prefab and table.
        SettingsScreen lSettingsScreen = lUIRoot.GetComponentInChildren<SettingsScreen>(true);
        lSettingsScreen.m_settingPrefab = Build.Add<SettingsPanel>(Prefabs.Template("SettingPanel")).gameObject;
        Build.Set(lSettingsScreen.m_settingPrefab.GetComponent<SettingsPanel>(), "toggleSliderSpeed", 10f);
        AudioController lAudioSwitches = SingletonMonoBehaviour<AudioController>.Instance;
        lSettingsScreen.AllSettings = new[]
        {
            Setting(lSettingsScreen, "Sound", "SettingsSoundCallback", "On", "Off", lAudioSwitches, "sfxEnabled"),
            Setting(lSettingsScreen, "Music", "SettingsMusicCallback", "On", "Off", lAudioSwitches, "musicEnabled"),
            Setting(lSettingsScreen, "Language", "SettingsLanguageCallback", "Language", "Language", null, null),
            Setting(lSettingsScreen, "Facebook", "SettingsFacebookCallback", "On", "Off", lSettingsScreen, "SignedInToFacebook"),
            Setting(lSettingsScreen, "GooglePlay_icon", "FFAchievementManagerCallback", "LogOut", "Login", SingletonMonoBehaviour<FFAchievementManager>.Instance, "LoggedIn"),
            Setting(lSettingsScreen, "Notifications", "SettingsNotificationsCallback", "On", "Off", SingletonMonoBehaviour<GameController>.Instance, "UserNotificationsEnabled"),
            Setting(lSettingsScreen, "RestorePurchases", "SettingsRestoreCallback", "RestorePurchases", "RestorePurchases", null, null),
            Setting(lSettingsScreen, "TutorialReset", "SettingsTutorialCallback", "Reset", "Reset", null, null),
            Setting(lSettingsScreen, "Debug", "SettingsDebugCallback", "Debug", "Debug", null, null)
        };
        lSettingsScreen.m_table = Build.Child<UITable>(lSettingsScreen.GetComponentInChildren<UIPanel>(true), "Table");
        Build.Add<FFGrid>(lSettingsScreen.m_table.gameObject);
        LanguagePopup lLanguages = lUIRoot.GetComponentInChildren<LanguagePopup>(true);
        lLanguages.m_languageRowPrefab = Prefabs.Template("LanguageRow");
        Build.Child<UILabel>(lLanguages.m_languageRowPrefab.transform, "Label");
        Build.Child<UIButton>(lLanguages.m_languageRowPrefab.transform, "Button");
        lLanguages.m_table = Build.Child<UITable>(lLanguages.GetComponentInChildren<UIPanel>(true), "Table");
        Build.Add<FFGrid>(lLanguages.m_table.gameObject);
        // The missions list's grid and its card prefab.
        MissionsScreen lMissionsScreen = lUIRoot.GetComponentInChildren<MissionsScreen>(true);
        lMissionsScreen.m_Grid = Build.Child<UIGrid>(lMissionsScreen.GetComponentInChildren<UIPanel>(true), "Grid");
        lMissionsScreen.m_MissionCardPrefab = Prefabs.MissionCard();

        // What a level run uses: the jump arcs by eArcType, and the theme with the platforms the code and the level
        // scenes name (its scrolling surface takes the level root's "SetSpeed").
        GeneratedTrackManager lTrack = Build.Add<GeneratedTrackManager>(Build.Object("GeneratedTrackManager"));
        lTrack.m_PrecalculateArcs = new PrecalculateArc[Enum.GetValues(typeof(eArcType)).Length];
        for (int i = 0; i < lTrack.m_PrecalculateArcs.Length; i++)
        {
            lTrack.m_PrecalculateArcs[i] = Arc();
        }
        Build.Add<StandardShaderController>(Build.Object("StandardShaderController"));
        ThemeManager lTheme = Build.Add<ThemeManager>(Build.Object("ThemeManager"));
        Build.Add<MeshRenderer>(lTheme.gameObject).sharedMaterial = new Material(Shader.Find("Standard"));
        Build.Add<AnimateUVs>(lTheme.gameObject);
        PlatformsScriptableObject lPlatforms = ScriptableObject.CreateInstance<PlatformsScriptableObject>();
        lPlatforms.m_PlatformDetails = new[]
        {
            Platform("StartLine", eArcType.StartLine, ePlatformProperty.None, Prefabs.Platform()),
            Platform("Normal", eArcType.Normal, ePlatformProperty.None, Prefabs.Platform()),
            Platform("Finish", eArcType.Finish, ePlatformProperty.Finish, Prefabs.Platform()),
            Platform("Flip", eArcType.Normal, ePlatformProperty.Flip, Prefabs.FlipPlatform()),
            Platform("Checkpoint", eArcType.Normal, ePlatformProperty.Checkpoint, Prefabs.Platform()),
        };
        Build.Set(lTheme, "m_Platforms", lPlatforms);
        // The collectables the levels place by name: the Doodle Bean, the Star and the blue coin, kept once collected, and
        // the coin and the coin ring (day and night).
        CollectablesScriptableObject lCollectables = ScriptableObject.CreateInstance<CollectablesScriptableObject>();
        lCollectables.m_CollectableDetails = new[] { Collectable("DoodleBean", Prefabs.Pickup<PickupModelDoodling, PickupDoodling>("DoodleBean"), true), Collectable("Star", Prefabs.Pickup<PickupModelStar, PickupStar>("Star"), true),
            Collectable("BlueCoin", Prefabs.Pickup<PickupModelBlueCoin, PickupBlueCoin>("BlueCoin"), true), Collectable("Coin", Prefabs.Pickup<PickupModelCoin, PickupCoin>("Coin"), false), Collectable("CoinRing", Prefabs.CoinRing(), false) };
        Build.Set(lTheme, "m_Collectables", lCollectables);
        Assets(lTheme);
        // The theme's sounds by the names the code plays: the hop, the landing its platforms name, a purchase.
        ((AudioScriptableObject)Build.Get(lTheme, "m_Audio")).m_ThemeAudio = Array.ConvertAll(new[] { "Jump", "Land", "PurchaseConfirmed" }, lName => new ThemeCip { m_Name = lName, m_AudioPoolRandomClip = RandomSound(lName) });
        // A fall shakes the camera as the restart popup opens.
        DeathEffectDetails lFall = JsonUtility.FromJson<DeathEffectDetails>("{\"m_ScreenShake\":true,\"m_DeathClock\":0}");
        lFall.m_Type = ePlayerDeaths.Fall;
        ((DeathEffectsScriptableObject)Build.Get(lTheme, "m_DeathEffects")).m_DeathEffects = new[] { lFall };
        // The enemy the levels place by name.
        ObjectDetails lEnemy = JsonUtility.FromJson<ObjectDetails>("{\"m_ObjectName\":\"Enemy\"}");
        lEnemy.m_ObjectPrefab = Prefabs.Enemy();
        string lEnemyIdentifier = lEnemy.IdentifierAllPlatforms;
        ((EnemiesScriptableObject)Build.Get(lTheme, "m_Enemies")).m_EnemiesDetails = new[] { lEnemy };
        // The boosts, each named by its text key (the store item is found by the translated name).
        BoostManager lBoosts = Build.Add<BoostManager>(Build.Object("BoostManager"));
        Build.Set(lBoosts, "m_CheckpointFlag", Build.Set(Build.Child<CheckpointFlag>(lBoosts, "CheckpointFlag"), "m_BoostName", "Boost_CheckpointFlag"));
        Build.Set(lBoosts, "m_CoinMagnet", Build.Set(Build.Child<CoinMagnet>(lBoosts, "CoinMagnet"), "m_BoostName", "Boost_CoinMagnet"));
        Build.Set(lBoosts, "m_CoinMultiplier", Build.Set(Build.Child<CoinMultiplier>(lBoosts, "CoinMultiplier"), "m_BoostName", "Boost_CoinMultiplier"));
        Build.Set(lBoosts, "m_Shield", Build.Set(Build.Child<Shield>(lBoosts, "Shield"), "m_BoostName", "Boost_MonsterShield"));
        // Each boost's description is its name's "Detail" text.
        foreach (BoostBase lBoost in lBoosts.GetComponentsInChildren<BoostBase>(true))
        {
            Build.Set(lBoost, "m_BoostDescription", Build.Get(lBoost, "m_BoostName") + "Detail");
        }
        Build.Add<ZoneParticlesController>(Build.Object("ZoneParticlesController"));
        // The fade's tween tells the ScreenFade when it ends.
        lFade.onFinished.Add(new EventDelegate(Build.Add<ScreenFade>(Build.Object("ScreenFade")), "FadeCallback"));
        // Its effects, by eScreenEffects; a splat lands up to one unit to the side.
        ScreenEffects lScreenEffects = Build.Add<ScreenEffects>(Build.Object("ScreenEffects"));
        Build.Set(lScreenEffects, "m_ScreenEffectTypes", Prefabs.ScreenEffects());
        Build.Set(lScreenEffects, "m_MinSplatLimit", -1f);
        Build.Set(lScreenEffects, "m_MaxSplatLimit", 1f);
        Build.Add<FollowManager>(Build.Object("FollowManager"));
        // The pools of shots (the runner's one shot) and paint splats (no prefabs: nothing in these levels splats).
        Build.Set(Build.Add<ProjectileManager>(Build.Object("ProjectileManager")), "m_PoolPrefab", new[] { Prefabs.Shot() });
        Build.Add<PaintManager>(Build.Object("PaintManager"));
        // The intro and outro vehicles.
        Transporter lTransporter = Build.Add<Transporter>(Build.Object("Transporter"));
        Build.Add<AudioSource>(lTransporter.gameObject);
        Animator lTransporterModel = Build.Child<Animator>(lTransporter, "Model");
        Build.Set(lTransporter, "m_Model", lTransporterModel.gameObject);
        Build.Set(lTransporter, "m_TransportAnim", lTransporterModel);
        Sounds(lTransporter, "m_TransporterAudio");
        GameObject lJetPack = Build.Object("JetPack");
        Build.Add<AudioSource>(lJetPack);
        // It follows the character's nose bone.
        Build.Set(Build.Add<JetPack>(lJetPack), "m_WatchBone", "SquashStretch/Bones/Nose0");
        Sounds(lJetPack.GetComponent<JetPack>(), "m_JetpackAudio");

        // The end screen's Continue is the button the game shows only when the next level is unlocked; the level popup's
        // arrows swap the character forward and back.
        EndOfLevelScreen lEndOfLevel = lUIManager.GetComponentInChildren<EndOfLevelScreen>(true);
        Build.Set(lEndOfLevel, "m_ContinueButton", lEndOfLevel.transform.Find("Continue").gameObject);
        // The restart and lost-rewards popups' offers are their buttons, each shown only when offered.
        RestartPopup lRestart = lUIManager.GetComponentInChildren<RestartPopup>(true);
        foreach (string lOffer in new[] { "Restart", "CoinContinue", "FreeContinue" })
        {
            Build.Set(lRestart, "m_" + lOffer + "Object", lRestart.transform.Find(lOffer).gameObject);
        }
        LostRewardsPopup lLostRewards = lUIManager.GetComponentInChildren<LostRewardsPopup>(true);
        foreach (string lOffer in new[] { "CoinContinue", "FreeContinue", "PauseContinue" })
        {
            Build.Set(lLostRewards, "m_" + lOffer, lLostRewards.transform.Find(lOffer).gameObject);
        }
        LevelSelectedPopup lLevelPopup = lUIManager.GetComponentInChildren<LevelSelectedPopup>(true);
        Button(lLevelPopup, "NextCharacter", () => lLevelPopup.ButtonEvent_SwapCharacter(true));
        Button(lLevelPopup, "PreviousCharacter", () => lLevelPopup.ButtonEvent_SwapCharacter(false));
        // The hub's sector reward graph (host/SectorRewards.cs) runs as the ship HUD shows.
        Build.Add<SectorRewards>(lUIManager.GetComponentInChildren<ShipHUD>(true).gameObject);

        Build.Finish();
        // The NGUI buttons (the screens' handlers, the sale popups' buy buttons made by Finish) play the UI's click style.
        foreach (UIButton lButton in lUIRoot.GetComponentsInChildren<UIButton>(true))
        {
            Build.Add<UIFFPlaySound>(lButton.gameObject).m_SoundName = "Button Click";
        }
        foreach (ZenveVio.UI.UIPanel lPanel in lUIManager.GetComponentsInChildren<ZenveVio.UI.UIPanel>(true))
        {
            Widgets(lPanel);
        }
        // The banners' tweens end by calling their panels: the level name's close pops its screen; the boss banner's
        // open shows the tagline and its close pops the boss name screen.
        LevelStartScreen lLevelStart = lUIManager.GetComponentInChildren<LevelStartScreen>(true);
        ((EasyTween)Build.Get(lLevelStart, "m_NameBannerTween")).closeEnded.AddListener(lLevelStart.TweenCallback_EndPopup);
        BossNameScreen lBossName = lUIManager.GetComponentInChildren<BossNameScreen>(true);
        ((EasyTween)Build.Get(lBossName, "m_BossInfoBannerTween")).openEnded.AddListener(lBossName.TweenCallback_ShowTagline);
        ((EasyTween)Build.Get(lBossName, "m_BossInfoBannerTween")).closeEnded.AddListener(lBossName.TweenCallback_EndPopup);
        // The boss banner shows at normal speed (an empty curve would stop time while it shows).
        Build.Set(lBossName, "m_TimeDilation", AnimationCurve.Linear(0f, 1f, 1f, 1f));
        // The settings popup's sliders call its handlers as they move.
        SettingsPopup lSettings = lUIManager.GetComponentInChildren<SettingsPopup>(true);
        ((Slider)Build.Get(lSettings, "m_MusicSlider")).onValueChanged.AddListener(lValue => lSettings.OnMusicSliderChanged());
        ((Slider)Build.Get(lSettings, "m_SFXSlider")).onValueChanged.AddListener(lValue => lSettings.OnSFXSliderChanged());
        // The map's controls are covered only while the map says so.
        ((GameObject)Build.Get(lUIManager.GetComponentInChildren<NavigationHUD>(true), "m_DisabledControlsPanel")).SetActive(false);
        // The counts whose row the code shows and hides (the text's parent) sit in a row of their own; the level HUD's
        // rows are the collected items in its grid.
        InRow(lUIManager.GetComponentInChildren<RestartPopup>(true), null, "m_CoinsCollected", "m_BlueCoinsCollected");
        InRow(lUIManager.GetComponentInChildren<LevelSelectedPopup>(true), null, "m_DoodleBeanCountText", "m_StarsCountText");
        InRow(lUIManager.GetComponentInChildren<LevelHUD>(true), typeof(HUDCollectedItem), "m_DoodleBeanCount", "m_CoinsCollected", "m_BlueCoinsCollected",
            "m_Resource1Collected", "m_Resource2Collected", "m_Resource3Collected", "m_StarCollected");
        Build.Finish();
    }

    // Each text field's object moves into a row of its own (carrying lRowType, if given) under the panel, or under its
    // grid when it has one.
    static void InRow(Component lPanel, Type lRowType, params string[] lFields)
    {
        FieldInfo lGridField = lPanel.GetType().GetField("m_CollectedGrid", BindingFlags.Instance | BindingFlags.NonPublic);
        Component lParent = lGridField != null ? (Component)lGridField.GetValue(lPanel) : lPanel;
        foreach (string lField in lFields)
        {
            Transform lText = ((Component)Build.Get(lPanel, lField)).transform;
            GameObject lRow = Build.Object(lField.Substring(2) + "Row", lParent);
            lRow.AddComponent<RectTransform>();
            if (lRowType != null)
            {
                Build.Add(lRow, lRowType);
            }
            lText.SetParent(lRow.transform, false);
        }
    }

    // A jump: up and down again over one row (18 units), 3 units high at the top.
    static PrecalculateArc Arc()
    {
        PrecalculateArc lArc = JsonUtility.FromJson<PrecalculateArc>("{\"m_JumpHeight\":3,\"m_JumpDistance\":18}");
        AnimationCurve lCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
        Build.Set(lArc, "m_Curve", lCurve);
        Build.Set(lArc, "m_CameraCurve", lCurve);
        return lArc;
    }

    // A theme platform: its name, arc and property, and the prefab a PlatformReference of that name places.
    static PlatformDetails Platform(string lName, eArcType lArc, ePlatformProperty lProperty, GameObject lPrefab)
    {
        PlatformDetails lDetails = JsonUtility.FromJson<PlatformDetails>("{}");
        lDetails.m_ObjectName = lName;
        lDetails.m_ArcType = lArc;
        lDetails.m_PlatformProperty = lProperty;
        // A landing on it plays the theme's "Land".
        lDetails.m_SoundClip = "Land";
        lDetails.m_PlatformPrefabList = new[] { new PlatformDetails.PrefabList { PlatformPrefabs = new[] { lPrefab } } };
        // Reading it gives the details their identifier, as the theme editor does.
        string lIdentifier = lDetails.IdentifierAllPlatforms;
        return lDetails;
    }

    // A collectable: its name, the pickup a CollectableReference of that name places, and whether it is kept once collected.
    static CollectableDetails Collectable(string lName, GameObject lPrefab, bool lPersistent)
    {
        CollectableDetails lDetails = JsonUtility.FromJson<CollectableDetails>("{}");
        lDetails.m_ObjectName = lName;
        lDetails.m_ObjectPrefab = lPrefab;
        lDetails.m_Persistent = lPersistent;
        lDetails.m_Day = true;
        lDetails.m_Night = true;
        string lIdentifier = lDetails.IdentifierAllPlatforms;
        return lDetails;
    }

    // An NGUI screen on a panel of its name under the UI root.
    static T Screen<T>(GameObject lUIRoot, string lName) where T : UIScreen
    {
        T lScreen = Build.Child<T>(lUIRoot.transform, lName);
        Build.Add<UIPanel>(lScreen.gameObject);
        return lScreen;
    }

    // A sale popup under the UI root, showing a child panel of its screen's name, with its price labels.
    static void SalePopup<T>(GameObject lUIRoot, string lPanelName) where T : UIScreen
    {
        T lPopup = Build.Child<T>(lUIRoot.transform, typeof(T).Name);
        Build.Child<UIPanel>(lPopup, lPanelName);
        Build.Set(lPopup, "m_NewCost", Build.Child<PriceRewardLabel>(lPopup, "NewCost"));
        Build.Set(lPopup, "m_OldCost", Build.Child<PriceRewardLabel>(lPopup, "OldCost"));
        // Its close control: the push sale's tries to hide it, the flash sale's hides it.
        Build.Child<UIButton>(lPopup.GetComponentInChildren<UIPanel>(true), "Close").onClick.Add(new EventDelegate(lPopup, lPopup is PushSalePopup ? "TryHideMenu" : "HideMenu"));
    }

    // A setting as the scene lists it: shown on Android and in the pause menu, named and pictured by lName, its state
    // read from lProperty on lTarget (none for a plain button).
    static SettingsScreen.SettingInfo Setting(SettingsScreen lScreen, string lName, string lCallback, string lEnabled, string lDisabled, Component lTarget, string lProperty)
    {
        SettingsScreen.SettingInfo lInfo = JsonUtility.FromJson<SettingsScreen.SettingInfo>("{\"enabledFlags\":2,\"availableInPause\":true}");
        lInfo.iconName = lInfo.settingName = lName;
        lInfo.buttonNameEnabled = lEnabled;
        lInfo.buttonNameDisabled = lDisabled;
        lInfo.onClick = new EventDelegate(lScreen, lCallback);
        lInfo.currentValue = new PropertyReference { target = lTarget, name = lProperty };
        return lInfo;
    }

    // An NGUI button for each public no-argument handler the screen's own classes declare (the scene's buttons call
    // them), named after it; Update and the message interface are not buttons.
    static void ScreenButtons(UIScreen lScreen, UIPanel lPanel)
    {
        foreach (MethodInfo lMethod in lScreen.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            if (lMethod.ReturnType == typeof(void) && lMethod.GetParameters().Length == 0 && typeof(UIScreen).IsAssignableFrom(lMethod.GetBaseDefinition().DeclaringType)
                && lMethod.Name != "Update" && typeof(MessageScreens.IMessage).GetMethod(lMethod.Name) == null)
            {
                Build.Child<UIButton>(lPanel, lMethod.Name).onClick.Add(new EventDelegate(lScreen, lMethod.Name));
            }
        }
    }

    // A message type shown in one space, on the panel of its name (or lPanel).
    static MessageScreens.MessageManager.MessageTypeData Message(string lType, string lSpace, string lPanel = null)
    {
        MessageScreens.MessageManager.MessageTypeData lData = new MessageScreens.MessageManager.MessageTypeData { typeName = lType };
        lData.screenData.Add(new MessageScreens.MessageManager.ScreenData { enabled = true, presentationSpaceName = lSpace, messagePanelName = lPanel ?? lType });
        return lData;
    }

    // One side of the cloud conflict screen: its grid, and the date panel beside it that the screen fills.
    static UIGrid ConflictSide(CloudConflictScreen lScreen, string lName)
    {
        GameObject lSide = Build.Object(lName, lScreen);
        Build.Child<UILabel>(Build.Object("LocalDateTimePanel", lSide.transform).transform, "Time Label");
        return Build.Child<UIGrid>(lSide.transform, "Grid");
    }

    // A mission of the scene's list: its objective (a pickup's name for a pickup mission), one target, 50 coins paid.
    static Mission NewMission(string lName, Mission.EObjectiveType lObjective, Mission.EMissionType lType, int lTarget, string lPickup)
    {
        return new Mission
        {
            m_Name = lName, m_ObjectiveType = lObjective, m_MissionType = lType, m_ScalingTarget = new[] { lTarget }, m_Param2 = lPickup ?? string.Empty,
            m_Bonus = Mission.EMissionBonus.Coins, m_BonusCount = 50
        };
    }

    static T CameraMode<T>(CameraController lController, string lKey) where T : CameraBehaviourBase
    {
        return Build.Child<T>(lController, "Camera_" + lKey);
    }

    // A shake: a looping wave, half a unit across and up, at 4 and 5 waves a second.
    static CameraController.ShakeDetails[] ShakeDetails()
    {
        CameraController.ShakeDetails[] lDetails = new CameraController.ShakeDetails[Enum.GetValues(typeof(LevelType)).Length];
        for (int i = 0; i < lDetails.Length; i++)
        {
            lDetails[i] = JsonUtility.FromJson<CameraController.ShakeDetails>("{}");
            lDetails[i].m_Shake = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, -1f), new Keyframe(1f, 0f)) { postWrapMode = WrapMode.Loop };
            lDetails[i].m_ShakeAmplify = new Vector3(0.5f, 0.5f, 0f);
            lDetails[i].m_TimeAmplify = new Vector3(4f, 5f, 0f);
        }
        return lDetails;
    }

    #endregion

    #region Game_UI

    // The input surface: a full-screen raycast target whose pointer events the InputManager turns into touches.
    static void BuildGameUI()
    {
        GameObject lCanvas = Canvas("Game UI");
        GameObject lInput = Build.Object("InputManager", lCanvas.transform);
        lInput.AddComponent<RectTransform>();
        Build.Add<Image>(lInput);
        Build.Add<InputManager>(lInput);
        // The store's purchase provider and the UI sound styles.
        Build.Add<BrivaRo.Store.IAPManager>(Build.Object("IAPManager"));
        // The store, which prepares the provider once its store fronts are ready.
        Build.Add<FFStoreManager>(Build.Object("FFStoreManager"));
        Build.Add<UISoundManager>(Build.Object("UISoundManager"));
        // Its style for the buttons' clicks, as its editor makes one from a clip ("Button_Click" gives "Button Click").
        UISoundManager.Instance.CreateStyle(Resources.Load<AudioClip>("Audio/Button_Click"));
        Build.Finish();
    }

    #endregion

    #region Game_Ship

    // The ship hub: its camera (with ShipTouchControls), the room manager and the rooms the code names (Cockpit holds
    // the NavigationMachine that opens the planet map, Navigation the StarMachine), tappable on the "Ship" layer.
    static void BuildShip()
    {
        ShipHubController lHub = Build.Add<ShipHubController>(Build.Object("ShipHubController"));
        GameObject lCameraObject = Build.Object("ShipCamera");
        Build.Set(Build.Add<ShipTouchControls>(lCameraObject), "m_TransitionCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Build.Set(lHub, "m_ShipCamera", lCameraObject.GetComponent<Camera>());
        Build.Set(lHub, "m_InitialZoom", -60f);

        ShipRoomManager lRooms = Build.Add<ShipRoomManager>(Build.Object("ShipRoomManager"));
        Build.Set(lRooms, "m_ZoomSpeedMultiplier", 60f);

        CockpitRoom lCockpit = Room<CockpitRoom>(lRooms, "Cockpit", "Room_Cockpit", 0f);
        NavigationMachine lMachine = RoomObject<NavigationMachine>(lCockpit, "NavigationMachine");
        Build.Set(lMachine, "m_ParentRoom", lCockpit);
        Build.Set(lCockpit, "m_NavigationMachine", lMachine);
        // The narrative screens the machine shows in turn, by text key.
        Type lNarrative = typeof(NavigationMachine).GetNestedType("NarrativeEnumToString", BindingFlags.NonPublic);
        Array lScreens = Array.CreateInstance(lNarrative, 2);
        for (int i = 0; i < lScreens.Length; i++)
        {
            lScreens.SetValue(Build.Set(Activator.CreateInstance(lNarrative), "m_LocalisationEnumString", "NarrativeScreen" + (i + 1)), i);
        }
        Build.Set(lMachine, "m_NarrativeEnums", lScreens);

        NavigationRoom lNavigation = Room<NavigationRoom>(lRooms, "Navigation", "Room_Navigation", 25f);
        StarMachine lStars = RoomObject<StarMachine>(lNavigation, "StarMachine");
        Build.Set(lStars, "m_StarCounterSequencePrefab", Prefabs.Template("StarCounterSequence", lCount => Build.Child<Animation>(lCount.transform, "StarCount")));
        Build.Set(lStars, "m_StaticStars", new[] { Build.Object("Star0", lStars), Build.Object("Star1", lStars), Build.Object("Star2", lStars) });
        // Its sector reveal ends by going to the map (which shows the sectors it unlocked); the Cockpit's scan (upgrades
        // past the first) ends by giving the ship back.
        Build.Set(TimelineEnd.Add<GoToPlanetNavigation>(Director(lStars, "m_SectorUnlockFlow"), 2f), "m_StarMachine", lStars);
        Build.Set(TimelineEnd.Add<CockpitScannerEnded>(Director(lCockpit, "m_ScanningSequence"), 2f), "m_Cockpit", lCockpit);

        // The nursery's beans show once the player has one; the replicator offers an item from the "Boosts" bucket in its pod.
        NurseryRoom lNursery = Room<NurseryRoom>(lRooms, "Nursery", "Room_Nursery", 50f);
        ShipDoodleBeanActivator lBeans = RoomObject<ShipDoodleBeanActivator>(lNursery, "Beans");
        Build.Set(lBeans, "m_DoodleBeansToShow", 1);
        // Hidden, as the activator's Awake leaves the beans it finds.
        Build.Object("Bean", lBeans).SetActive(false);
        ReplicatorRoom lReplicator = Room<ReplicatorRoom>(lRooms, "Replicator", "Room_Replicators", -20f);
        Pod.Add(Build.Set(RoomObject<ReplicatorMachine>(lReplicator, "ReplicatorMachine"), "m_ItemBucketToUse", "Boosts"));

        Build.Set(lRooms, "m_ShipRooms", new ShipRoomBase[] { lCockpit, lNavigation, lNursery, lReplicator });
        Build.Finish();
        // The rooms have no unlock or upgrade timelines: the code's own path without them shows the result popup.
        foreach (ShipRoomBase lRoom in new ShipRoomBase[] { lCockpit, lNavigation, lNursery, lReplicator })
        {
            Build.Set(lRoom, "m_RoomUnlockFlow", null);
            Build.Set(lRoom, "m_RoomUpgradeFlow", null);
        }
    }

    // A timeline director on a child of the component, set as its field.
    static UnityEngine.Playables.PlayableDirector Director(Component lOwner, string lField)
    {
        UnityEngine.Playables.PlayableDirector lDirector = Build.Child<UnityEngine.Playables.PlayableDirector>(lOwner, lField.Substring(2));
        Build.Set(lOwner, lField, lDirector);
        return lDirector;
    }

    // A room with the ID whose RoomIDTable path ends in lID, its collider and its upgrade machine, on the "Ship" layer.
    static T Room<T>(ShipRoomManager lRooms, string lID, string lName, float lX) where T : ShipRoomBase
    {
        GameObject lObject = Build.Object(lID, lRooms);
        lObject.layer = LayerMask.NameToLayer("Ship");
        lObject.transform.position = new Vector3(lX, 0f, 0f);
        T lRoom = Build.Add<T>(lObject);
        BoxCollider lCollider = lObject.GetComponent<BoxCollider>();
        lCollider.size = new Vector3(20f, 10f, 10f);
        Build.Set(lRoom, "m_ID", RoomID(lID));
        Build.Set(lRoom, "m_RoomName", lName);
        Build.Set(lRoom, "m_RoomCollider", lCollider);
        Build.Set(lRoom, "m_FocusOnRoomZoom", (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)20f);
        Build.Set(lRoom, "m_UpgradeMachine", RoomObject<UpgradeMachine>(lRoom, "UpgradeMachine"));
        return lRoom;
    }

    static T RoomObject<T>(ShipRoomBase lRoom, string lID) where T : InRoomObject
    {
        GameObject lObject = Build.Object(lID, lRoom);
        lObject.layer = LayerMask.NameToLayer("Ship");
        lObject.transform.localPosition = new Vector3(lRoom.transform.childCount * 4f - 8f, 0f, 0f);
        Build.Add<BoxCollider>(lObject).size = new Vector3(2f, 2f, 2f);
        T lInRoom = Build.Add<T>(lObject);
        Build.Set(lInRoom, "m_ObjectID", lID);
        // A room's machines stay at every level (rooms hide objects of earlier levels that are not kept; the upgrade
        // machine is hidden only once the room is at its top level).
        Build.Set(lInRoom, "m_KeepInFutureUpgrades", true);
        return lInRoom;
    }

    // The RoomID asset the room ID table names at a path ending in lID (the one ShipRoomData finds).
    static RoomID RoomID(string lID)
    {
        RoomIDTable lTable = Resources.Load<RoomIDTable>("RoomIDTable");
        object lDictionary = Build.Get(lTable, "m_RoomIDTable");
        System.Collections.IList lKeys = (System.Collections.IList)Build.Get(lDictionary, "keys");
        System.Collections.IList lValues = (System.Collections.IList)Build.Get(lDictionary, "values");
        for (int i = 0; i < lKeys.Count; i++)
        {
            if (System.IO.Path.GetFileNameWithoutExtension(((RoomIDTable.Element)lValues[i]).Path) == lID)
            {
                return RoomIDTable.RoomID((string)lKeys[i]);
            }
        }
        return null;
    }

    #endregion

    #region Game_PlanetNavigation

    // The planet map: its controller (with its own AudioSource), the map camera (with an AudioSource), the counter and
    // decoration prefabs; the planets come from the level data.
    static void BuildPlanetNavigation()
    {
        Prefabs.Planets();
        // Away from the ship, which shares the world; the map's taps ray-cast on its "WorldMap" layer only.
        GameObject lObject = Build.Object("PlanetMenuController");
        lObject.transform.position = new Vector3(0f, 1000f, 0f);
        Build.Add<AudioSource>(lObject);
        PlanetMenuController lMenu = Build.Add<PlanetMenuController>(lObject);
        Sounds(lMenu, "m_SwipeAudio", "m_CounterAudio");
        GameObject lCameraObject = Build.Object("PlanetMenuCamera");
        Build.Add<AudioSource>(lCameraObject);
        Build.Set(lMenu, "m_PlanetMenuCamera", Build.Add<Camera>(lCameraObject));
        Build.Set(lMenu, "m_DecorationPrefabs", new[] { Prefabs.Template("Decoration", lDecoration => { }) });
        Build.Set(lMenu, "m_CounterPrefab", Prefabs.Counter());
        Build.Set(lMenu, "m_CounterNumbers", Prefabs.Numbers());
        Assets(lMenu);
        Build.Finish();
    }

    #endregion

    #region Level scenes

    /// <summary>The rows of a general level: a run of about ten seconds from the start line to the finish.</summary>
    public const int kRows = 10;

    // How high over a row's platform a pickup sits: where the runner lands.
    const float kPickupHeight = 1f;

    // How high a pickup in the middle of a hop sits: where the runner passes.
    const float kHopHeight = 3f;

    // A level: the root "Level Data" with the level's root component, and the roots the track manager looks for. A
    // general level is the level editor's manual rows 18 units apart, each with one platform reference: the start
    // line, normal platforms, a checkpoint (row 3), a flip platform (the middle row), the finish; over its normal rows,
    // in the jump's path, the Doodle Beans and Stars its meta counts, one a row, each a CollectableReference named
    // "<type>-<index>" (the index is its bit in the level's save). A boss level is its root on an arena floor (platform
    // layer) that the runner circles, and the boss fight; a rocket level is its root and an end trigger.
    static void BuildLevel(LevelMeta lMeta)
    {
        GameObject lLevelData = Build.Object("Level Data");
        GameObject lCollectables = Build.Object("Collectables");
        GameObject lEnemies = Build.Object("Enemies");
        switch (lMeta.LevelType)
        {
            case LevelType.Boss:
                Build.Add<BossRoot>(lLevelData);
                BoxCollider lArena = Build.Child<BoxCollider>(lLevelData.transform, "Arena");
                lArena.gameObject.layer = (int)LayersEnum.Platforms;
                lArena.size = new Vector3(40f, 0.5f, 40f);
                // The fight: the sea (its waves' shader values), the fluid, and the boss at the centre, which splashes the
                // fluid as it emerges and bounces five 3 s clips between points round the arena; then the finish platform
                // shows under the runner, a little over the floor (so its landing finds it first), and ends the fight.
                Build.Set(Build.Child<BossWaveController>(lLevelData.transform, "Sea"), "m_Renderer", Build.Child<MeshRenderer>(lLevelData.transform, "SeaMesh"));
                BossWave2 lFluid = Build.Child<BossWave2>(lLevelData.transform, "Fluid");
                Build.Set(Build.Set(lFluid, "m_MeshFilter", Build.Add<MeshFilter>(lFluid.gameObject)), "m_Size", 16);
                GameObject lBoss = Build.Object("Boss", lLevelData.transform);
                Build.Set(Build.Add<BossWave2Object>(lBoss), "m_BossWave", lFluid);
                Animation lBounce = Build.Add<Animation>(lBoss);
                lBounce.clip = new AnimationClip { name = "Bounce", length = 3f };
                Transform[] lPoints = new Transform[6];
                for (int i = 0; i < lPoints.Length; i++)
                {
                    lPoints[i] = Build.Object("BouncePoint" + i, lLevelData.transform).transform;
                    lPoints[i].localPosition = Quaternion.Euler(0f, i * 60f, 0f) * new Vector3(0f, 0f, 10f);
                }
                GameObject lEnd = Build.Object("End", lLevelData.transform);
                lEnd.SetActive(false);
                PlatformReference lFinish = Build.Child<PlatformReference>(lEnd.transform, "Finish");
                lFinish.transform.localPosition = new Vector3(0f, 0.5f, -lLevelData.GetComponent<BossRoot>().LevelRadius);
                Build.Set(lFinish, "m_ReferencedTypeName", "Finish");
                Build.Set(Build.Set(Build.Set(Build.Add<BossBounceController>(lBoss), "m_Animation", lBounce), "m_BouncePoints", lPoints), "m_NextScene", lEnd);
                break;
            case LevelType.Rocket:
                // The runner flies straight on, steering within 5 units of the middle, to the end trigger ten rows on.
                Build.Set(Build.Add<RocketRoot>(lLevelData), "m_WorldWidth", 5f);
                Trigger(lLevelData, "EndLevel", "Trigger_EndLevel", 12f, kRows * 18f);
                break;
            default:
                Build.Add<LevelRoot>(lLevelData);
                for (int i = 0; i < kRows; i++)
                {
                    string lPlatform = i == 0 ? "StartLine" : i == kRows - 1 ? "Finish" : i == kRows / 2 ? "Flip" : i == 3 ? "Checkpoint" : "Normal";
                    ManualRow lRow = Build.Child<ManualRow>(lLevelData.transform, string.Format("Rows {0:d2}", i));
                    lRow.transform.localPosition = new Vector3(0f, 0f, i * 18f);
                    Build.Set(Build.Child<PlatformReference>(lRow, lPlatform), "m_ReferencedTypeName", lPlatform);
                }
                for (int i = 0; i < lMeta.DoodleBeanInLevel + lMeta.StarsInLevel; i++)
                {
                    string lName = i < lMeta.DoodleBeanInLevel ? "DoodleBean-" + i : "Star-" + (i - lMeta.DoodleBeanInLevel);
                    Pickup(lCollectables.transform, lName, new Vector3(0f, kPickupHeight, (1 + i % (kRows - 2)) * 18f));
                }
                // An enemy hovers over the runner's path (above its hops), half a row past the middle row.
                EnemyReference lEnemy = Build.Child<EnemyReference>(lEnemies.transform, "Enemy");
                lEnemy.transform.localPosition = new Vector3(0f, 6f, (kRows / 2 + 0.5f) * 18f);
                Build.Set(lEnemy, "m_ReferencedTypeName", "Enemy");
                // In the hops after rows 1 and 3, a coin and a coin ring; a chase: a blue coin on row 6 that hops on over rows
                // 7 and 8 when the runner comes near. The level's ambient sound.
                Pickup(lCollectables.transform, "Coin", new Vector3(0f, kHopHeight, 1.5f * 18f));
                Pickup(lCollectables.transform, "CoinRing", new Vector3(0f, kHopHeight, 3.5f * 18f));
                ChaseHandler lChase = Build.Child<ChaseHandler>(lCollectables.transform, "Chase");
                lChase.transform.localPosition = new Vector3(0f, 0f, 6 * 18f);
                Build.Set(lChase, "m_PathPoints", new[] { ChasePoint(7, eChaseActionType.Bounce), ChasePoint(8, eChaseActionType.Finish) });
                Pickup(lChase, "BlueCoin-0", new Vector3(0f, kPickupHeight, 0f));
                AudioClipScriptableObject lAmbient = ScriptableObject.CreateInstance<AudioClipScriptableObject>();
                Build.Set(Build.Add<InitialAmbientPlayer>(Build.Object("InitialAmbientPlayer")), "m_AmbientSound", Build.Set(lAmbient, "m_AudioClip", Resources.Load<AudioClip>("Audio/Ambient")));
                // The game's first level ends the tutorial over its third row.
                if (lMeta.Name == ZenveVio.Singleton<LevelManager>.Instance[0][0][0][0].Meta.Name)
                {
                    Trigger(lLevelData, "Tutorial_End", "Trigger_Tutorial", 4f, 2.5f * 18f);
                }
                break;
        }
        Build.Object("Decorations");
        Build.Finish();
    }

    // A CollectableReference named "<type>[-<index>]" at lPosition under lParent.
    static void Pickup(Component lParent, string lName, Vector3 lPosition)
    {
        CollectableReference lPickup = Build.Child<CollectableReference>(lParent, lName);
        lPickup.transform.localPosition = lPosition;
        Build.Set(lPickup, "m_ReferencedTypeName", lName.Split('-')[0]);
    }

    // A trigger across the track (Triggers layer, 6 units high) at lZ along it, tagged as the code looks for it.
    static void Trigger(GameObject lLevelData, string lName, string lTag, float lWidth, float lZ)
    {
        BoxCollider lTrigger = Build.Child<BoxCollider>(lLevelData.transform, lName);
        lTrigger.gameObject.layer = (int)LayersEnum.Triggers;
        lTrigger.tag = lTag;
        lTrigger.isTrigger = true;
        lTrigger.size = new Vector3(lWidth, 6f, 1f);
        lTrigger.transform.localPosition = new Vector3(0f, 0f, lZ);
    }

    // A chase's hop to the row's platform.
    static ChaseData ChasePoint(int lRow, eChaseActionType lAction)
    {
        return Build.Set(new ChaseData { m_ActionType = lAction }, "m_HierarchyPath", string.Format("/Level Data/Rows {0:d2}", lRow));
    }

    #endregion

    #region Helpers

    // Each named AudioPoolClip or AudioPoolRandomClip field gets the blank placeholder clip named after it (no audio ships).
    public static void Sounds(object lOwner, params string[] lFields)
    {
        foreach (string lField in lFields)
        {
            AudioPoolClip lClip = Build.Get(lOwner, lField) as AudioPoolClip;
            if (lClip != null)
            {
                lClip.m_Clip = Resources.Load<AudioClip>("Audio/" + lField.Substring(2));
            }
            else
            {
                Build.Set(lOwner, lField, RandomSound(lField.Substring(2)));
            }
        }
    }

    // A sound of one blank placeholder clip.
    static AudioPoolRandomClip RandomSound(string lName)
    {
        return new AudioPoolRandomClip { m_Clips = new[] { new AudioPoolClip { m_Clip = Resources.Load<AudioClip>("Audio/" + lName) } } };
    }

    static GameObject Canvas(string lName)
    {
        GameObject lCanvas = Build.Object(lName);
        lCanvas.AddComponent<RectTransform>();
        Build.Add<Canvas>(lCanvas);
        return lCanvas;
    }

    // A uGUI button for each of the panel's ButtonEvent_ methods (the scene's buttons call them), named after it.
    static void Buttons(Component lPanel)
    {
        foreach (MethodInfo lMethod in lPanel.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            if (lMethod.Name.StartsWith("ButtonEvent_") && lMethod.GetParameters().Length == 0)
            {
                MethodInfo lCall = lMethod;
                Button(lPanel, lMethod.Name.Substring("ButtonEvent_".Length), () => lCall.Invoke(lPanel, null));
            }
        }
    }

    // A uGUI button under the panel that calls lCall.
    static void Button(Component lPanel, string lName, UnityEngine.Events.UnityAction lCall)
    {
        GameObject lButtonObject = Build.Object(lName, lPanel);
        lButtonObject.AddComponent<RectTransform>();
        Build.Add<Button>(lButtonObject).onClick.AddListener(lCall);
    }

    // A panel's button images (Image fields named ...Button) are buttons in the scene, its image objects (GameObject
    // fields named ...Image...) images, and its widgets with their own script (a CostBar) are there too.
    static void Widgets(Component lPanel)
    {
        for (Type lType = lPanel.GetType(); lType != typeof(MonoBehaviour); lType = lType.BaseType)
        {
            foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                Image lImage = lField.GetValue(lPanel) as Image;
                GameObject lObject = lField.GetValue(lPanel) as GameObject;
                if (lImage != null && lField.Name.EndsWith("Button"))
                {
                    Build.Add<Button>(lImage.gameObject);
                }
                else if (lObject != null && lField.Name.Contains("Image"))
                {
                    Build.Add<Image>(lObject);
                }
                else if (typeof(MonoBehaviour).IsAssignableFrom(lField.FieldType) && !lField.FieldType.IsAbstract && lField.GetValue(lPanel) as Object == null
                    && lField.FieldType.Assembly == typeof(UI).Assembly && (lField.IsPublic || lField.IsDefined(typeof(SerializeField), false)))
                {
                    lField.SetValue(lPanel, Build.Add(Build.Object(lField.Name.Substring(2), lPanel), lField.FieldType));
                }
            }
        }
    }

    // A fresh, empty data asset for each ScriptableObject reference nobody set.
    static void Assets(Component lComponent)
    {
        for (Type lType = lComponent.GetType(); lType != typeof(MonoBehaviour); lType = lType.BaseType)
        {
            foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (typeof(ScriptableObject).IsAssignableFrom(lField.FieldType) && !lField.FieldType.IsAbstract && lField.GetValue(lComponent) as Object == null)
                {
                    ScriptableObject lAsset = ScriptableObject.CreateInstance(lField.FieldType);
                    JsonUtility.FromJsonOverwrite("{}", lAsset);
                    lAsset.name = lField.FieldType.Name;
                    lField.SetValue(lComponent, lAsset);
                }
            }
        }
    }

    #endregion
}
