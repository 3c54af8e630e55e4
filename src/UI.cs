/*
 * Game UI singleton (through UIBase<UI>) that runs the front-end, run-start, pause and
 * leave-or-restart flows by calling other scene singletons in order. StartFrontend turns off the
 * main camera and adds the planet-navigation and ship scenes, and MainMenuDisplay then hands over
 * to the ship HUD. PlayGame resets UI state and waits for a generated track, after which
 * StartIntro unloads those scenes and turns the camera back on. Leaving or restarting fades to
 * black, tears the run down and gives GameController.BeginExitGame a continuation that either
 * returns to the front end or starts a new run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using ZenveVio;
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.PickupManager;
using AdvancedInspector;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// UI.cs
/// </summary>
[AdvancedInspector.AdvancedInspectorAttribute(true, true)]
public class UI : UIBase<UI>
{
    #region -DEBUG-
    private GameController.backButtonDelegate m_prevBackButtonCallback = null;

    /// <summary>
    /// Overwritten every frame in Update from PlayerController's distance, truncated to int, and
    /// zeroed by ResetValues.
    /// </summary>
    [NonSerialized, HideInInspector]
    public int m_Distance = 0;
    /// <summary>
    /// Filled by UpdateValues from the user setting Boost_BoostStart; the next field is filled from
    /// Boost_BoostScore.
    /// </summary>
    [NonSerialized, HideInInspector]
    public int m_BoostStarts = 0;
    [NonSerialized, HideInInspector]
    public int m_BoostsScore = 0;

    public GameObject m_AvertControls;
    /// <summary>
    /// NewCameraPosition forwards every move to this behaviour, so it must be assigned before that
    /// method is called.
    /// </summary>
    public CameraBehaviourFollowCutscene m_CutsceneCameraBehaviour;
   
    [Header("-HUD-")]
        public UIFont m_dynamicFontCache;


    [Header("-Debug-")]
    public Transform m_DebugControlStart;
    public Transform m_DebugControlDo;
    public Transform m_DebugControlEnd;
    public GameObject m_DebugControlPanel;
    
    [Header("-RateThisApp-")]
    public string m_RatingAppleAppStoreURL = string.Empty;
    public string m_RatingGooglePlayURL = string.Empty;
    public string m_RatingAmazonAppStoreURL = string.Empty;
    public string m_RatingWindowsPhoneAppStoreURL = string.Empty;
    public string m_RatingWindowsAppStoreURL = string.Empty;

    [Header("-Tutorial-")]
    public PurchaseTutorial PurchaseTutorial;
    #endregion -DEBUG-


        
    #region -= Extra Items =-
    /// <summary>
    /// Per-run counters held as anti-cheat ObscuredInt values; ResetValues sets both back to 0 on
    /// every game reset.
    /// </summary>
    ObscuredInt m_MagnetCoins = 0;
    public ObscuredInt MagnetCoins
    {
        get { return m_MagnetCoins; }
        set { m_MagnetCoins = value; }
    }

    ObscuredInt m_PickupCounter = 0;
    public ObscuredInt PickupCounter
    {
        get { return m_PickupCounter; }
        set { m_PickupCounter = value; }
    }
    #endregion -= Extra Items =-

        #region -= Camera State =-
    /// <summary>
    /// The camera position at the beginning of the game.
    /// </summary>
    [SerializeField] Vector3 m_IntroCameraPosition;
    public Vector3 IntroCameraPosition { get { return m_IntroCameraPosition; } }
    #endregion -= Camera State =-

    #region -= Effect Sfx =-
    [ExpandableAttribute]
    public AudioPoolRandomClip m_RadialMenuAudio_MoveHeavy;
    [ExpandableAttribute]
    public AudioPoolRandomClip m_RadialMenuAudio_MoveLight;
    #endregion

    #region -= Intro Tweaks =-
    /// <summary>
    /// Amount of time from the start of the game UI till the camera
    /// starts to tween back to the player.
    /// </summary>
    [Header("-Intro-")]
    [SerializeField]
    float m_IntroStartTime = 3.125f;
    /// <summary>
    /// The time that the camera tween should take to complete.
    /// </summary>
    [SerializeField] float m_IntroCameraTweenTime = 3f;
    [SerializeField]
    float m_IntroReStartTime = 3f;
    #endregion -= Intro Tweaks =-

//================================================================

    bool m_InterstitialPending = false;
    bool m_FirstRun = true;
    bool m_FirstBoot;

    #region -= Message Events =-
    // Generic callback for message boxes.
    public delegate void WaitBackButtonPressedDelegate();
    /// <summary>
    /// The custom accessors log each subscribe and unsubscribe and combine the handlers into the
    /// private delegate below, which WaitCancelButtonCallback invokes.
    /// </summary>
    public event WaitBackButtonPressedDelegate OnWaitBackButtonPressed
    {
        add
        {
            m_OnWaitBackButtonPressed += value;
            MoonBug.Log("Adding callback to OnWaitBackButtonPressed");
        }
        remove
        {
            m_OnWaitBackButtonPressed -= value;
            MoonBug.Log("Removing callback from OnWaitBackButtonPressed");
        }
    }

    WaitBackButtonPressedDelegate m_OnWaitBackButtonPressed;

    public void WaitCancelButtonCallback()
    {
        MoonBug.Log("Running UI.WaitCancelButtonCallback");
        // Invoked with no null check, so at least one handler must be subscribed before the cancel
        // button can reach this; back-button handling is re-enabled only after the handlers
        // return.
        m_OnWaitBackButtonPressed();

        SingletonMonoBehaviour<GameController>.Instance.BackButtonEnabled = true;
    }

    /// <summary>
    /// Transform.Find with a plain name searches only direct children, so the panel needs a child
    /// named BackButton. While that button shows, GameController's back-button handling is switched
    /// off; hiding it switches it on again.
    /// </summary>
    public void ShowWaitCancelButton(UIPanel lCurrentWaitPanel, bool lShow)
    {
        Transform WaitButton = lCurrentWaitPanel.transform.Find("BackButton");
        WaitButton.gameObject.SetActive(lShow);

        if (lShow)
        {
            SingletonMonoBehaviour<GameController>.Instance.BackButtonEnabled = false;
        }
        else
        {
            SingletonMonoBehaviour<GameController>.Instance.BackButtonEnabled = true;
        }

    }

    public void DisplayWaitPanelWithCancelButton(bool lShow)
    {
        // DisplayPanel returns the Wait panel, which goes straight into ShowWaitCancelButton, so
        // the panel and its cancel button are shown or hidden together.
        SingletonMonoBehaviour<UI>.Instance.ShowWaitCancelButton(
            SingletonMonoBehaviour<UI>.Instance.DisplayPanel("Wait", lShow), lShow);
    }
    #endregion -= Message Events =-



    public override void Awake() {
        base.Awake();
    }

    private void Start(){
        this.PrepareDynamicFont();
    }

    #region -= MONO-BEHAVIOUR =-
    void Update()
    {
        // The cast truncates, so a distance of 12.9 is stored as 12.
        m_Distance = (int)SingletonMonoBehaviour<PlayerController>.Instance.Distance;
    }
    #endregion -= MONO-BEHAVIOUR =-

    #region -= Public STATIC Methods =-

    #endregion -= Public STATIC Methods =-

    #region -= Public Methods =-

    public void StartFrontend()
    {
        // StartIntro reverses these steps later: it unloads both scenes and turns the main camera
        // back on. Unity finishes these loads on a later frame, not inside this call.
        SingletonMonoBehaviour<CameraController>.Instance.MainCamera.enabled = false;
        SceneManager.LoadScene("Game_PlanetNavigation", LoadSceneMode.Additive);
        SceneManager.LoadScene("Game_Ship", LoadSceneMode.Additive);
        SingletonMonoBehaviour<PlayerController>.Instance.AnimationPrefix = PlayerController.eAnimationPrefix.FrontEnd;
    }

    public void FrontendCharacterUpdate()
    {
    }

    #endregion -= Public Methods =-

    #region -= Application Setup =-

    public void BeginGame()
    {
        // Only the achievements sign-in check runs here.
        AchievmentInit();
    }

    /// <summary>
    /// Run as a coroutine. It starts the front end, waits for two end-of-frame points, sends the
    /// load-complete metric once, and then shows the main menu.
    /// </summary>
    public IEnumerator LoadingEndCallback()
    {
        this.StartFrontend();
 	    yield return new WaitForEndOfFrame();
 	    yield return new WaitForEndOfFrame();

        bool lMetricLogged = false;
        // The flag guards the metric. After the event is sent, the flag is stored through
        // SetSettingCloud, and reading it back as true skips the send.
        SingletonMonoBehaviour<User>.Instance.GetSetting("EarlyAccess01_LoadComplete", out lMetricLogged);
        if (!lMetricLogged)
        {
            string lEvent = "Early Access_01";
            Dictionary<string, string> lParameters = new Dictionary<string,string>(){
                { "Step_", "4: Load Complete" },
            };
            ValvadorMetrics.LogEventWithParameters(lEvent, lParameters);

            SingletonMonoBehaviour<User>.Instance.SetSettingCloud("EarlyAccess01_LoadComplete", true);
        }

   	    MainMenuDisplay();
    }

    public void CloudSyncingEndCallback()
    {
   	    // The front end is started only when ShipHubController.Instance is not set, so the ship
   	    // scene is not added a second time. The menu is shown in both cases.
   	    if (!ShipHubController.Instance) this.StartFrontend();
   	    MainMenuDisplay();
    }

    /// <summary>
    /// Runs DoReset on the first ResetAnimations found under each panel in m_PanelList.
    /// GetComponentInChildren without an argument skips inactive children, and panels with none are
    /// passed over.
    /// </summary>
    private void ResetPanelAnimations()
    {
        // Reset all panels animations
        foreach (KeyValuePair<string, UIPanel> each_panel in m_PanelList)
        {
            ResetAnimations each_reset_anim = each_panel.Value.GetComponentInChildren<ResetAnimations>();
            if (each_reset_anim != null)
                each_reset_anim.DoReset();
        }
    }
    #endregion -= Application Setup =-

    #region -= Main Menu =-

    /// <summary>
    /// Returns false only when the server gives a required version and the app version is strictly
    /// lower. An empty requirement or equal versions return true: with 1.4.0 required, 1.3.9 gives
    /// false and 1.4.0 falls through both tests to true.
    /// </summary>
    public bool CheckVersion()
    {
        // Make sure that the player is running the lastest version of the code .
        // assuming that they have got internet connection .
        if (!string.IsNullOrEmpty(SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.RequiredClientVersion))
        {
            VersionNumber lMinVersionNumber = new VersionNumber(SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.RequiredClientVersion);
            VersionNumber lCurrentVersionNumber = new VersionNumber(BuildConfig.GetData("AppVersion"));

            Debug.Log(string.Format("Check Minimum Version: Comparing version numbers (cached = {0}) (current = {1})", lMinVersionNumber,lCurrentVersionNumber));
            if (lCurrentVersionNumber > lMinVersionNumber)
            {
                return true;
            }
            else if (lCurrentVersionNumber < lMinVersionNumber)
            {
                return false;
            }
        }

        return true;
    }

    public void ExitApplicationCallback()
    {
            // The prompt uses localised texts. Yes sends the app to the background; the other
            // callback registers this method again as the back-button handler, so the next back
            // press asks again.
            UISingletonScreen<Message>.Instance.DisplayYesNoMessage(
                ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation("Quit"),
                ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation("ExitMessage"),
                ExitApplicationYesCallback,
                ()=>SingletonMonoBehaviour<GameController>.Instance.BackButtonFN = ExitApplicationCallback
            );
    }

    void ExitApplicationYesCallback() 
    {
        // Android's moveTaskToBack(true) moves the activity's task to the background instead of
        // finishing it.
        AndroidUtil.Activity.Call<bool>("moveTaskToBack", true);
    }
        

    /// <summary>
    /// Sets music and ambient to None, clears the UIManager screen stack, then hands control to
    /// GameController.StartShipHUD.
    /// </summary>
    void MainMenuDisplay()
    {
        #region -= Start intro music again =-
        SingletonMonoBehaviour<MusicBehaviour>.Instance.playing = MusicBehaviour.Music.None;
        SingletonMonoBehaviour<MusicBehaviour>.Instance.PlayingAmbient = MusicBehaviour.eAmbient.None;
        #endregion -= Start intro music again =-

        ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.ClearStack();
        SingletonMonoBehaviour<GameController>.Instance.StartShipHUD();
    }

    #endregion -= Main Menu =-

    #region -= Pause Menu =-
    /// <summary>
    /// Setting timeScale to 0 stops scaled-time work such as Update movement driven by deltaTime,
    /// Invoke and WaitForSeconds, while UnscaledTimeParticles keeps running. Unpause below does not
    /// restore timeScale.
    /// </summary>
    public void Pause()
    {
        #region -= Stop swoosh sfx and mute music when initiate pause =-
        SingletonMonoBehaviour<MusicBehaviour>.Instance.PauseMusic(true);
        #endregion -= Stop swoosh sfx and mute music when initiate pause =-

        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Turns music on or off again to match the audio setting, resumes it, clears the swipe
    /// interpreter's state and shows the Resume panel; Time.timeScale is left as it is.
    /// </summary>
    public void Unpause(bool lShowResume)
    {
        #region -= Reset music volume when disable pause =-
        SingletonMonoBehaviour<MusicBehaviour>.Instance.OnOff = SingletonMonoBehaviour<AudioController>.Instance.musicEnabled;
        SingletonMonoBehaviour<MusicBehaviour>.Instance.PauseMusic(false);
        SingletonMonoBehaviour<SwipeInterpreter>.Instance.Reset(); 
        #endregion -= Reset music volume when disable pause =-

        DisplayPanel("Resume", true);
    }
    #endregion -= Pause Menu =-

    #region -= Achievments =-
    /// <summary>
    /// lConnectIssue ends up true when the GameCenter setting reads true, or when GetSetting
    /// returns false on Android API level 21 or higher. Only then is sign-in tried, and a false
    /// return from SignIn stores GameCenter as false.
    /// </summary>
    void AchievmentInit()
    {
        // Init GameCenter connection and check if supported.
        bool lConnectIssue = false;
        if (!SingletonMonoBehaviour<User>.Instance.GetSetting("GameCenter",out lConnectIssue))
        {
            if (SingletonMonoBehaviour<PerformanceDetector>.Instance.androidApiVersion() >= 21)
            {
                lConnectIssue = true;
            }
        }

        if (lConnectIssue && FFAchievementManager.Instance.SignIn(AchievmentInitCallback) == false)
        {
            SingletonMonoBehaviour<User>.Instance.SetSetting("GameCenter", false);
        }
    }

    void AchievmentInitCallback(bool lResult)
    {}
    #endregion -= Achievments =-

    #region -= Rate Me =-
    public void EarnCallback()
    {
    }

    /// <summary>
    /// Music is paused while the menu-offers advert plays. WatchVideoCallback resumes it on any
    /// result and refreshes the main menu's top-right currency bar only on SUCCESS.
    /// </summary>
    public void WatchCallback()
    {
        MusicBehaviour.Instance.PauseMusic(true);
        MiderelAdverts.Instance.DisplayAdvert(MiderelAdverts.AdSector.MENU_OFFERS, WatchVideoCallback);
    }

    void WatchVideoCallback(BrivaRo.Adverts.AdvertDisplayResult lResult)
    {
        SingletonMonoBehaviour<MusicBehaviour>.Instance.PauseMusic(false);
        if (lResult == BrivaRo.Adverts.AdvertDisplayResult.SUCCESS)
        {
            RefreshCurrency("MainMenu", "TopRightBar");
        }
    }
    #endregion -= Rate Me =-

    #region -= Game State =-
    /// <summary>
    /// Order matters: children get UIResetGame first, then ResetValues broadcasts UIResetValues and
    /// zeroes the counters, then UpdateValues reloads the boost counts. DontRequireReceiver avoids
    /// an error when no component handles the message.
    /// </summary>
    public void ResetGame()
    {
        BroadcastMessage("UIResetGame", SendMessageOptions.DontRequireReceiver);
        ResetValues();
        UpdateValues();
    }

    public void ResetValues()
    {
        BroadcastMessage("UIResetValues", SendMessageOptions.DontRequireReceiver);
        m_Distance = 0;
        m_MagnetCoins = 0;
        m_PickupCounter = 0;
        SingletonMonoBehaviour<GameController>.Instance.ResetItemsCollected();
    }

    public void UpdateValues()
    {
        // The out arguments overwrite both fields on every call.
        SingletonMonoBehaviour<User>.Instance.GetSetting("Boost_BoostStart", out m_BoostStarts);
        SingletonMonoBehaviour<User>.Instance.GetSetting("Boost_BoostScore", out m_BoostsScore);
    }

    public void MainMenuChallengeButtonPressed()
    {
    }
    #endregion -= Game State =-

    #region -= Options Menu =-
    public void HideFacebookReward()
    {
        UISingletonScreen<FacebookReward>.Instance.HideMenu();
    }

    /// <summary>
    /// Tutorials are plain panels, shown and hidden by name through DisplayPanel.
    /// </summary>
    public void TutorialDisplay(string lName)
    {
        DisplayPanel(lName, true);
    }

    public void TutorialHide(string lName)
    {
        DisplayPanel(lName, false);
    }
    #endregion -= Options Menu =-

    #region -= End Game =-
    public void NearMissCallback()
    {
        DisplayPanel("NearMiss", true);
    }

    #region -= PauseMenu Confirmation =-
    /// <summary>
    /// Exit path: clear toasts, fade to black, then ExitGameFadedOutCallback hides the pause menu,
    /// tears the run down and continues with ExitGameTrackBuilt.
    /// </summary>
    public void PauseMenuExitYesCallback()
    {
        SingletonMonoBehaviour<ToastManager>.Instance.ClearAllToasts();
        ScreenFade.Instance.FadeScreen(true, Color.black, ExitGameFadedOutCallback);
    }

    /// <summary>
    /// Unlike the exit path, this sets music to None before the fade and continues with
    /// RestartGameTrackBuilt, which starts a new run.
    /// </summary>
    public void PauseMenuRestartYesCallback()
    {
        SingletonMonoBehaviour<ToastManager>.Instance.ClearAllToasts();
        
        #region -= Stop swoosh sfx and mute music when initiate pause =-
        SingletonMonoBehaviour<MusicBehaviour>.Instance.playing = MusicBehaviour.Music.None;
        SingletonMonoBehaviour<MusicBehaviour>.Instance.PlayingAmbient = MusicBehaviour.eAmbient.None;
        #endregion -= Stop swoosh sfx and mute music when initiate pause =-

        ScreenFade.Instance.FadeScreen(true, Color.black, RestartFadedOutCallback);
    }

    void RestartFadedOutCallback()
    {
        UISingletonScreen<PauseMenu>.Instance.HideMenu();
        // Only the restart path resets here. PlayGame resets again once RestartGameTrackBuilt
        // runs, so a pause-menu restart resets twice.
        ResetGame();

        BeginExitCurrentGame(RestartGameTrackBuilt);
    }

    void ExitGameFadedOutCallback()
    {
        UISingletonScreen<PauseMenu>.Instance.HideMenu();
        BeginExitCurrentGame(ExitGameTrackBuilt);
    }

    /// <summary>
    /// Clears pickups, ends the player's run and game, ends GameController's run, then passes
    /// lOnComplete to BeginExitGame. The caller's continuation decides whether the flow returns to
    /// the menu or restarts.
    /// </summary>
    void BeginExitCurrentGame(System.Action lOnComplete)
    {
        ServiceLocator.Instance.GetService<FFPickupManager>().ClearPickups();
        SingletonMonoBehaviour<PlayerController>.Instance.RunEnd();
        SingletonMonoBehaviour<PlayerController>.Instance.EndGame(false);
        SingletonMonoBehaviour<GameController>.Instance.RunEnd();
        SingletonMonoBehaviour<GameController>.Instance.BeginExitGame(lOnComplete);
    }

    /// <summary>
    /// Once the fade to black completes, lFadeOutComplete (if not null) runs first, then the result
    /// panel is hidden, the game is reset and BeginExitGame continues with RestartGameTrackBuilt.
    /// The player and pickup teardown in BeginExitCurrentGame is not done on this path.
    /// </summary>
    public void EndFlowRestartGame(System.Action lFadeOutComplete)
    {
        SingletonMonoBehaviour<ToastManager>.Instance.ClearAllToasts();

        SingletonMonoBehaviour<MusicBehaviour>.Instance.playing = MusicBehaviour.Music.None;
        SingletonMonoBehaviour<MusicBehaviour>.Instance.PlayingAmbient = MusicBehaviour.eAmbient.None;

        ScreenFade.Instance.FadeScreen(true, Color.black, () => { if (lFadeOutComplete != null)
                                                                    lFadeOutComplete();
                                                                    EndflowRestartFadedOutCallback();
        });
    }

    void EndflowRestartFadedOutCallback()
    {
        DisplayPanel("Result", false);
        ResetGame();

        // Just reset to the new race
        SingletonMonoBehaviour<GameController>.Instance.BeginExitGame(RestartGameTrackBuilt);
    }


    /// <summary>
    /// Continuation for returning to the menu: load the front-end scenes, show the main menu, then
    /// call UIManager.FadeOut with 0.5 seconds.
    /// </summary>
    void ExitGameTrackBuilt()
    {
        StartFrontend();
        MainMenuDisplay();
        ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeOut(0.5f);
    }

    public void EndGameCompleteRestartMainMenu()
    {
        ExitGameTrackBuilt();
    }

    /// <summary>
    /// Loads the front-end scenes again, stops camera shake, calls FadeScreen with false over 0.25
    /// seconds, and starts a run with lRestart true. StartIntro then unloads those scenes once the
    /// track is built.
    /// </summary>
    void RestartGameTrackBuilt()
    {
        StartFrontend();
        SingletonMonoBehaviour<CameraController>.Instance.StopShake();
        ScreenFade.Instance.FadeScreen(false, Color.black, null, 0.25f);
        PlayGame(true);
        SingletonMonoBehaviour<GameController>.Instance.OfflineIndicatorController.IsInsideDisplayableZone = false;
    }
    #endregion -= PauseMenu Confirmation =-
    #endregion -= End Game =-

    /// <summary>
    /// Writes four user-setting values into labels under lPath. For example, lPath TopRightBar puts
    /// Currency_Coins into TopRightBar/Coins/Label Coins. Nothing happens if the panel is not
    /// found.
    /// </summary>
    public void RefreshCurrency(string lPanelName, string lPath)
    {
        UIPanel lTopRightPanel = GetPanel(lPanelName);
        if (lTopRightPanel != null)
        {
            Transform lPanelTransform = lTopRightPanel.transform;
            RefreshCurrencyValue(lPanelTransform, lPath + "/Coins/Label Coins","Currency_Coins");
            RefreshCurrencyValue(lPanelTransform, lPath + "/Gems/Label Gems", "Currency_Gems");
            RefreshCurrencyValue(lPanelTransform, lPath + "/Boosts/Label Boosts", "Boost_BoostStart");
            RefreshCurrencyValue(lPanelTransform, lPath + "/Boards/Label Boards", "Boost_Skateboard");
        }
    }

    void RefreshCurrencyValue(Transform lTransformPanel, string lPath, string lValueName)
    {
        // A missing path is skipped, but a path that is found must carry a UILabel.
        Transform lTransformPath = lTransformPanel.Find(lPath);
        if (lTransformPath != null)
        {
            int lValue = 0;
            SingletonMonoBehaviour<User>.Instance.GetSetting(lValueName, out lValue);
            lTransformPath.GetComponent<UILabel>().text = lValue.ToString();
        }
    }

    public string CurrencyValue(string lValueName)
    {
        int lValue = 0;
        SingletonMonoBehaviour<User>.Instance.GetSetting(lValueName, out lValue);
        return lValue.ToString();
    }

    public void PrepareDynamicFont()
    {
        // -Given in order to reserve dynamic font texture space-
        ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.PrepareDynamicFont(this.m_dynamicFontCache.dynamicFont, 65);
        ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.PrepareDynamicFont(this.m_dynamicFontCache.dynamicFont, 45);
    }

    /// <summary>
    /// Either label may be null and is then skipped. lCurrValue is shared, but each GetSetting call
    /// overwrites it before it is shown.
    /// </summary>
    public void UpdateCurrencyUI(UILabel lGemLabel, UILabel lCoinLabel)
    {
        int lCurrValue = 0;

        // Update Gems UI
        if (lGemLabel != null)
        {
            SingletonMonoBehaviour<User>.Instance.GetSetting("Currency_Gems", out lCurrValue);
            lGemLabel.text = lCurrValue.ToString();
        }

        // Update Coins UI
        if (lCoinLabel != null)
        {
            SingletonMonoBehaviour<User>.Instance.GetSetting("Currency_Coins", out lCurrValue);
            lCoinLabel.text = lCurrValue.ToString();
        }
    }

    public void NewCameraPosition(Transform lPos, float lTime)
    {
        Vector3 lOffset = Vector3.zero;
        CameraCharacterOffset lOffsetComponent = lPos.GetComponent<CameraCharacterOffset>();
        if (lOffsetComponent != null)
        {
        }

        // The offset handed on is always Vector3.zero; lTime is passed through as the move
        // duration.
        m_CutsceneCameraBehaviour.NewCameraPositon(lPos, lOffset, lTime);
    }
    
    /// <summary>
    /// Stops every legacy Animation under lGo, inactive ones included, and sets each one's local
    /// scale to one, so no animated scale is left behind.
    /// </summary>
    public void ResetAnimators(GameObject lGo)
    {
        Animation[] lAnimations = lGo.GetComponentsInChildren<Animation>(true);
        for (int i = 0; i < lAnimations.Length; i++)
        {
            lAnimations[i].Stop();
            lAnimations[i].transform.localScale = Vector3.one;
        }
    }

    #region -= Overridden Methods =-

    /// <summary>
    /// Overridden Gets the panel.
    /// </summary>
    /// <returns>The panel.</returns>
    /// <param name="lName">L name.</param>
    public override UIPanel GetPanel(string lName)
    {
        #region -= Overriding to take care of inactive panels =- 
        UIPanel lPanel = null;

        lPanel = base.GetPanel(lName);
        #endregion -= Overriding to take care of inactive panels =- 

        return lPanel;
    }
    #endregion -= Overridden Methods =-

    internal void BossHitCallback()
    {
        Debug.LogError("TODO BossHitCallback");
    }

    /// <summary>
    /// Resets UI state, then asks GeneratedTrackManager for a track with lDay and continues in its
    /// callback. A restart resets the player camera; a first start fades the UI out over one second
    /// and then runs GameController's level-start tween. Both paths prepare pickups and call
    /// StartIntro.
    /// </summary>
    public void PlayGame(bool lRestart, bool lDay = true)
    {
        // Goes through the singleton, not this, so it acts on whichever UI instance is registered.
        SingletonMonoBehaviour<UI>.Instance.ResetGame();
        
        SingletonMonoBehaviour<GeneratedTrackManager>.Instance.StartGeneratedTrack(lDay, ()=>
            {
                if (lRestart == true)
                {
                    SingletonMonoBehaviour<PlayerController>.Instance.ResetCamera();
                }
                else
                {
                    ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeOut(1.0f, SingletonMonoBehaviour<GameController>.Instance.StartLevelStartScreenTween);
                }


                ServiceLocator.Instance.GetService<FFPickupManager>().PreparePickups();
                StartIntro();
            }
        );
    }

    public void StartIntro()
    {
        // Each front-end scene is unloaded only when its controller exists. UnloadSceneAsync
        // returns before the scene is gone.
        if (SingletonMonoBehaviour<PlanetMenu.PlanetMenuController>.Instance != null) {
            SingletonMonoBehaviour<PlanetMenu.PlanetMenuController>.Instance.End();
            SceneManager.UnloadSceneAsync("Game_PlanetNavigation");
        }

        if (SingletonMonoBehaviour<ShipHubController>.Instance != null) {
            SceneManager.UnloadSceneAsync("Game_Ship");
        }
        SingletonMonoBehaviour<CameraController>.Instance.MainCamera.enabled = true;

        SingletonMonoBehaviour<GameController>.Instance.GameIntro();
        
        // Invoke counts scaled time, so with the defaults the callback fires 3.125 seconds later,
        // and a timeScale of 0 holds it back.
        Invoke("Invoke_IntroCutsceneEndCallback", m_IntroStartTime);
    }

    public void Invoke_IntroCutsceneEndCallback()
    {
    }

    public void Invoke_IntroCutsceneCameraEndCallback()
    {
        // Hands the camera back to PlayerController's gameplay camera.
        SingletonMonoBehaviour<PlayerController>.Instance.BeginGameCamera();
    }

}

//EOF
