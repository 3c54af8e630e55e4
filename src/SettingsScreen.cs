/*
 * Builds and drives the settings menu: each SettingInfo entry configured in the inspector becomes
 * one panel instantiated from m_settingPrefab under m_table, shown either as a two-state toggle or
 * as a single button. UpdateSettingsPanels either rebuilds every panel or re-skins the existing
 * ones from each setting's currentValue. Every click runs the setting's own callback first and
 * then SettingChanged, which only raises m_UpdatePanelPending, so Update refreshes the panels on
 * the next frame, after the callback has changed the state. Restore-purchase, Facebook and sign-in
 * callbacks start asynchronous work and use the same pending flag, or Update's polling, to refresh
 * the screen and show result messages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenveVio;
using BrivaRo.Store;

public class SettingsScreen : UISingletonScreen<SettingsScreen> {

    public GameObject m_settingPrefab;
    public UITable m_table;

    [UnityEngine.SerializeField]
    UILabel m_VersionLabel;
    public SettingInfo[] AllSettings;

    public Color m_enabledColour;
    public Color m_disabledColour;

    public Color m_toggleColour;

    private UILabel m_facebookSetting;

    [System.Serializable]
    public class SettingInfo {
        public string iconName;
        [UnityEngine.SerializeField][EnumFlagsAttribute(typeof(EnabledFlags))] private EnabledFlags enabledFlags;
        /// <summary>
        /// Only the Android bit is tested: flags iOS|Android = 3 gives 3 &amp; 2 = 2, so the entry
        /// is shown; iOS alone = 1 gives 1 &amp; 2 = 0, so it is hidden.
        /// </summary>
        public bool enabled { get { return (enabledFlags & EnabledFlags.Android) != 0; } }
        public bool iconIsSnug; //the icon will be a smaller size in the center of the setting panel if this is true
        /// <summary>
        /// Marks an entry whose main background is drawn in the enabled colour when currentValue is
        /// not valid.
        /// </summary>
        public bool oneShot;
        public bool subMenu; //the setting is for go into a new menu (rather than switch something off or on 
        [UILocalisation]
        public string settingName;
        [UILocalisation]
        public string buttonNameEnabled;
        [UILocalisation]
        public string buttonNameDisabled;
        [System.NonSerialized]
        public bool oneShotActivated; //the button should be a tick if this is true
        public EventDelegate onClick;
        /// <summary>
        /// Read as a bool to pick the background colours, the button text and the toggle state;
        /// when it is not valid those steps fall back to defaults.
        /// </summary>
        public PropertyReference currentValue;

        [System.NonSerialized]
        public bool greyedOutToggle;
        public bool availableInPause;
        public bool m_ChinaBuild;

        enum EnabledFlags
        {
            iOS = 1 << 0,
            Android = 1 << 1,
            Webplayer = 1 << 2
        }
    }

    protected override string m_ScreenName {
        get { return "Settings"; }
    }

    public override void ShowMenu()
    {
        // One-shot ticks last only for one opening of the menu, so every entry is cleared before
        // the panels are built.
        for(int i = 0; i < AllSettings.Length; ++i)
        {
            SettingInfo iSetting = AllSettings[i];
            iSetting.oneShotActivated = false;
        }

        // Started by name because HideMenu stops it by name, and Unity's string overload of
        // StopCoroutine only stops coroutines that were started with a string.
        StartCoroutine("CheckForControllers");
        base.ShowMenu();
    }

    public override void ShowMenu_InvokeNextFrame()
    {
        base.ShowMenu_InvokeNextFrame();
        // A full rebuild, since HideMenu destroyed the previous panels.
        UpdateSettingsPanels(true);

        // Scheduled after the rebuild so the scroll reset works on the new panels rather than on
        // the ones just destroyed.
        this.InvokeFrameFF("ResetScroll", 1);
    }

    public void ResetScroll()
    {
        m_table.GetComponent<FFGrid>().ResetPosition();
    }

    public override void HideMenu()
    {
        base.HideMenu();
        StopCoroutine("CheckForControllers");
        // Destroys every panel so the next ShowMenu starts from an empty table.
        Generic.DestroyChildren(m_table.gameObject);
    }

    /// <summary>
    /// Counts the entries whose Android flag is set; UpdateSettingsPanels compares this with the
    /// number of existing children to decide whether they can be reused.
    /// </summary>
    int GetNumPanelsEnabled() {
        int lCount = 0;
        for(int i = 0; i < AllSettings.Length; ++i) {
            if(AllSettings[i].enabled == true)
                lCount++;
        }
        return lCount;
    }

    /// <summary>
    /// With rebuild false, panels are reused by child index and only their text, colours and
    /// callbacks are refreshed. If the child count differs from the enabled count (for example 5
    /// enabled against 4 children), a rebuild is forced instead.
    /// </summary>
    public void UpdateSettingsPanels(bool rebuild)
    {
        if(m_table.transform.childCount != GetNumPanelsEnabled())
            rebuild = true;
        if(rebuild == true)
            Generic.DestroyChildren(m_table.gameObject);

        // Counts every enabled entry, including the ones skipped later for pause or restore, and
        // is used as the child index when panels are reused.
        int activePanelNo = -1;
        for(int i = 0; i < AllSettings.Length; ++i)
        {
            SettingInfo iSetting = AllSettings[i];
            if(!iSetting.enabled)
                continue;

            activePanelNo++;

            // Outside the main menu, only entries flagged availableInPause get a panel.
            if(SingletonMonoBehaviour<GameController>.Instance.state != GameController.State.MainMenu && !iSetting.availableInPause)
                continue;

            // All three achievement icon names are normalised to the Google Play icon. The rewrite
            // is stored on the SettingInfo itself, and the label switches between LogOut and Login
            // according to the current sign-in state.
            if(iSetting.iconName == "##GAMECENTER##" || iSetting.iconName == "GooglePlay_icon" || iSetting.iconName == "ButtonIcon_GameCenter")
            {
                iSetting.iconName = "GooglePlay_icon";
                if(SingletonMonoBehaviour<FFAchievementManager>.Instance.LoggedIn == true)
                    iSetting.settingName = "LogOut";
                else
                    iSetting.settingName = "Login";
            }

            // The restore-purchases entry never gets a panel, although it still counts toward
            // activePanelNo.
            if (iSetting.iconName == "Icon_Restore_Purchases")
                continue;

            GameObject lSettingGO;
            if(rebuild == true)
            {
                lSettingGO = Instantiate(m_settingPrefab) as GameObject;
                Generic.ObjectAttach(lSettingGO.transform, m_table.transform);
            }
            else
                lSettingGO = m_table.transform.GetChild(activePanelNo).gameObject;

            lSettingGO.SetActive(true);

            SettingsPanel sp = lSettingGO.GetComponent<SettingsPanel>();
            sp.name.text = Singleton<LocalisationManager>.Instance.GetLocalisation(iSetting.settingName);

            // The achievement icon is reset to white, presumably so it shows in its own colours
            // rather than a tint left from earlier.
            if(iSetting.iconName == "##GAMECENTER##" || iSetting.iconName == "GooglePlay_icon" || iSetting.iconName == "ButtonIcon_GameCenter")
            {
                sp.icon.color = Color.white;
                sp.iconSnug.color = Color.white;
            }

            SingletonMonoBehaviour<UI>.Instance.SetSprite(sp.icon, iSetting.iconName);
            SingletonMonoBehaviour<UI>.Instance.SetSprite(sp.iconSnug, iSetting.iconName);
            sp.icon.gameObject.SetActive(!iSetting.iconIsSnug);
            sp.iconSnug.gameObject.SetActive(iSetting.iconIsSnug);

            // This delegate is added after the setting's own onClick, so the refresh that
            // SettingChanged requests sees the state the callback has just changed.
            EventDelegate ed = new EventDelegate(this, "SettingChanged");
            ed.parameters[0].value = iSetting;
            if(iSetting.onClick.parameters.Length != 1)
                Debug.LogError("Expected setting callback to have an argument for passing the SettingInfo object");
            // Every callback receives its own SettingInfo as the single argument, which is how
            // FFAchievementManagerCallback can grey out the entry that was clicked.
            iSetting.onClick.parameters[0] = new EventDelegate.Parameter(iSetting);
            // Both click lists are cleared before delegates are added, because panels reused
            // without a rebuild still hold the delegates from the previous pass.
            sp.toggle.onClick.Clear();
            sp.button.onClick.Clear();

            // Different enabled and disabled labels mark a two-state setting shown as a toggle;
            // identical labels mark an action shown as a plain button.
            if(iSetting.buttonNameDisabled != iSetting.buttonNameEnabled)
            {
                if(iSetting.currentValue == null)
                    Debug.LogError("Setting doesn't have currentValue setup to get and set it's current state. Setting:" + iSetting.settingName);

                sp.button.gameObject.SetActive(false);
                sp.toggle.gameObject.SetActive(true);

                sp.toggle.onClick.Add(iSetting.onClick);
                sp.toggle.onClick.Add(ed);

                sp.toggle.isEnabled = !iSetting.greyedOutToggle;
            }
            else
            {
                sp.button.gameObject.SetActive(true);
                sp.toggle.gameObject.SetActive(false);

                // For a one-shot action that has already run, the button is hidden and the tick
                // below is shown instead; sub-menu buttons stay visible.
                if(!iSetting.subMenu)
                    sp.button.gameObject.SetActive(!iSetting.oneShotActivated); 
                sp.button.onClick.Add(iSetting.onClick);
                sp.button.onClick.Add(ed);
            }


            sp.tick.gameObject.SetActive(iSetting.oneShotActivated);

                //set the colour
            if(iSetting.currentValue.isValid)
            {
                if((bool)iSetting.currentValue.Get())
                    sp.mainBG.color = sp.buttonBG.color = m_enabledColour;
                else
                    sp.mainBG.color = sp.buttonBG.color = m_disabledColour;
            }
            else if(iSetting.oneShot || !iSetting.currentValue.isValid)
            {
                sp.mainBG.color = m_enabledColour; //default if its a one shot or an invalid setting is to have it on
                sp.buttonBG.color = m_toggleColour;
            }

                //set the button text
            if(iSetting.currentValue.isValid)
            {
                if((bool)iSetting.currentValue.Get())
                {
                    sp.buttonText.text = Singleton<LocalisationManager>.Instance.GetLocalisation(iSetting.buttonNameEnabled);
                    sp.SetToggle(true, !rebuild);
                }
                else
                {
                    sp.buttonText.text = Singleton<LocalisationManager>.Instance.GetLocalisation(iSetting.buttonNameDisabled);
                    sp.SetToggle(false, !rebuild);
                }
            }
        }

        //Display the client version number
        if(m_VersionLabel != null)
        {
            string buildNumber = BuildConfig.GetData("BuildNumber");
            if(string.IsNullOrEmpty(BuildConfig.GetData("AppVersion")) || string.IsNullOrEmpty(buildNumber))
                m_VersionLabel.gameObject.SetActive(false);
            else
            {
                m_VersionLabel.gameObject.SetActive(true);
                m_VersionLabel.text = string.Format("v{0}.{1}", BuildConfig.GetData("AppVersion"), buildNumber);
                m_VersionLabel.text += ".DEV";
            }
        }

        // Only a rebuild adds new children, so the table only needs to lay itself out again in
        // that case.
        if(rebuild)
            m_table.Reposition();

    }

    /// <summary>
    /// The argument is ignored; the refresh is deferred to Update, which runs it only while the
    /// screen is active.
    /// </summary>
    void SettingChanged(SettingInfo setting)
    {
        m_UpdatePanelPending = true;
    }

    #region Facebook
    public bool SignedInToFacebook { get { return SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.IsLoggedIn(); } }

    public void SettingsFacebookCallback(SettingInfo lSettingInfo)
    {
        if(!SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.IsLoggedIn())
        {
            // After a successful login the panels are refreshed straight away, but only if the
            // screen is still open when the callback arrives.
            SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.BeginFacebookLogin(delegate(bool lSuccess)
                {
                    if (lSuccess && IsScreenActive)
                    {
                        UpdateSettingsPanels(false);
                    }
                }, null);
        }
        else
        {
            SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.DisconnectFacebook((success) =>
            {
                if(success == true)
                {
                    // After a disconnect the refresh goes through the pending flag, and a
                    // confirmation message is shown; a failure shows an error message instead.
                    m_UpdatePanelPending = true;

                    UISingletonScreen<Message>.Instance.DisplaySimpleMessage(
                        Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Facebook.ToString()),
                        Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.LoggedOut.ToString()), null, null);
                }
                else
                {
                    UISingletonScreen<Message>.Instance.DisplaySimpleMessage(Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_Title.ToString()),Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_Facebook.ToString()), null, null);
                }
            });
        }
    }
    #endregion

    public void SettingsSoundCallback(SettingInfo lSettingInfo)
    {
        // Flips the stored flag; the panel picks up the new value through currentValue on the
        // refresh that SettingChanged queues.
        SingletonMonoBehaviour<AudioController>.Instance.sfxEnabled = !SingletonMonoBehaviour<AudioController>.Instance.sfxEnabled;
    }

    public void SettingsMusicCallback(SettingInfo lSettingInfo)
    {
        SingletonMonoBehaviour<AudioController>.Instance.musicEnabled = !SingletonMonoBehaviour<AudioController>.Instance.musicEnabled;
    }

    public void SettingsRestoreCallback(SettingInfo lSettingInfo)
    {
        // The wait panel blocks the UI until RestorePurchases answers or the user cancels. Both
        // handlers unsubscribe the cancel handler, and removing a handler that is no longer
        // subscribed from a C# event has no effect.
        SingletonMonoBehaviour<UI>.Instance.DisplayWaitPanelWithCancelButton(true);
        SingletonMonoBehaviour<UI>.Instance.OnWaitBackButtonPressed += p_CancelButtonCallback;
        IAPManager.Provider.RestorePurchases(p_RestorePurchaseCallback);
        return;
    }

    /// <summary>
    /// Marks the first entry whose settingName matches as done and queues a refresh, so its button
    /// becomes a tick until the menu is next shown; an unknown name changes nothing.
    /// </summary>
    public void ActivateOneShot(string lSettingsName)
    {
        for(int i = 0; i < AllSettings.Length; ++i)
        {
            if(AllSettings[i].settingName == lSettingsName)
            {
                AllSettings[i].oneShotActivated = true;
                m_UpdatePanelPending = true;
                break;
            }
        }
    }

    /// <summary>
    /// Closes the wait panel, then reports the result; only a successful restore marks the
    /// RestorePurchases one-shot.
    /// </summary>
    private void p_RestorePurchaseCallback(bool lResult)
    {
        SingletonMonoBehaviour<UI>.Instance.DisplayWaitPanelWithCancelButton(false);
        SingletonMonoBehaviour<UI>.Instance.OnWaitBackButtonPressed -= p_CancelButtonCallback;
        if(lResult == true)
        {
            UISingletonScreen<Message>.Instance.DisplaySimpleMessage(
                Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.RestorePurchases.ToString()),
                Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Restore_Successful.ToString()), null, null);
                ActivateOneShot("RestorePurchases");
        }
        else
        {
            UISingletonScreen<Message>.Instance.DisplaySimpleMessage(
                Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.RestorePurchases.ToString()),
                Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Restore_Failed.ToString()), null, null);
        }
    }

    private void p_CancelButtonCallback()
    {
        SingletonMonoBehaviour<UI>.Instance.DisplayWaitPanelWithCancelButton(false);
        SingletonMonoBehaviour<UI>.Instance.OnWaitBackButtonPressed -= p_CancelButtonCallback;
    }

    [System.NonSerialized]    
    public bool m_RestoringiOSTransactions;
    List<UIPanel> restorePanels;
    /// <summary>
    /// Set by click, login and restore callbacks; Update consumes it with a non-rebuilding refresh,
    /// so several requests in one frame cause only one refresh.
    /// </summary>
    bool m_UpdatePanelPending;
    void Update() {
        // While the screen is hidden nothing is processed, and a pending refresh waits until the
        // screen is shown again.
        if(IsScreenActive == false)
            return;
        if(m_UpdatePanelPending == true)
        {
            UpdateSettingsPanels(false);
            m_UpdatePanelPending = false;
        }

        if(m_RestoringiOSTransactions)
        {
            if(FFInAppPurchaseIOS.HasRestorePurchasesCompleted())
            {
                // The flag is cleared before the message is shown, so each restore outcome is
                // reported once.
                m_RestoringiOSTransactions = false;
                UISingletonScreen<Message>.Instance.DisplaySimpleMessage(
                    Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.RestorePurchases.ToString()),
                    Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Finished.ToString()), null, null);
                SingletonMonoBehaviour<UI>.Instance.DisplayPanel("Wait", false);
            }
            else if(FFInAppPurchaseIOS.HasRestorePurchasesFailed())
            {
                m_RestoringiOSTransactions = false;
                UISingletonScreen<Message>.Instance.DisplaySimpleMessage(
                    Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error.ToString()),
                    Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.NeedConnection.ToString()), null, null);
                SingletonMonoBehaviour<UI>.Instance.DisplayPanel("Wait", false);
            }
        }

        // Cloud actions are handled every frame, but only while no other screen is on top of this
        // one.
        if(TopScreen == this)
            SingletonMonoBehaviour<User>.Instance.HandleCloudAction();
    }
        

#region credits
    public void SettingsCreditsCallback(SettingInfo lSettingInfo)
    {
    }
#endregion

#region suggestion
    public void SettingsSuggestionCallback(SettingInfo lSettingInfo)
    {
    }
#endregion

#region tutorial
    public void SettingsTutorialCallback(SettingInfo lSettingInfo)
    {
        // Only a completed tutorial can be reset; the front-end character is updated and the
        // entry's button turns into a tick.
        if(SingletonMonoBehaviour<GameController>.Instance.tutorialComplete)
        {
            SingletonMonoBehaviour<GameController>.Instance.ResetTutorial();
            UiInstance.FrontendCharacterUpdate();
            ActivateOneShot("TutorialReset");
        }
    }
#endregion

#region FFAchievementManager
    public void FFAchievementManagerCallback(SettingInfo lCaller)
    {
        // While signing in, the toggle is greyed out and a refresh is queued; the sign-in callback
        // re-enables it whatever the result. If SignIn reports that the call could not start, the
        // callback is not awaited and the toggle is re-enabled straight away.
        if(SingletonMonoBehaviour<FFAchievementManager>.Instance.LoggedIn == false)
        {
            lCaller.greyedOutToggle = true;
            m_UpdatePanelPending = true;
            bool callSuccessful = SingletonMonoBehaviour<FFAchievementManager>.Instance.SignIn(delegate(bool success) {
                lCaller.greyedOutToggle = false;
                m_UpdatePanelPending = true;
                Debug.Log("FFAchievementManagerCallback result:"+success);
            });
            
            if(callSuccessful == false)
            {
                lCaller.greyedOutToggle = false;
                m_UpdatePanelPending = true;
            }
        }
        else
            SingletonMonoBehaviour<FFAchievementManager>.Instance.SignOut();
    }
#endregion


#region language
    public void SettingsLanguageCallback(SettingInfo lSettingInfo)
    {
        UISingletonScreen<LanguagePopup>.Instance.ShowMenu();
    }
#endregion


#region Debug
    public void SettingsDebugCallback(SettingInfo lSettingInfo)
    {
        MoonBug.Show();
    }
#endregion

#region Notifications
    public void SettingsNotificationsCallback(SettingInfo lSettingInfo)
    {
        //Reverse the current state of the Notificaitons...
        SingletonMonoBehaviour<GameController>.Instance.UserNotificationsEnabled = !SingletonMonoBehaviour<GameController>.Instance.UserNotificationsEnabled;
        //Update the push-server
        SingletonMonoBehaviour<GameController>.Instance.StartCoroutine(SingletonMonoBehaviour<GameController>.Instance.UpdatePushNotificaitonRegistration(0f));
    }
#endregion


#region Controller
    /// <summary>
    /// Never reset by ShowMenu, so once a controller has been seen, later runs of
    /// CheckForControllers end at once.
    /// </summary>
    bool connected = false;
    /// <summary>
    /// Polls once per second until at least one joystick name is reported, logs each name, then
    /// ends.
    /// </summary>
    IEnumerator CheckForControllers()
    {
        while(connected == false)
        {
            string[] controllers = Input.GetJoystickNames();
            if(connected == false && controllers.Length > 0)
            {
                connected = true;
                for(int i = 0; i < controllers.Length; ++i)
                {
                    Debug.Log("Joystick Connected - " + controllers[i]);
                }
            }
            else if(connected == true && controllers.Length == 0)
            {
                connected = false;
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
#endregion
}
