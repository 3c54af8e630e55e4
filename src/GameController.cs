/*
 * Runs the game's top-level state machine and the per-level collection bookkeeping as a singleton
 * MonoBehaviour. Start loads stats and settings, builds the collectable stores, enters Loading and
 * starts the LoadAll coroutine; LoadAll's asset-load callback calls EndLoading, which moves on to
 * MainMenu. Every state change in this class goes through SetState, which runs EndState for the
 * old state and then BeginState for the new one, each wrapped in will/did events. Update advances
 * timers, finishes the ExitGame handshake once every registered exit delegate has called back, and
 * sends the Escape key to BackButtonFN. During a level, Collect fills per-type CollectableStore
 * slots whose update callbacks refresh the level HUD; LevelCheckPoint banks the slots,
 * LevelCheckPointReset restores them, and SaveLevelData copies the totals into the level's
 * persistent data and the user's cloud settings.
 */
using Facebook.Unity;
using EvneDor;
using ZenveVio;
using ZenveVio.UI;
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.FFBundleManager;
using BrivaRo.PickupManager;
using LevelManagerNamespace;
using StoreManagerSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using CloudSyncScreens;
using CodeStage.AntiCheat.ObscuredTypes;
using Debug = UnityEngine.Debug;

public class GameController : SingletonMonoBehaviour<GameController>, ValidationUtility.IValidatable
{
    #region Delegate Defs
    /// <summary>
    /// Holds two running distances saved under the User settings keys EndlessDistanceSinceTutorial
    /// and DistanceInTheme. LoadStats must run before SaveStats, or SaveStats writes the in-memory
    /// values over what was stored.
    /// </summary>
    [Serializable]
    public class Stats
    {
        /// <summary>
        /// Counts LoadStats calls; SaveStats reads it only to detect a save that happens before any
        /// load.
        /// </summary>
        private int loaded;

        public float endlessDistanceSinceTutorial;

        public float distanceInTheme;

        public Stats()
        {
        }

        public void LoadStats()
        {
            // The count goes up before the reads and GetSetting's return value is ignored, so a
            // missing key still counts as loaded and the field keeps whatever GetSetting wrote to
            // the out parameter.
            loaded++;
                        SingletonMonoBehaviour<User>.Instance.GetSetting ("EndlessDistanceSinceTutorial", out endlessDistanceSinceTutorial);
                        SingletonMonoBehaviour<User>.Instance.GetSetting ("DistanceInTheme", out distanceInTheme);
                    }

        public void SaveStats()
        {
            // This only logs; the save below still runs and overwrites the stored values.
            if (loaded == 0)
            {
                Debug.LogError("Trying to save stats without having attempted to load them first. This will wipe saved values!");
            }
            SingletonMonoBehaviour<User>.Instance.SetSetting ("EndlessDistanceSinceTutorial", endlessDistanceSinceTutorial);
            SingletonMonoBehaviour<User>.Instance.SetSetting ("DistanceInTheme", distanceInTheme);
        }
    }

    /// <summary>
    /// Fires OnZero when Signal brings CurrentCount to exactly zero. For example, new
    /// CountdownEvent(2) fires on the second Signal, and a third Signal takes it to -1 with no
    /// event; a count that starts at 0 or below never fires.
    /// </summary>
    public class CountdownEvent
    {
        public int CurrentCount { get; protected set; }
        public int InitialCount { get; protected set; }

        public event System.Action OnZero;

        public CountdownEvent(int signalCount)
        {
            InitialCount = CurrentCount = signalCount;
        }

        public void Signal()
        {
            CurrentCount--;
            // The null check skips the call when nothing is subscribed, but the count is still
            // decremented.
            if (CurrentCount == 0 && OnZero != null)
            {
                OnZero();
            }
        }
    }

    /// <summary>
    /// Set by BeginExitGame and invoked by Update once m_PendingGameExitDelegates reaches zero
    /// while in ExitGame.
    /// </summary>
    private System.Action m_ExitGameCompleteAction = null;
    /// <summary>
    /// Loaded with the delegate count on entering ExitGame and decremented by each delegate's ready
    /// callback; Update waits for it to reach 0.
    /// </summary>
    private int m_PendingGameExitDelegates = 0;
    private List<GameExitDelegate> m_GameExitDelegates = new List<GameExitDelegate>();

    public delegate void EndlessStart ( ResourceMan.Context pTheme);
    /// <summary>
    /// Receives a callback that it must invoke once when ready to exit. Each extra call decrements
    /// the pending counter again, so it can pass zero and then never equal it, and Update would
    /// then stay in ExitGame.
    /// </summary>
    public delegate void GameExitDelegate ( System.Action OnDelegateReadyForExit );
    #endregion

    #region Public Authored
    public bool m_FPSLimitInEditorEnabled = false;
    [Header ("~ Technical ~")]
    public int m_FPSLimitInEditor = 60;
    public int m_FPSLimitInEditorRange = 5;

    public ConnectivityMonitor.IndicatorController OfflineIndicatorController;

    [SerializeField] [HideInInspector]
    private int activeThemePackageId;

    [SerializeField]
    [Tooltip("Use {0} for where reward quantity should be")]
    [Multiline(8)]
    private string m_SectorRewardPopupText;

    [SerializeField]
    [Tooltip("Use {0} for where reward quantity should be")]
    [Multiline(8)]
    private string m_PlanetRewardPopupText;

    #endregion

    #region Private Authored
    /// <summary>
    /// While true, ApplicationPauseCallback leaves Time.timeScale alone on pause.
    /// OnApplicationPause clears it on every resume, so it covers one pause/resume cycle only.
    /// </summary>
    private bool m_SkipPauseOnNextResume = false;
    #endregion

    public delegate void PauseDelegate(bool lState);

    /// <summary>
    /// Looks up the "Default" entry on every access, so callers get whatever the manager holds at
    /// that moment.
    /// </summary>
    public AuthenticatedFuzzNetter fuzzNetter
    {
        get
        {
            return FuzzNetterManager.Instance["Default"];
        }
    }

    [Header("~ Bonus ~")]
    public ObscuredInt dailyVideoGemRewards = 1;

    [Header("~ Stats ~")]
    public Stats stats = new Stats();

    #region NotificationValues

    /// <summary>
    /// Stays null until UserNotificationsEnabled is first read, and then caches the stored setting.
    /// </summary>
    private bool ?m_UserNotifications;

    /// <summary>
    /// The first read loads the "UserNotifications" setting and treats a missing key as enabled.
    /// The setter writes the setting only when the value changes: with false stored, setting true
    /// writes true, and setting true again writes nothing.
    /// </summary>
    public bool UserNotificationsEnabled {
      get {
        if (!m_UserNotifications.HasValue) {
          bool notificationsSetting;
          if(SingletonMonoBehaviour<User>.Instance.GetSetting("UserNotifications", out notificationsSetting)) {
            m_UserNotifications=notificationsSetting;
          } else {
            m_UserNotifications=true;
          }
        }

        return m_UserNotifications.Value;
      }
      set {
        // Reading the property here loads the cache first, so the comparison is against the stored
        // value and not an empty cache.
        if (UserNotificationsEnabled!=value) {
          m_UserNotifications = value;

          SingletonMonoBehaviour<User>.Instance.SetSetting("UserNotifications", m_UserNotifications.Value);
        }
      }
    }

    public bool isLoading { get; private set;}
    #endregion

    /// <summary>
    /// -1 means no time scale is saved. A pause saves the current scale only while this is
    /// negative, so a second pause cannot overwrite the saved scale with 0, and a resume restores
    /// it and sets -1 again.
    /// </summary>
    private ObscuredFloat m_OldTimeScale = -1.0f;

    public bool IsLevelTest { get { return m_LevelTest; } }
    private ObscuredBool m_LevelTest = false;

    [SerializeField] ObscuredFloat m_SaveMeDuration = 4f;
    /// <summary>
    /// Index of the next continue store item ("Continue00", "Continue01", ...). It is reset to 0 on
    /// Intro and by RestartFromAfterCheckpoint, and ContinuePurchaseComplete advances it up to the
    /// storefront's last index.
    /// </summary>
    ObscuredInt m_ContinueCount = 0;
    /// <summary>
    /// Set true by ResumeGame and cleared when a new Intro begins, so it reports whether this run
    /// has been resumed since it started.
    /// </summary>
    ObscuredBool m_HasRestatedLevel = false;

    public bool HasRestatedLevel { get { return m_HasRestatedLevel; } }

    /// <summary>
    /// Awake sets this true; when false, Update ignores the Escape key even if BackButtonFN is set.
    /// </summary>
    public bool BackButtonEnabled { get; set; }

    public delegate void backButtonDelegate();
    backButtonDelegate m_backButtonDel;
    /// <summary>
    /// BeginState clears this before its per-state switch and before OnDidBeginState fires. A
    /// handler set in OnDidBeginState or later survives the state change; one set in
    /// OnWillBeginState is wiped.
    /// </summary>
    public backButtonDelegate BackButtonFN {
        get { return m_backButtonDel; }
        set { m_backButtonDel = value; }
    }

    public event System.Action OnRunWillEnd;
    public event EndlessStart OnRunWillStart;
    public event System.Action OnRunWillReset;

    /// <summary>
    /// Contains no checks.
    /// </summary>
    public void RunValidation() {
    }

    #region Game_Logic
    
    /// <summary>
    /// Set true at the end of Intro setup and false by RunEnd.
    /// </summary>
    ObscuredBool m_IsRunActive;

    public event StateChange OnWillExitState;
    public event StateChange OnDidExitState;
    public event StateChange OnWillBeginState;
    public event StateChange OnDidBeginState;
    /// <summary>
    /// The four events fire in this order for one change: OnWillExitState(old, new),
    /// OnDidExitState(old, new), OnWillBeginState(old, new), OnDidBeginState(old, new).
    /// </summary>
    public delegate void StateChange( State pOldState, State pNewState );

    /// <summary>
    /// Null is the starting value. Outro has no case in BeginState or EndState, so entering or
    /// leaving it only fires the events and applies the sleep settings.
    /// </summary>
    public enum State : int {
        Null = 0, //< Invalid Value

        Loading,
        CloudSyncing,
        MainMenu,
        Intro,
        LevelGameplay,
        Death,
        Outro,
        Result,
        ExitGame
    }
    
    /// <summary>
    /// Variable to find the current Game State.
    /// </summary>
    public State state { get { return m_GameState; } }
    /// <summary>
    /// Written only in BeginState, after OnWillBeginState has seen the old value.
    /// </summary>
    State m_GameState = State.Null;
    /// <summary>
    /// Stamped on pause so the resume branch can log how many minutes the app was away.
    /// </summary>
    System.DateTime m_SystemTime;
    float lastFrameTime;

    /// <summary>
    /// Reset to 0 in BeginState and advanced in Update by unscaled time, so it keeps counting while
    /// Time.timeScale is 0.
    /// </summary>
    public float gameStateAge { get; private set; }

    public float MainMenuLoadingProgress { get; private set; }

    /// <summary>
    /// Saves stats and marks the run inactive without changing state.
    /// </summary>
    public void RunEnd() {
        stats.SaveStats() ;

        m_IsRunActive = false;
    }

    /// <summary>
    /// Needs a current level field, which it reads without a null check. With a Next level it
    /// switches the level scene and calls PlayGame on the UI singleton; on the last level it starts
    /// the exit handshake with EndGameCompleteRestartMainMenu as the completion action.
    /// </summary>
    public void GoToNextLevel() {
        LevelField nextLevel = GeneratedTrackManager.Instance.CurrentLevelField.Next;
        if (nextLevel != null) {
            GeneratedTrackManager.Instance.SetLevelScene(nextLevel);
            SingletonMonoBehaviour<UI>.Instance.PlayGame(false , true);
        } else {
            BeginExitGame(SingletonMonoBehaviour<UI>.Instance.EndGameCompleteRestartMainMenu);
        }
    }

    /// <summary>
    /// The stored action runs only after Update sees every exit delegate ready. If the state is
    /// already ExitGame, SetState does nothing, but the stored action is still replaced. With no
    /// delegates registered, the handshake completes on the next Update in which timeScale is above
    /// 0.
    /// </summary>
    public void BeginExitGame( System.Action OnExitGameReady ) {
        MoonBug.Log("[GameController] ExitGame", false);
        m_ExitGameCompleteAction = OnExitGameReady;
        SetState( State.ExitGame );
    }

    /// <summary>
    /// Duplicates are allowed; a delegate added twice is called twice and counted twice. Delegates
    /// added after ExitGame begins are not called for that exit.
    /// </summary>
    public void RegisterGameExitDelegate( GameExitDelegate lDelegate ) {
        m_GameExitDelegates.Add( lDelegate );
    }

    /// <summary>
    /// List.Remove drops only the first matching entry, so a delegate added twice needs two calls.
    /// </summary>
    public void DeRegisterGameExistDelegate( GameExitDelegate lDelegate ) {
        m_GameExitDelegates.Remove( lDelegate );
    }
    
    /// <summary>
    /// Clears the tutorial flag (which writes to the cloud only if the cached value differs),
    /// zeroes both distances, and saves them right away.
    /// </summary>
    public void ResetTutorial() {
        tutorialComplete = false;

        stats.distanceInTheme = 0f;
        stats.endlessDistanceSinceTutorial = 0f;

        stats.SaveStats() ;
    }

    /// <summary>
    /// Keeps the screen awake in Loading, Intro, LevelGameplay, Death and Result. Every other
    /// state, including MainMenu, CloudSyncing, Outro, ExitGame and Null, starts the delayed return
    /// to the system setting.
    /// </summary>
    public void SetSleepSettingsForState(State pState)
    {
        switch (pState)
        {
            case State.Loading:
            case State.Intro:
            case State.LevelGameplay:
            case State.Death:
            case State.Result:
            {
                  SetSleepTimeout(true);
                  break;
            }

            default:
            {
                  SetSleepTimeout(false);
                  break;
            }
        }
    }

    bool m_SleepTimeoutPending;

    /// <summary>
    /// Passing true cancels any pending revert and sets NeverSleep at once. Passing false starts
    /// the revert only if none is pending, so repeated calls do not restart the 60 second wait. For
    /// example, entering MainMenu and then Intro 30 seconds later cancels the revert and the screen
    /// stays awake.
    /// </summary>
    public void SetSleepTimeout(bool lNeverSleep)
    {
        if(lNeverSleep)
        {
            if(m_SleepTimeoutPending)
            {
                // StopCoroutine by name only stops coroutines that were started by name, which is
                // why StartCoroutine below uses the string overload.
                StopCoroutine("RevertSleepTimeout");
                m_SleepTimeoutPending = false;
            }
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else if(!m_SleepTimeoutPending)
        {
            m_SleepTimeoutPending = true;
            StartCoroutine("RevertSleepTimeout");
        }
    }

    /// <summary>
    /// Polls every frame against realtimeSinceStartup, so the 60 second wait runs even when
    /// Time.timeScale is 0. Afterwards it restores the system sleep setting and clears the pending
    /// flag.
    /// </summary>
    public IEnumerator RevertSleepTimeout()
    {
        float waitUntil = Time.realtimeSinceStartup + 60f;
        
        while(Time.realtimeSinceStartup < waitUntil )
        {
            yield return null;
        }

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        m_SleepTimeoutPending = false;
    }

    /// <summary>
    /// Moving to the current state is a no-op unless pForceReapply is set. Forcing reruns EndState
    /// and BeginState on the same state: Start's SetState(Null, true) ends Null and begins Null,
    /// and MainMenu(true) repeats the whole MainMenu setup.
    /// </summary>
    void SetState( State pState, bool pForceReapply = false ) {
        if ( m_GameState != pState || pForceReapply ) {
            EndState( m_GameState, pState );
            BeginState( pState );
        }
    }

    protected void BeginState( State pState ) {
        if ( OnWillBeginState != null ) {
            OnWillBeginState( m_GameState, pState );
        }
        // The old state is captured before m_GameState is overwritten. The CloudSyncing check and
        // OnDidBeginState use it; OnWillBeginState above already received it through m_GameState.
        var lOldState = m_GameState;

        m_GameState  = pState;
        gameStateAge = 0.0f;
		
        BackButtonFN = null;

        switch ( pState ) {
            case State.Loading: {
                break;
            }

            case State.CloudSyncing: {
                // Only MainMenu and Result may lead here. Any other origin throws after
                // m_GameState is already CloudSyncing and EndState has run, so the sleep settings
                // and OnDidBeginState are skipped.
                if(lOldState == State.MainMenu || lOldState == State.Result) {
                    UIScreenBase.ClearStack(true);
                    UISingletonScreen<CloudSynchronisingScreen>.Instance.ShowMenu();
                } else {
                    throw new System.NotImplementedException("GameController doesn't know how to handle going into CloudSyncing state from "+lOldState+" yet.");
                }

                break;
            }

            // Returning to the menu re-enables the end-of-level continue button, raises
            // OnRunWillReset, resets the player's camera, distance and velocity, stops music and
            // ambient, and saves missions.
            case State.MainMenu: {
                m_ShowContinueButton = true;
				
                if (OnRunWillReset != null) {
                    OnRunWillReset();
                }

                PlayerController.Instance.ResetCamera();
                PlayerController.Instance.ResetDistance();
                PlayerController.Instance.ResetVelocity();

                MusicBehaviour.Instance.playing = MusicBehaviour.Music.None;
                MusicBehaviour.Instance.PlayingAmbient = MusicBehaviour.eAmbient.None;

                MissionManager.Instance.SaveMissions ();

                break;
            }

            case State.Intro: {
                int lCurrentCoins;
                // The return value is ignored, so a missing Currency_Coins key reports whatever
                // GetSetting writes to the out parameter in the RunStart event.
                User.Instance.GetSetting("Currency_Coins",  out lCurrentCoins);

                ValvadorMetrics.LogEventWithParameters("RunStart",
                                                        new Dictionary<string, string> {
                                                          {"CurrentCharacter", CharacterManager.Instance.GetCurrentCharacter.m_Name},
                                                          {"CurrentCurrencyA", lCurrentCoins.ToString()},
                                                          {"CurrentCurrencyB", PlayersDoodleBeansCollected.ToString()},
                                                          {"CurrentCurrencyC", PlayersStarsCollected.ToString()}
                                                        });

                UIManager.Instance.ClearStack();

                // This counter and m_LevelsCompletedInCurrentSession are the session totals
                // reported by the OnMinimise event.
                m_LevelsStartedInCurrentSession++;
                if (MessageScreens.MessageManager.Instance != null) {
                    MessageScreens.MessageManager.Instance.OnNewRunStarted();
                }

                // Both transporter flags are cleared just before DoIntro reads
                // m_IntroUseTransporter, so this intro is passed false.
                m_IntroUseTransporter = false;
                m_OutroUseTransporter = false;

                ServiceLocator.Instance.GetService<FFPickupManager>().ClearPickups();

                CameraController.Instance.BeginUse("FollowIntro", true);

                OfflineIndicatorController.IsInsideDisplayableZone = false;

                // Each new intro starts the continue price ladder again at Continue00 and clears
                // the resumed flag.
                m_ContinueCount = 0;
                m_HasRestatedLevel = false;

                //resume player
                PlayerController.Instance.NewGame();
                PlayerController.Instance.DoIntro(m_IntroUseTransporter);

                // EndState(Intro) calls HideBanner on m_LevelStartScreen, so every path through
                // this block must push the level start screen. With no current level field, the
                // level HUD is used and the start screen gets no level name.
                if (GeneratedTrackManager.Instance.CurrentLevelField != null)
                {
                    LevelField currentLevelField = GeneratedTrackManager.Instance.CurrentLevelField;
                    // Boss levels skip the level HUD: the boss name screen starts the boss HUD
                    // (StartBossHUD) when it pops.
                    if (currentLevelField.Meta.LevelType != LevelType.Boss)
                    {
                        StartLevelHUD();
                    }
                    else
                    {
                        UIManager.Instance.Push<Game.UI.BossNameScreen>();
                    }
                    m_LevelStartScreen = UIManager.Instance.Push<Game.UI.LevelStartScreen>();
                    m_LevelStartScreen.SetLevelNameText(currentLevelField.Meta.LocalisedName);
                }
                else
                {
                    StartLevelHUD();
                    m_LevelStartScreen = UIManager.Instance.Push<Game.UI.LevelStartScreen>();
                }

                // The ambient clip at level start is kept both as the start clip and as the first
                // checkpoint clip; RestartFromAfterCheckpoint goes back to the start clip.
                m_LevelStartAmbientAudio = AudioControllerNew.Instance.CurrentAudioClip;
                SetCheckpointAmbient(m_LevelStartAmbientAudio);

                MusicBehaviour.Instance.playing = MusicBehaviour.Music.None;

                m_IsRunActive = true;

                break;
            }

            case State.LevelGameplay: {
                // Runs only when FB.IsLoggedIn is true. A missing LastFacebookDay reads as -1,
                // which forces a write. Only DayOfYear is compared, so stored 45 with today 46
                // writes 46, while the same day number in a later year writes nothing.
                if(FB.IsLoggedIn) {
                    User currentUser = User.Instance;
                    int lastFacebookDay;
                    if(!currentUser.GetSetting("LastFacebookDay", out lastFacebookDay)) {
                        lastFacebookDay = -1;
                    }

                    int dayOfYear = System.DateTime.Now.DayOfYear;
                    if(lastFacebookDay == -1 || dayOfYear != lastFacebookDay) {
                        currentUser.SetSettingCloud("LastFacebookDay", dayOfYear);
                    }
                }
                // SaveMeResume and StartEndless both enter this state. Each entry from another
                // state zeroes the level timer and increments the completed-level session counter,
                // while a call made while already in LevelGameplay changes nothing.
                SwipeInterpreter.Instance.InputController.Reset();
                m_TimeToCompleteLevel = 0.0f;
                m_LevelsCompletedInCurrentSession++;

                break;
            }

            case State.Death: {
                ServiceLocator.Instance.GetService<FFPickupManager>().ClearPickups();
                break;
            }

            case State.Result: {
                ServiceLocator.Instance.GetService<FFPickupManager>().ClearPickups();

                break;
            }

            // The pending count is set to the full list size before any delegate runs. A delegate
            // that calls back at once therefore decrements from the full count: with three
            // delegates, two immediate callbacks leave 1, and Update waits for the third.
            case State.ExitGame: {
                            BackButtonFN = null;
                            OfflineIndicatorController.IsInsideDisplayableZone = true;

                            m_PendingGameExitDelegates = m_GameExitDelegates.Count;
                            for ( int i = 0; i < m_GameExitDelegates.Count; ++i ) {
                                m_GameExitDelegates[i]( () => {
                                    --m_PendingGameExitDelegates;
                                } );
                            }
                break;
            }
        }

        // Sleep settings are applied after the per-state work and before OnDidBeginState, for
        // every state, including the same state when forced.
        SetSleepSettingsForState( pState );

        if ( OnDidBeginState != null ) {
            OnDidBeginState( lOldState, pState );
        }
    }

    /// <summary>
    /// Runs the per-state cleanup between the two exit events. Leaving Intro for any state starts
    /// the player running and hides the banner, which needs the m_LevelStartScreen set when Intro
    /// began; leaving LevelGameplay saves stats and turns off every boost.
    /// </summary>
    protected void EndState( State endingState, State nextState ) {
        if ( OnWillExitState != null ) {
            OnWillExitState( endingState, nextState );
        }
        switch ( endingState ) {
            case State.Loading:
                break;

            case State.CloudSyncing:
                ScreenFade.Instance.FadeScreen(false, Color.black, null, 0.25f);
                UISingletonScreen<CloudSynchronisingScreen>.Instance.HideMenu();
                break;

            case State.MainMenu:
                break;

            case State.Intro: {
                PlayerController.Instance.StartRunning();
                m_LevelStartScreen.HideBanner();
                break;
            }

            case State.LevelGameplay: {
                stats.SaveStats() ;
                BoostManager.Instance.TurnOffAllBoosts(true);
                break;
            }

            // Refreshes the ship HUD's coin and gem text as the exit completes, when a ship HUD
            // exists.
            case State.ExitGame: {
                UpdateShipHUD();
                break;
            }
        }

        if ( OnDidExitState != null ) {
            OnDidExitState( endingState, nextState );
        }
    }

    public void MainMenu( bool pForceReapply ) {
        SetState( State.MainMenu, pForceReapply );
    }

    public void GameIntro() {
        SetState( State.Intro );
    }

    public void GameOutro() {
        SetState( State.Outro );
    }

    public void Death() {
        SetState( State.Death );
    }

    public void Result() {
        SetState( State.Result );
    }

    /// <summary>
    /// Re-enters LevelGameplay after a death. If already in LevelGameplay it does nothing, so the
    /// level timer is not reset.
    /// </summary>
    public void SaveMeResume() {
       SetState( State.LevelGameplay );
    }

    /// <summary>
    /// The sync screen is given the job before the state change, so BeginState shows a screen that
    /// is already set up. This throws unless the current state is MainMenu or Result.
    /// </summary>
    public void StartCloudSync(ISyncJob lSyncJob) {
        MoonBug.Log("[GameController] StartCloudSync", false);
        UISingletonScreen<CloudSynchronisingScreen>.Instance.InitialiseWithState(lSyncJob);
        SetState(State.CloudSyncing);
    }

    /// <summary>
    /// Entering MainMenu first runs EndState(CloudSyncing), which fades the screen and hides the
    /// sync screen, and only then calls the UI's end callback.
    /// </summary>
    public void EndCloudSync() {
        MoonBug.Log("[GameController] EndCloudSync", false);
        SetState(State.MainMenu);
        SingletonMonoBehaviour<UI>.Instance.CloudSyncingEndCallback();
    }

    public void StartEndless( ) {
        MoonBug.Log("[GameController] StartEndless", false);
        SetState( State.LevelGameplay );
    }

    #endregion

    #region Unity_Lifecycle
    /// Unity Message.
    public override void Awake() {
        base.Awake();

    // Caches the player's star and bean totals from LevelManager for metrics; SaveLevelData
    // refreshes them after each completion.
    m_PlayersStarsCollected = LevelManager.Instance.PlayersStars;
    m_PlayersDoodleBeansCollected = LevelManager.Instance.PlayersDoodleBeans;

    m_LevelsStartedInCurrentSession = 0;
    m_TimePlayedOnLastMinimize = 0;

    // Seeds Unity's random generator from the current millisecond, a value from 0 to 999.
    UnityEngine.Random.seed = System.DateTime.Now.Millisecond;

    Debug.Log("Cheats Inactive");

    BackButtonEnabled = true;

    // The field is assigned, not combined, so ApplicationPauseCallback replaces anything added
    // before Awake and runs first among handlers added later through PauseCallback.
    m_PauseCallback = new PauseDelegate(ApplicationPauseCallback);

    //For some reasons all previously loaded scenes are getting automatically unloaded.
    SceneManager.LoadScene("Game_UI", LoadSceneMode.Additive);
    }

    // Unity Message.
    public void Start () {
        SingletonMonoBehaviour<AssetBundleManager>.Instance.logHandler = new MoonbugLogHandler();
        SingletonMonoBehaviour<AssetBundleManager>.Instance.logMode = AssetBundleManager.LogMode.All;

        // Defaults to 0 when the key is absent; the value is only logged.
        int preallocatedMegaBytes = PlayerPrefs.GetInt("PreAllocated.Megabytes", 0);
        MoonBug.ApplicationData(2, "Pre-Allocated MB: " + preallocatedMegaBytes);

        // Forcing Null runs one End/Begin pass with no per-state work, so listeners see Null to
        // Null and a sleep revert starts; entering Loading below cancels it.
        SetState(State.Null, true);

        Time.timeScale = 1f;
        CameraController.Instance.FocusTransform = PlayerController.Instance.TransformRoot;

        long dateFirstPlayed = 0;
        // A missing FirstPlayedDate is stamped with the current time as an epoch value and written
        // to the cloud. A date held locally but absent from the cloud document is copied there
        // unchanged.
        if (!SingletonMonoBehaviour<User>.Instance.GetSetting("FirstPlayedDate", out dateFirstPlayed)) {
            MoonBug.Log("Day 1 Offer - FirstPlayedDate " + System.DateTime.Now.ToShortTimeString(), false);
            long firstPlayedDate = FuzzNetTime.DateTimeToEpoch(System.DateTime.Now);
            SingletonMonoBehaviour<User>.Instance.SetSettingCloud ("FirstPlayedDate", firstPlayedDate);
        } else if(!SingletonMonoBehaviour<User>.Instance.IsKeyInCloudDocument("FirstPlayedDate")) {
            long unsavedFirstPlayedDate;
            SingletonMonoBehaviour<User>.Instance.GetSetting("FirstPlayedDate", out unsavedFirstPlayedDate);
            SingletonMonoBehaviour<User>.Instance.SetSettingCloud ("FirstPlayedDate", unsavedFirstPlayedDate);
        }

        // Stats load here while the state is still Null. ApplicationPauseCallback skips saving in
        // Null, so a pause before this point cannot overwrite the stored stats.
        stats.LoadStats();

        if (!SingletonMonoBehaviour<User>.Instance.GetSetting("TutorialComplete", out _tutorialComplete)) {
            _tutorialComplete = false;
        }
        Debug.Log("Loaded Tutorial Complete state: " + (_tutorialComplete ? "true" : "false"));

        // Each time the connection comes up, push registration is redone, and it follows
        // UserNotificationsEnabled at that moment.
        ConnectivityMonitor.Primary.OnConnectionUp += (BasicFuzzNetter fuzznet) => {
            StartCoroutine(UpdatePushNotificaitonRegistration());
        };

        ConnectivityMonitor.Primary.OnConnectionDown  +=  (BasicFuzzNetter fuzzNetter) => {
        };

        // A new controller replaces any serialized one; its status-change handler is empty.
        OfflineIndicatorController = new ConnectivityMonitor.IndicatorController(ConnectivityMonitor.Primary);
        OfflineIndicatorController.OnDisplayStatusChange += OnConnectivityStatusDisplayChange;

        //Level Reset
        SingletonMonoBehaviour<UI>.Instance.BeginGame();

        // NOTE: The following is usually where our current state is determined, but it can't be done until after the UI is set up
        // Usually defaults to State.Loading
        SetState(State.Loading);

        UIManager.Instance.Push<Game.UI.InitialLoadingScreen>() ;
        StartCoroutine(LoadAll());

        // Cloud download reloads the cached tutorial flag, and a cloud reset clears it.
        User.Instance.OnCloudDataDownloaded += OnCloudDataDownloaded;
        User.Instance.OnResetCloudData += OnResetCloudData;

        // Seven slots, indexed by casting eCollectableStoreType values. LoadAll has already
        // yielded at its first frame wait, so the slots exist before it continues. Any Collect
        // call or count property read before this point throws NullReferenceException.
        m_CollectableStore = new CollectableStore[7];
        for (int index = 0; index < m_CollectableStore.Length; index++)
            m_CollectableStore[index] = new CollectableStore();


        //Stars
        m_CollectableStore[(int)eCollectableStoreType.Star].Persistant = true;
        m_CollectableStore[(int)eCollectableStoreType.Star].CallbackReset = CallbackReset_Stars;
        //Blue Coins
        m_CollectableStore[(int)eCollectableStoreType.BlueCoin].Persistant = true;
        m_CollectableStore[(int)eCollectableStoreType.BlueCoin].CallbackReset = CallbackReset_BlueCoins;
        //Beans
        m_CollectableStore[(int)eCollectableStoreType.DoodleBean].Persistant = true;
        m_CollectableStore[(int)eCollectableStoreType.DoodleBean].CallbackReset = CallbackReset_DoodleBeans;

        //Coins
        m_CollectableStore[(int)eCollectableStoreType.Coin].CallbackUpdate = CollectUpdate_Coins;
        //Gems
        m_CollectableStore[(int)eCollectableStoreType.BlueCoin].CallbackUpdate = CollectUpdate_BlueCoins;
        //Beans 
        m_CollectableStore[(int)eCollectableStoreType.DoodleBean].CallbackUpdate= CollectUpdate_DoodleBeans;
        //Stars
        m_CollectableStore[(int)eCollectableStoreType.Star].CallbackUpdate = CollectUpdate_Stars;
        //Resource1
        m_CollectableStore[(int)eCollectableStoreType.Resource1].CallbackUpdate = CollectUpdate_Resource1;
        //Resource2
        m_CollectableStore[(int)eCollectableStoreType.Resource2].CallbackUpdate = CollectUpdate_Resource2;
        //Resource3
        m_CollectableStore[(int)eCollectableStoreType.Resource3].CallbackUpdate = CollectUpdate_Resource3;

    }
    #endregion


    #region LOAD_ALL


    /// <summary>
    /// Waits one frame, runs the performance detector and polls until it reports complete, logs how
    /// long that took, waits two more frames, boots the character, and then starts the asset load
    /// whose callback runs EndLoading. Loading finishes only when that callback fires.
    /// </summary>
    private IEnumerator LoadAll() {

        {
            int lStartFrame = Time.frameCount;
            // With a start frame of N, this yields until Time.frameCount reaches N + 1, which is
            // exactly one frame.
            while(Time.frameCount-lStartFrame<1 ) {
                yield return null;
            }
        }

      {
        Stopwatch overall = new Stopwatch();
        overall.Start();

        SingletonMonoBehaviour<PerformanceDetector>.Instance.calculatePerformanceLevel();

        while (!SingletonMonoBehaviour<PerformanceDetector>.Instance.isComplete) {
          yield return null;
        }

        UnityEngine.Debug.Log("[TrackBuilder] Performance detector took: "+overall.Elapsed.TotalSeconds);
      }

      {
        for(int i=0;i<2;++i) {
          yield return null;
        }
      }

      // Finish loading IN main menu
      CharacterManager.Instance.BootCharacter();
      SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetAsync(null, null, null, AssetBundleManager.LoadOptions.CanSkip, (lArgs)=>{
        EndLoading();
      });
    }

    /// <summary>
    /// Hides every open screen, marks loading done, and then either starts play directly for a
    /// level test or enters MainMenu and runs the UI's loading-end coroutine. Finally it allows the
    /// offline indicator to show.
    /// </summary>
    private void EndLoading() {
        System.GC.Collect ();

        // Clear the screen stack because we don't want any menus open when we
        // start the start-screen intro
        while(UIScreenBase.TopScreen != null)
        {
            UIScreenBase.TopScreen.HideMenu();
        }

        isLoading = false;
        if ( m_LevelTest )
        {
            SingletonMonoBehaviour<UI>.Instance.PlayGame (false, true);
        }
        else
        {
            SetState( State.MainMenu );

            StartCoroutine (SingletonMonoBehaviour<UI>.Instance.LoadingEndCallback ());
        }
        OfflineIndicatorController.IsInsideDisplayableZone = true;

    }

    #endregion //LOAD_ALL
    #region Update
    // Update is called once per frame.
    private void Update() {

        // Unscaled delta keeps state age counting while the game is paused through timeScale.
        gameStateAge += Time.unscaledDeltaTime;

        // While Time.timeScale is 0, both the level timer and the exit handshake wait, so an exit
        // started during a timeScale pause completes only after the scale is restored.
        if ( Time.timeScale > 0 ) {
            switch ( m_GameState ) {
                case State.LevelGameplay: {
                    m_TimeToCompleteLevel += Time.deltaTime;
                    break;
                }
                case State.ExitGame: {
                    // The state is MainMenu before the completion action runs, so the action sees
                    // the menu setup already done.
                    if ( m_PendingGameExitDelegates == 0 ) {
                        SetState( State.MainMenu );
                        m_ExitGameCompleteAction();
                    }
                    break;
                }
            }
        }

        // GetKeyUp fires once on release; Unity reports the Android back button as Escape as well.
        if(BackButtonEnabled && Input.GetKeyUp(KeyCode.Escape) && BackButtonFN != null) {
            BackButtonFN();
        }
    }

    public void FixedUpdate() {
    }

    /// <summary>
    /// On focus loss, stores the time played since the previous loss: Time.time 300 with a last
    /// mark of 120 writes 180 and moves the mark to 300. SetSettingCloud replaces the stored value
    /// with this one interval. It then logs session counters and currencies.
    /// </summary>
    void OnApplicationFocus(bool lHasFocus) {
        if(!lHasFocus) {
            //Update settings
            float timePlayedInSeconds = Time.time - m_TimePlayedOnLastMinimize;
            m_TimePlayedOnLastMinimize = Time.time;
            User.Instance.SetSettingCloud("TimePlayedInSeconds", timePlayedInSeconds);
            //Metrics
            int currentCurrencyA;
            User.Instance.GetSetting("Currency_Coins",  out currentCurrencyA);

            ValvadorMetrics.LogEventWithParameters("OnMinimise",
                                                new Dictionary<string, string> {
                                                  {"GameState", m_GameState.ToString()},
                                                  {"RunsTotal", m_LevelsStartedInCurrentSession.ToString()},
                                                  {"LevelCompletesTotal", m_LevelsCompletedInCurrentSession.ToString()},
                                                  {"CurrencyA", currentCurrencyA.ToString()},
                                                  {"CurrencyB", PlayersDoodleBeansCollected.ToString()},
                                                  {"CurrencyC", PlayersStarsCollected.ToString()}
                                                }
                   );
        }
    }

    /// <summary>
    /// Pause events always pass. Resume events pass only when no takeover ad is active, and the
    /// callback runs only when m_Paused actually flips. For example, a resume during an ad is
    /// ignored and m_Paused stays true, and the next resume without an ad delivers false.
    /// </summary>
    void OnApplicationPause(bool lPause) {
        if(lPause || !SingletonMonoBehaviour<MiderelAdverts>.Instance.isTakeoverAdActive) {
            Debug.Log("[pause] OnApplicationPause " + lPause);
            if(m_Paused != lPause) {
                Debug.Log("[pause] OnApplicationPuase - pause flip passed");
                m_Paused = lPause;
                if(m_PauseCallback != null) {
                    Debug.Log("[pause] OnApplicationPause - pause callback found");
                    m_PauseCallback(m_Paused);
                }
            }
        }

        //If we've just come back from pause/resume then we can stop skipping it now
        if(!lPause) {
            m_SkipPauseOnNextResume = false;
        }
    }

    //Special case where we want to skip the pausing until after we come back from it
    //Currently used for feedback form. Must be reset to false on each Application.onApplicationPause(false) if it wants to be used again
    public void SkipPauseOnNextResume(bool lSkip) {
        m_SkipPauseOnNextResume = lSkip;
    }

    bool m_Paused;
    PauseDelegate m_PauseCallback;

    /// <summary>
    /// Adds and removes handlers on the multicast delegate that Awake seeded with
    /// ApplicationPauseCallback.
    /// </summary>
    public event PauseDelegate PauseCallback {
        add { m_PauseCallback += value; }
        remove { m_PauseCallback -= value; }
    }

    /// <summary>
    /// On pause, stamps the time, saves stats unless the state is Null, saves the time scale once,
    /// and sets timeScale to 0 only during LevelGameplay when the player is neither crashed nor
    /// damaged and no skip is set. On resume, either branch restores a saved scale: playing at 1.0,
    /// a pause saves 1 and sets 0, and the resume restores 1 and sets the saved value back to -1.
    /// </summary>
    void ApplicationPauseCallback(bool lPause) {

        if(lPause) {
            m_SystemTime = System.DateTime.Now;
            if ( m_GameState != State.Null ) {
              stats.SaveStats();
            }
            if(m_OldTimeScale < 0) {
                m_OldTimeScale = Time.timeScale;
            }

            Debug.Log("[pause] PAUSE: m_OldTimeScale = "+m_OldTimeScale);


            if(!m_SkipPauseOnNextResume && state == State.LevelGameplay && PlayerController.Instance.PlayerState != PlayerController.eState.Crashed && PlayerController.Instance.PlayerState != PlayerController.eState.Damaged) {
                 Time.timeScale = 0;
            }
        } else {
            // Every resume clears RunCount.
            RunCount = 0;

            Debug.Log("[pause] System Resume Delay = " + (System.DateTime.Now.Subtract(m_SystemTime)).TotalMinutes.ToString() + " Minutes");
            Debug.Log("[pause][HACK] Skip flag state: " + m_SkipPauseOnNextResume);


            if(!m_SkipPauseOnNextResume && state == State.LevelGameplay && PlayerController.Instance.PlayerState != PlayerController.eState.Crashed && PlayerController.Instance.PlayerState != PlayerController.eState.Damaged) {
                if(m_OldTimeScale >= 0) {
                    Time.timeScale = (float)m_OldTimeScale;
                    Debug.Log("[pause] UNPAUSE ApplicationPauseCallback OldTimeScale = " + m_OldTimeScale);
                    m_OldTimeScale = -1;
                }

            }
            else if(m_OldTimeScale >= 0) {
                Time.timeScale = (float)m_OldTimeScale;
                Debug.Log("[pause] UNPAUSE ApplicationPauseCallback OldTimeScale = " + m_OldTimeScale);
                m_OldTimeScale = -1;
            }

            Debug.Log("[pause] UNPAUSE ApplicationPauseCallback TimeScale = " + Time.timeScale);
        }

    }



    #region Notifications 
    public void CheckCollectLeaderboard() {
    }



    public void OnConnectivityStatusDisplayChange(bool showOfflineIndicator) {
    }


  /// <summary>
  /// WaitForSeconds uses scaled time, so a nonzero wait stalls while timeScale is 0. It then
  /// registers with the current two-letter localisation code or unregisters, depending on the
  /// notification setting.
  /// </summary>
  public IEnumerator UpdatePushNotificaitonRegistration(float waitTime = 0.0f) {
    yield return new WaitForSeconds(waitTime);

    if(UserNotificationsEnabled) {
      SingletonMonoBehaviour<MiderelNotificationMgr>.Instance.RegisterForNotifications(fuzzNetter, ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisationAs2CharCode());
    } else {
      SingletonMonoBehaviour<MiderelNotificationMgr>.Instance.UnregisterForNotifications();
    }
  }
  #endregion


    #endregion

    public int RunCount { get; set; }

    #region Persistent User
    [SerializeField]
    bool _tutorialComplete;
    public bool tutorialComplete {
        get {
            return true;
        }
        // Compares against the cached field and writes TutorialComplete to the cloud only when the
        // value changes.
        set {
            if(_tutorialComplete != value)
            {
                SingletonMonoBehaviour<User>.Instance.SetSettingCloud ("TutorialComplete", value);
                _tutorialComplete = value;
            }
        }
    }

    /// <summary>
    /// A missing key after a download reads as not complete.
    /// </summary>
    void OnCloudDataDownloaded() {
        if (!SingletonMonoBehaviour<User>.Instance.GetSetting("TutorialComplete", out _tutorialComplete)) {
            _tutorialComplete = false;
        }
    }

    /// <summary>
    /// Clears only the cached flag; nothing is written back.
    /// </summary>
    public void OnResetCloudData() {
        _tutorialComplete = false;
    }

    #endregion

    #region Game Manager

    /// <summary>
    /// Player-wide totals from LevelManager, set in Awake and after SaveLevelData, unlike the
    /// per-level counts held in m_CollectableStore.
    /// </summary>
    int m_PlayersStarsCollected;
    int m_PlayersDoodleBeansCollected;

    public int PlayersStarsCollected {
        get { return m_PlayersStarsCollected; }
    }

    public int PlayersDoodleBeansCollected {
        get { return m_PlayersDoodleBeansCollected; }
    }

    public bool IntroUseTransporter {
        get { return m_IntroUseTransporter; }
    }

    public bool OutroUseTransporter {
        get { return m_OutroUseTransporter; }
    }

    public CollectableStore[] ItemsCollectedInLevel {
        get { return m_CollectableStore; }
    }

    /// <summary>
    /// Each count property reads one CollectableStore slot by enum index, so they all require Start
    /// to have built the array.
    /// </summary>
    public int CoinsCollected {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Coin].GetCount; }
    }

    public int BlueCoinsCollected {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.BlueCoin].GetCount; }
    }

    public int StarsCollected {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Star].GetCount; }
    }

    public int DoodleBeansCollected {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.DoodleBean].GetCount; }
    }

    public int Resource1Collected {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Resource1].GetCount; }
    }

    public int Resource2Collected {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Resource2].GetCount; }
    }

    public int Resource3Collected {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Resource3].GetCount; }
    }

    /// <summary>
    /// Raw values are the long forms that SaveLevelData writes into the level's persistent data and
    /// that the reset callbacks hand back.
    /// </summary>
    public long StarsRaw {
        get { return m_CollectableStore[(int)eCollectableStoreType.Star].GetRawValue; }
    }

    public long BlueCoinsRaw {
        get { return m_CollectableStore[(int)eCollectableStoreType.BlueCoin].GetRawValue; }
    }

    public long DoodleBeansRaw {
        get { return m_CollectableStore[(int)eCollectableStoreType.DoodleBean].GetRawValue; }
    }

    /// <summary>
    /// The persistent counts feed the HUD and summaries, where they are clamped to the level's
    /// totals.
    /// </summary>
    public int DoodleBeansPeristentCount {
        get { return m_CollectableStore[(int)eCollectableStoreType.DoodleBean].GetPersistentCount; }
    }

    public int StarsPeristentCount {
        get { return m_CollectableStore[(int)eCollectableStoreType.Star].GetPersistentCount; }
    }

    /// <summary>
    /// Banked counts come from the values the slots hold after LevelCheckPoint;
    /// ShowLostRewardsPopup uses BankedStars.
    /// </summary>
    public int BankedCoins {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Coin].GetBankedCount; }
    }

    public int BankedBlueCoins {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.BlueCoin].GetBankedCount; }
    }

    public int BankedStars {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Star].GetBankedCount; }
    }

    public int BankedDoodleBeans {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.DoodleBean].GetBankedCount; }
    }

    public int BankedResource1 {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Resource1].GetBankedCount; }
    }

    public int BankedResource2 {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Resource2].GetBankedCount; }
    }

    public int BankedResource3 {
        get { return (ObscuredInt)m_CollectableStore[(int)eCollectableStoreType.Resource3].GetBankedCount; }
    }
    #endregion

    #region Coin Mode

    /// <summary>
    /// RestartButton calls this before ResumeGame, which then restores the slots from their
    /// checkpoint.
    /// </summary>
    public void ResetItemsCollected() {
        for (int index = 0; index < m_CollectableStore.Length; index++) {
            m_CollectableStore[index].Reset();
        }
    }

    /// <summary>
    /// The model type name must exactly match an eCollectableStoreType member, or Enum.Parse throws
    /// ArgumentException. With the coin multiplier boost active and an amount of 3, the loop runs
    /// for i = 1 and 2, so one coin counts three times; an amount of 1 or less adds nothing extra.
    /// </summary>
    public void Collect(FFPickupModel lPickup) {
        eCollectableStoreType pickupType = (eCollectableStoreType)Enum.Parse(typeof(eCollectableStoreType), lPickup.ModelType.Name);

        m_CollectableStore[(int)pickupType].Collect(lPickup);
        if (lPickup.ModelType.Name == "Coin" && BoostManager.Instance.CoinMultiplier.BoostActive) {
            for (int i = 1; i < BoostManager.Instance.CoinMultiplier.CoinMultiplierAmount; i ++) {
                m_CollectableStore[(int)pickupType].Collect(lPickup);
            }
        }

    }

    /// <summary>
    /// A null or empty name is logged and ignored, but an unknown name throws from Enum.Parse. The
    /// index is passed on to that slot's Collect.
    /// </summary>
    public void Collect(int lIndex, string lCollectableName) {
        if(String.IsNullOrEmpty(lCollectableName)) {
            Debug.LogError("[GameController] Collectable name is null or empty");
            return;
        }
        eCollectableStoreType pickupType = (eCollectableStoreType)Enum.Parse(typeof(eCollectableStoreType), lCollectableName);
        m_CollectableStore[(int)pickupType].Collect(lIndex);
    }

    /// <summary>
    /// Records the current ambient clip for ResetAmbientToCheckpoint and banks every slot.
    /// </summary>
    public void LevelCheckPoint() {
        SetCheckpointAmbient(AudioControllerNew.Instance.CurrentAudioClip);

        for (int index = 0; index < m_CollectableStore.Length; index++) {
            m_CollectableStore[index].Bank();
        }
    }

    /// <summary>
    /// ResumeGame calls this so each slot goes back to its last banked state.
    /// </summary>
    public void LevelCheckPointReset() {
        for (int index = 0; index < m_CollectableStore.Length; index++) {
            m_CollectableStore[index].Restore();
        }
    }

    /// <summary>
    /// The reset callbacks supply persistent slots with the level's saved raw values, or 0 when no
    /// level field is set; blue coins always start from 0.
    /// </summary>
    public long CallbackReset_Stars() {
        if (GeneratedTrackManager.Instance.CurrentLevelField != null) {
            return GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.RawStarsCollected;
        }

        return 0;
    }

    public long CallbackReset_DoodleBeans() {
        if (GeneratedTrackManager.Instance.CurrentLevelField != null) {
            return GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.RawDoodleBeansCollected;
        }
        return 0;
    }

    public long CallbackReset_BlueCoins() {
        return 0;
    }

    /// <summary>
    /// The update callbacks ignore their argument, re-read the slot total and push it to the level
    /// HUD only when one has been pushed.
    /// </summary>
    public void CollectUpdate_Coins(int lCoins) {
        if (m_LevelHUD != null) {
            m_LevelHUD.ShowCoins(CoinsCollected);
        }
    }

    public void CollectUpdate_BlueCoins(int lBlueCoins) {
        if (m_LevelHUD != null) {
            m_LevelHUD.ShowBlueCoins(BlueCoinsCollected);
        }
    }

    /// <summary>
    /// Clamps the shown count to the level's total: 12 persistent stars with StarsInLevel 10 shows
    /// 10. With no level field the count is shown unclamped.
    /// </summary>
    public void CollectUpdate_Stars(int lValue) {
        if (m_LevelHUD != null)
        {
            // make sure we don't display more then whats in the level
            if (GeneratedTrackManager.Instance.CurrentLevelField != null && StarsPeristentCount > GeneratedTrackManager.Instance.CurrentLevelField.Meta.StarsInLevel) {
                m_LevelHUD.ShowStars(GeneratedTrackManager.Instance.CurrentLevelField.Meta.StarsInLevel);
            } else {
                m_LevelHUD.ShowStars(StarsPeristentCount);
            }
        }
    }

    public void CollectUpdate_DoodleBeans(int lValue) {
        if (m_LevelHUD != null) {
            // make sure we don't display more then whats in the level
            if (GeneratedTrackManager.Instance.CurrentLevelField != null && DoodleBeansPeristentCount > GeneratedTrackManager.Instance.CurrentLevelField.Meta.DoodleBeanInLevel) {
                m_LevelHUD.ShowDoodleBeans(GeneratedTrackManager.Instance.CurrentLevelField.Meta.DoodleBeanInLevel);
            } else {
                m_LevelHUD.ShowDoodleBeans(DoodleBeansPeristentCount);
            }
        }
    }

    public void CollectUpdate_Resource1(int lResource1) {
        if(m_LevelHUD != null) {
            m_LevelHUD.ShowResource1(Resource1Collected);
        }
    }

    public void CollectUpdate_Resource2(int lResource2) {
        if (m_LevelHUD != null) {
            m_LevelHUD.ShowResource2(Resource2Collected);
        }
    }

    public void CollectUpdate_Resource3(int lResource3) {
        if(m_LevelHUD != null) {
            m_LevelHUD.ShowResource3(Resource3Collected);
        }
    }

    /// <summary>
    /// The level HUD takes precedence; the boss HUD gets the text only when no level HUD has been
    /// pushed.
    /// </summary>
    public void SetLevelHUDShieldText(int lShieldsLeft) {
        if (m_LevelHUD != null) {
            m_LevelHUD.SetShieldText(lShieldsLeft);      
        }
        else if (m_BossHUD != null) {
            m_BossHUD.SetShieldText(lShieldsLeft);
        }
    }

    #endregion

    bool m_IntroUseTransporter;
    bool m_OutroUseTransporter;

    CollectableStore[] m_CollectableStore;
    StoreManagerSystem.StoreItem m_ContinueStoreItem;
    bool m_ShowContinueButton = true;

    #region HUD UI
    Game.UI.ShipHUD m_ShipHUD = null;
    Game.UI.LevelHUD m_LevelHUD = null;
    Game.UI.BossHUD m_BossHUD = null;
    Game.UI.LevelSummary m_LevelSummaryScreen = null;
    Game.UI.BossSummary m_BossSummary = null;
    Game.UI.LevelStartScreen m_LevelStartScreen = null;
    Game.UI.RestartScreen m_RestartScreen = null;
    Game.UI.RestartPopup m_RestartPopup = null;
    Game.UI.LostRewardsPopup m_LostRewardsPopup = null;
    Game.UI.EndOfLevelScreen m_EndOfLevelScreen = null;

    /// <summary>
    /// m_TimeToCompleteLevel grows by scaled delta in Update during LevelGameplay;
    /// m_DeathsDuringLevel grows with each restart screen.
    /// </summary>
    ObscuredFloat m_TimeToCompleteLevel = 0;
    ObscuredInt m_DeathsDuringLevel = 0;
    ObscuredInt m_LevelsStartedInCurrentSession = 0;
    ObscuredInt m_LevelsCompletedInCurrentSession = 0;
    ObscuredFloat m_TimePlayedOnLastMinimize = 0;

    AudioClip    m_LevelStartAmbientAudio;
    AudioClip    m_CheckpointAmbientAudio;

    /// <summary>
    /// Does nothing without a current level field. RunEndedEarly is "No" when the level finished
    /// and "Yes" otherwise.
    /// </summary>
    public void LogRunStatsMetric(bool lLevelFinished) {
        if (GeneratedTrackManager.Instance.CurrentLevelField == null) {
            return;
        }

        ValvadorMetrics.LogEventWithParameters("RunStats",
                                            new Dictionary<string, string>{
                                                { "RunLevel", GeneratedTrackManager.Instance.CurrentLevelField.Meta.Name},
                                                { "RunCurrencyA", CoinsCollected.ToString()},
                                                { "RunCurrencyB", DoodleBeansCollected.ToString()},
                                                { "RunCurrencyC", StarsCollected.ToString()},
                                                { "RunEndedEarly", lLevelFinished ? "No" : "Yes"},
                                                { "RunDeathCount", m_DeathsDuringLevel.ToString()}
                                            });
    }

    /// <summary>
    /// A null sector is ignored. Rewards go out only while RewardGivenOut is false, so a sector
    /// with two rewards pays both on the first call and nothing afterwards. Missing items are
    /// logged and skipped, and the flag is set even when the sector has no rewards.
    /// </summary>
    public void RewardPlayerAtEndOfSector(Sector lSector) {
        if (lSector == null) {
            return;
        }

        if (!lSector.PersistentData.RewardGivenOut && lSector.SectorRewardLength > 0) {
            for (int rewardIndex = 0; rewardIndex < lSector.SectorRewardLength; rewardIndex++) {
                RewardItem rewardItem = lSector.GetSectorRewardItem(rewardIndex);
                if (rewardItem != null) {
                    rewardItem.GiveReward("Sector Reward");
                } else {
                    Debug.LogError("Unable to find sector reward item at index: " + rewardIndex);
                }
            }
        }

        lSector.PersistentData.RewardGivenOut = true;
        UpdateCurrencyUI();
    }

    /// <summary>
    /// Does nothing without a current level field. On the first completion, DateFirstCompleted is
    /// stamped and the metrics are logged before the death counter is zeroed below, so
    /// RunsToLevelComplete reports the deaths up to this completion. A first completion of the
    /// sector's last level also hides the end-of-level continue button.
    /// </summary>
    public void SaveLevelData() {
        if (GeneratedTrackManager.Instance.CurrentLevelField == null) {
            return;
        }

        if(!GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.LevelComplete) {
            GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.DateFirstCompleted = DateTime.Now.Ticks;
            LogFirstCompletionMetrics();
            if(GeneratedTrackManager.Instance.CurrentLevelField.IsLastInSector) {
                m_ShowContinueButton = false;
            }
        }

        GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.RawDoodleBeansCollected = DoodleBeansRaw;
        GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.RawStarsCollected = StarsRaw;
        GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.LevelComplete = true;
        GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.DateLastCompleted = DateTime.Now.Ticks;
        GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.NumberOfTimesCompleted++;
        //Reset deaths on complete
        GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.NumberOfDeathsSinceLastComplete = 0;

        // Level data is saved before the player totals are re-read, so LevelManager's totals
        // include this completion.
        GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.SaveChanges();

        m_PlayersStarsCollected = LevelManager.Instance.PlayersStars;
        m_PlayersDoodleBeansCollected = LevelManager.Instance.PlayersDoodleBeans;

        #region Transfer to persistant user
        // Each currency is incremented by this run's count rather than set, so running this twice
        // for one run credits it twice.
        SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud("Currency_Coins", CoinsCollected);
        SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud("Currency_Gems", BlueCoinsCollected);
        SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud("Resource1", Resource1Collected);
        SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud("Resource2", Resource2Collected);
        SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud("Resource3", Resource3Collected);
        SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud("BeansCollectedSinceShip", DoodleBeansCollected);
        SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud("StarsCollectedSinceShip", StarsCollected);

        //Don't update Leaderboard here
        #endregion
    }

    /// <summary>
    /// Days count from the previous level's first completion, stored as ticks, and are 0 when there
    /// is no previous level or it was never completed. For time, 125.7 seconds gives 2 minutes and
    /// 5 seconds and is logged as "2:5", since seconds are not zero-padded.
    /// </summary>
    void LogFirstCompletionMetrics() {
        if (GeneratedTrackManager.Instance.CurrentLevelField == null) {
            return;
        }

        LevelField prevLevelField = GeneratedTrackManager.Instance.CurrentLevelField.Prev;

        int daysSinceComplete = 0;
        if(prevLevelField != null && prevLevelField.PersistentData.DateFirstCompleted > 0) {
            daysSinceComplete = (DateTime.Now - new DateTime(prevLevelField.PersistentData.DateFirstCompleted)).Days;
        }

        int timeMinutes = (int)(m_TimeToCompleteLevel / 60);
        int timeSeconds = (int)(m_TimeToCompleteLevel % 60);

        ValvadorMetrics.LogEventWithParameters("LevelComplete",
                                            new Dictionary<string, string>{
                                                { "LevelCompleted", GeneratedTrackManager.Instance.CurrentLevelField.Meta.Name},
                                                { "RunsToLevelComplete", GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.NumberOfDeathsSinceLastComplete.ToString()},
                                                { "DaysSinceLevelComplete", daysSinceComplete.ToString()},
                                                { "TimeToLevelComplete", timeMinutes.ToString() + ":" + timeSeconds.ToString()}
                                            });
    }

    /// <summary>
    /// Bean and star persistent counts are clamped to the level's totals before display. Without a
    /// level field, the level totals are passed as 0 and both clamped values stay 0, since the
    /// clamp runs only inside the level branch.
    /// </summary>
    public void StartLevelSummaryUI() {
        if (UIManager.Instance != null) {
            m_LevelSummaryScreen = UIManager.Instance.Push<Game.UI.LevelSummary>();
            if (m_LevelSummaryScreen != null)
            {
                int junkScore = 0;
                int spawnedJunkTotalScore = 0;
                if (GeneratedTrackManager.Instance.CurrentLevelField != null)
                {
                    //Make sure we only display how much junk is in the level, cause of restart.
                    //Cause of restart we also have the option to collect all the junk in the first run.
                    if (DoodleBeansPeristentCount > GeneratedTrackManager.Instance.CurrentLevelField.Meta.DoodleBeanInLevel)
                    {
                        junkScore = GeneratedTrackManager.Instance.CurrentLevelField.Meta.DoodleBeanInLevel;
                    }
                    else
                    {
                        junkScore = DoodleBeansPeristentCount;
                    }

                    //Make sure we only display how much junk is in the level, cause of restart.
                    //Cause of restart we also have the option to collect all the junk in the first run.
                    if (StarsPeristentCount > GeneratedTrackManager.Instance.CurrentLevelField.Meta.StarsInLevel)
                    {
                        spawnedJunkTotalScore = GeneratedTrackManager.Instance.CurrentLevelField.Meta.StarsInLevel;
                    }
                    else
                    {
                        spawnedJunkTotalScore = StarsPeristentCount;
                    }

                    m_LevelSummaryScreen.SetText(CoinsCollected,
                                                 BlueCoinsCollected,
                                                 GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.DoodleBeansCollectedCount,
                                                 junkScore,
                                                 GeneratedTrackManager.Instance.CurrentLevelField.Meta.DoodleBeanInLevel,
                                                 Resource1Collected,
                                                 Resource2Collected,
                                                 Resource3Collected,
                                                 GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.StarsCollectedCount,
                                                 spawnedJunkTotalScore,
                                                 GeneratedTrackManager.Instance.CurrentLevelField.Meta.StarsInLevel);
                }
                else
                {
                    m_LevelSummaryScreen.SetText(CoinsCollected,
                                                 BlueCoinsCollected,
                                                 0,
                                                 junkScore,
                                                 0,
                                                 Resource1Collected,
                                                 Resource2Collected,
                                                 Resource3Collected,
                                                 0,
                                                 spawnedJunkTotalScore,
                                                 0);
                }
            }
        }
    }

    /// <summary>
    /// Clamps the bean count to DoodleBeanInLevel, for example 30 collected with 25 in the level
    /// shows 25, and passes the level total, or 0 without a level field, to the boss summary.
    /// </summary>
    public void StartBossSummaryUI() {
        m_BossSummary = UIManager.Instance.Push<Game.UI.BossSummary>();

        int junkScore = 0;
        //Make sure we only display how much junk is in the level, cause of restart.
        //Cause of restart we also have the option to collect all the junk in the first run.
        if (DoodleBeansPeristentCount > GeneratedTrackManager.Instance.CurrentLevelField.Meta.DoodleBeanInLevel)
        {
            junkScore = GeneratedTrackManager.Instance.CurrentLevelField.Meta.DoodleBeanInLevel;
        }
        else
        {
            junkScore = DoodleBeansPeristentCount;
        }

        if (m_BossSummary != null)
        {
            if (GeneratedTrackManager.Instance.CurrentLevelField != null)
            {
                m_BossSummary.SetText(junkScore, GeneratedTrackManager.Instance.CurrentLevelField.Meta.DoodleBeanInLevel);
            }
            else
            {
                m_BossSummary.SetText(junkScore, 0);
            }
        }

        //Stars
        int spawnedJunkTotalScore = 0;
        //Make sure we only display how much junk is in the level, cause of restart.
        //Cause of restart we also have the option to collect all the junk in the first run.
        if (StarsPeristentCount > GeneratedTrackManager.Instance.CurrentLevelField.Meta.StarsInLevel)
        {
            spawnedJunkTotalScore = GeneratedTrackManager.Instance.CurrentLevelField.Meta.StarsInLevel;
        }
        else
        {
            spawnedJunkTotalScore = StarsPeristentCount;
        }

    }

    /// <summary>
    /// Boss levels use the boss summary and all others use the level summary, so the matching
    /// Start*SummaryUI call must come first or the field is still null.
    /// </summary>
    public void ShowLevelSummaryPopup() {
        if (GeneratedTrackManager.Instance.CurrentLevelField == null) {
            m_LevelSummaryScreen.DisplayPopup();
        }
        else {
            if (GeneratedTrackManager.Instance.CurrentLevelField.Meta.LevelType != LevelType.Boss)
            {
                m_LevelSummaryScreen.DisplayPopup();
            }
            else
            {
                m_BossSummary.DisplayPopup();
            }
        }
    }

    /// <summary>
    /// Each restart screen counts one death for the RunStats metric.
    /// </summary>
    public void StartRestartScreen() {
        m_DeathsDuringLevel++;
        m_RestartScreen = UIManager.Instance.Push<Game.UI.RestartScreen>();
    }

    /// <summary>
    /// Replaces the top screen with the restart popup and fetches the current continue item before
    /// its buttons are set up. With an active checkpoint, an active CheckpointFlag boost gives a
    /// free continue and otherwise a paid one priced from cost item 0; with no checkpoint only
    /// restart is offered.
    /// </summary>
    public void StartRestartPopup() {
        if (UIManager.Instance != null) {
            UIManager.Instance.Pop();
            m_RestartPopup = UIManager.Instance.Push<Game.UI.RestartPopup>();
            GetRestartStoreItem();
            if (m_RestartPopup != null) {
                int currentCoins;
                User.Instance.GetSetting("Currency_Coins", out   currentCoins);
                m_RestartPopup.SetCoinsText(currentCoins);

                int currentBlueCoins;
                User.Instance.GetSetting("Currency_Gems", out   currentBlueCoins);
                m_RestartPopup.SetBlueCoinsText(currentBlueCoins);
                if (PlayerController.Instance.CheckpointActive) {
                    if (!BoostManager.Instance.CheckpointFlag.BoostActive) {
                        m_RestartPopup.SetupCoinContinueButton(m_ContinueStoreItem.GetCostItem(0).GetAmount,
                                                                (Resources.Load(m_ContinueStoreItem.GetCostItem(0).Get2DPrefabPath, typeof(GameObject))) as GameObject);
                    }
                    else {
                        m_RestartPopup.SetupFreeContinueButton();
                    }
                }
                else {
                    m_RestartPopup.SetupRestartButton();
                }
            }
        }
    }

    /// <summary>
    /// "d2" pads to two digits, so m_ContinueCount 0 gives "Continue00", 3 gives "Continue03" and
    /// 12 gives "Continue12".
    /// </summary>
    public void GetRestartStoreItem() {
        Storefront continuesStore = ZenveVio.Singleton<StoreDataManager>.Instance.GetStorefront("Continues");
        m_ContinueStoreItem = continuesStore.GetStoreItem(String.Format("Continue{0}", m_ContinueCount.ToString("d2")));
    }

    /// <summary>
    /// Starts the purchase with null callbacks and logs where it came from; this method does not
    /// resume play, ContinuePurchaseComplete does.
    /// </summary>
    public void SaveMeWithCoins() {
        m_ContinueStoreItem.Purchase(null, null);
        m_ContinueStoreItem.LogPurchaseStarted_Location("ContinueScreen");
    }

    public void FreeContinue() {
        ResumeGame();
    }

    public void InstantRestartPopup() {
        PlayerController.Instance.CancelRestartPopupInvoke();
        StartRestartPopup();
    }

    /// <summary>
    /// Hides screen effects, turns boosts off, resets every collected slot and then resumes from
    /// the checkpoint through ResumeGame.
    /// </summary>
    public void RestartButton() {
        ScreenEffects.Instance.HideAllScreenEffects();
        BoostManager.Instance.TurnOffAllBoosts(false);
        ResetItemsCollected();
        ResumeGame();
    }

    /// <summary>
    /// Moves the checkpoint back to the level start, restores the start ambient and resets the
    /// continue price before the full restart.
    /// </summary>
    public void RestartFromAfterCheckpoint() {
        PlayerController.Instance.ResestCheckpointToStart();
        SetCheckpointAmbient(m_LevelStartAmbientAudio);

        // Restart resets continue count
        m_ContinueCount = 0;
        RestartButton();
    }

    /// <summary>
    /// Resumes first, then steps the continue price, capped at the storefront's last index: with
    /// three items the count goes 0, 1, 2 and stays at 2.
    /// </summary>
    public void ContinuePurchaseComplete() {
        ResumeGame();
        if (m_ContinueCount < ZenveVio.Singleton<StoreDataManager>.Instance.GetStorefront("Continues").StoreItemArrayLength- 1) {
            m_ContinueCount++;
        }
    }

    /// <summary>
    /// Does not change game state. It flags the restart, resumes the player, restores every slot to
    /// its checkpoint, rebuilds shield UI on whichever HUD exists, unpauses music and counts one
    /// revival for missions.
    /// </summary>
    void ResumeGame() {
        // Restart game flags
        m_HasRestatedLevel = true;
        PlayerController.Instance.SaveMeResumeGame();

        LevelCheckPointReset();

        if (m_LevelHUD != null) {
            m_LevelHUD.HideCollectedGridItems();
            m_LevelHUD.SetupShieldUI(PlayerController.Instance.ShieldCount);
        } 
        else if (m_BossHUD != null)
        {
            m_BossHUD.SetupShieldUI(PlayerController.Instance.ShieldCount);
        }
        MusicBehaviour.Instance.PauseMusic(false);

        MissionManager.Instance.IncrementMissionScore (Mission.EObjectiveType.k_triggerRevivals, 1);
    }

    /// <summary>
    /// Returns false without touching the UI when there is nothing to lose: StarsCollected when
    /// continuing from pause, BankedStars otherwise. The paid branch reads m_ContinueStoreItem, so
    /// GetRestartStoreItem must have run earlier.
    /// </summary>
    public bool ShowLostRewardsPopup(bool lIsContinueFromPause, bool lIsPaidForContinue) {
        // NOTE: If we're continuing from pause we don't want to run the pop-up if we have no stars to lose
        //       If we're doing a restart, we don't need to show it if we don't lose stars on checkpoint
        if((lIsContinueFromPause == true && StarsCollected <= 0) || (lIsContinueFromPause != true && BankedStars <= 0)) {
            return false;
        }

        UIManager.Instance.Pop();
        m_LostRewardsPopup = UIManager.Instance.Push<Game.UI.LostRewardsPopup>();

        if (lIsContinueFromPause) {
            m_LostRewardsPopup.SetText(StarsCollected);
            m_LostRewardsPopup.ActivatePauseContinue();
        }
        else {
            m_LostRewardsPopup.SetText(BankedStars);

            if (lIsPaidForContinue) {
                m_LostRewardsPopup.ActivatePaidContinue(m_ContinueStoreItem.GetCostItem(0).GetAmount,
                                                        (Resources.Load(m_ContinueStoreItem.GetCostItem(0).Get2DPrefabPath, typeof(GameObject))) as GameObject);
            }
            else {
                m_LostRewardsPopup.ActivateFreeContinue();
            }
        }

        return true;
    }

    private void SetCheckpointAmbient(AudioClip m_CurrentAmbient) {
        m_CheckpointAmbientAudio = m_CurrentAmbient;
    }

    /// <summary>
    /// Plays the clip recorded at the last checkpoint, or the level start clip after
    /// RestartFromAfterCheckpoint.
    /// </summary>
    public void ResetAmbientToCheckpoint() {
        AudioControllerNew.Instance.PlayAmbientNow(m_CheckpointAmbientAudio);
    }

    /// <summary>
    /// Pushes the ship HUD and fills its currency text before the message manager gets a chance to
    /// show a queued message over it.
    /// </summary>
    public void StartShipHUD() {
        m_ShipHUD = UIManager.Instance.Push<Game.UI.ShipHUD>();
        UpdateShipHUD();
        // The ship hub is the message space "MainMenu": each return to it is a visit, which may show a queued message.
        MessageScreens.MessageManager lMessages = MessageScreens.MessageManager.Instance;
        if (lMessages != null) {
            lMessages.SetTutorialComplete(tutorialComplete);
            lMessages.MarkSpaceAsVisited("MainMenu");
            lMessages.TryShowMessage("MainMenu");
        }
    }

    /// <summary>
    /// A missing ship HUD makes this a no-op; coins and gems are re-read from the user settings on
    /// each call.
    /// </summary>
    public void UpdateShipHUD() {
        if (m_ShipHUD == null) {
            return;
        }
        int currentCoins;
        User.Instance.GetSetting("Currency_Coins", out currentCoins);
        m_ShipHUD.SetCoinsText(currentCoins);

        int currentBlueCoins;
        User.Instance.GetSetting("Currency_Gems", out currentBlueCoins);
        m_ShipHUD.SetBlueCoinsText(currentBlueCoins);
    }

    /// <summary>
    /// Check that shop HUD exists before hiding ship buttons.
    /// </summary>
    public void PreventShipHUDInput() {
        if (m_ShipHUD == null) {
            return;
        }

        m_ShipHUD.DisableButtons();
    }

    /// <summary>
    /// Check that shop HUD exists before showing ship buttons.
    /// </summary>
    public void AllowShipHUDInput() {
        if (m_ShipHUD == null) {
            return;
        }

        m_ShipHUD.EnableButtons();
    }

    public void UpdateLostRewardsHUD() {
        if (m_LostRewardsPopup == null) {
            return;
        }
        int currentCoins;
        User.Instance.GetSetting("Currency_Coins", out currentCoins);
        m_LostRewardsPopup.SetCoinsText(currentCoins);

        int currentBlueCoins;
        User.Instance.GetSetting("Currency_Gems", out currentBlueCoins);
        m_LostRewardsPopup.SetBlueCoinsText(currentBlueCoins);
    }

    public void UpdateRestartHUD() {
        if (m_RestartPopup == null) {
            return;
        }
        int currentCoins;
        User.Instance.GetSetting("Currency_Coins", out currentCoins);
        m_RestartPopup.SetCoinsText(currentCoins);

        int currentBlueCoins;
        User.Instance.GetSetting("Currency_Gems", out currentBlueCoins);
        m_RestartPopup.SetBlueCoinsText(currentBlueCoins);
    }

    /// <summary>
    /// Each refresh is a no-op when its screen has not been pushed, so this is safe to call from
    /// any state.
    /// </summary>
    public void UpdateCurrencyUI() {
        UpdateShipHUD();
        UpdateLostRewardsHUD();
        UpdateRestartHUD();
    }

    public void StartLevelStartScreenTween() {
        m_LevelStartScreen.ShowBanner();
    }

    /// <summary>
    /// Seeds the HUD with current counts and the level's bean and star totals, or 0 for both totals
    /// when no level field is set.
    /// </summary>
    public void StartLevelHUD() {
        m_LevelHUD = UIManager.Instance.Push<Game.UI.LevelHUD>();
        if (GeneratedTrackManager.Instance.CurrentLevelField != null) {
            m_LevelHUD.InitialSetup(DoodleBeansPeristentCount, 
                                    GeneratedTrackManager.Instance.CurrentLevelField.Meta.DoodleBeanInLevel, 
                                    CoinsCollected, 
                                    Resource1Collected, 
                                    BlueCoinsCollected, 
                                    GeneratedTrackManager.Instance.CurrentLevelField.Meta.StarsInLevel);
        }
        else {
            m_LevelHUD.InitialSetup(DoodleBeansPeristentCount, 0, CoinsCollected, Resource1Collected, BlueCoinsCollected, 0);
        }
    }

    public void StartBossHUD() {
        m_BossHUD = UIManager.Instance.Push<Game.UI.BossHUD>();
        m_BossHUD.InitialSetup();
    }

    /// <summary>
    /// Continue shows only when a next level exists in an unlocked sector, the current level is not
    /// a boss level, and m_ShowContinueButton is still true. With no current level field every
    /// check is skipped, so continue stays visible.
    /// </summary>
    public void StartEndOfLevelScreen() {
        bool showContinue = true;

        LevelField currentLevelField = null;

        //When getting to the end via killswitch currentField is null.
        if(GeneratedTrackManager.Instance.CurrentLevelField != null) {
            currentLevelField = GeneratedTrackManager.Instance.CurrentLevelField;
        }

        if(currentLevelField != null) {
            LevelField nextLevelField = currentLevelField.Next;

            //Is this the end of the sector, or beyond it?
            if (nextLevelField == null || currentLevelField.Meta.LevelType == LevelType.Boss || !nextLevelField.Sector.PersistentData.SectorUnlocked || !m_ShowContinueButton) {
                showContinue = false;
            }
        }

        m_EndOfLevelScreen = UIManager.Instance.Push<Game.UI.EndOfLevelScreen>();
        m_EndOfLevelScreen.SetupButtonVisibility(showContinue);
    }


    /// <summary>
    /// A null item is logged and ignored. Only cost item 0 is checked: an IAP cost shows the
    /// localised IAP-unavailable notice, and any other cost shows the buy popup wired to the
    /// callback.
    /// </summary>
    public void ShowBuyNowPopup(StoreManagerSystem.StoreItem lStoreItem, Action lButtonCallback, bool lCalledFromCostFail) {
        if (lStoreItem == null) {
            Debug.LogError("[BuyNowPopup] Store item provided for setup is null.");
            return;
        }

        IAPCostItem isCostIAP = lStoreItem.GetCostItem(0) as IAPCostItem;
        if (isCostIAP != null)
        {
            Game.UI.BetaPopup betaPopup = UIManager.Instance.Push<Game.UI.BetaPopup>();
            betaPopup.InitialSetup(Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Beta_IAPUnavailable), null);
        }
        else
        {
            Game.UI.BuyNowPopup popup = UIManager.Instance.Push<Game.UI.BuyNowPopup>();
            popup.InitialSetup(lStoreItem, lButtonCallback, lCalledFromCostFail);
        }
    }
    #endregion

}
