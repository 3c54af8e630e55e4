using System;
using System.Collections.Generic;
using System.Reflection;
using BrivaRo.Store;
using EvneDor;
using EvneDor.Facebook.SignIn;
using EvneDor.Store.Core;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using Texts = ZenveVio.Singleton<ZenveVio.LocalisationManager>;

/// <summary>
/// The settings screen's entries (language font and scale, Facebook, restore purchases, notifications, debug) and
/// placeholder labels.
/// </summary>
public class SettingsEntriesTests
{
    /// <summary>
    /// Created by the constructor; the notification and restore tests read their saved values from
    /// it.
    /// </summary>
    readonly User m_User;
    readonly GameObject m_UIRoot;
    /// <summary>
    /// These four are assigned only by BuildUI (the language popup through it too), so they stay
    /// null in tests that skip it.
    /// </summary>
    GameController m_Game;
    SettingsScreen m_Screen;
    LanguagePopup m_Languages;
    /// <summary>
    /// The message box's body label; tests read it to tell which message was shown last.
    /// </summary>
    UILabel m_MessageText;

    public SettingsEntriesTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        FacebookStandIn.Reset();
        UIScreenBase.ClearStack(true);
        // The debug test checks that tapping its row makes this true, so it must start false.
        MoonBug.Visible = false;
        m_UIRoot = new GameObject("UI Root");
        m_User = new GameObject("User").AddComponent<User>();
    }

    // What the scenes hold: the game, notifications, the settings, language and message screens on their panels,
    // the wait panel, the setting and language row prefabs, then the UI that registers them.
    void BuildUI()
    {
        m_Game = new GameObject("GameController").AddComponent<GameController>();
        // The controller stays disabled; the notifications test still uses it as the target whose
        // UserNotificationsEnabled property gives the row's current value.
        m_Game.enabled = false;
        // Set writes the private field by name; here the project id list is empty.
        new GameObject("MiderelNotificationMgr").AddComponent<MiderelNotificationMgr>().Set("m_GoogleCloudMessagingProjectIds", new string[0]);
        m_Screen = Screen<SettingsScreen>("Settings");
        m_Screen.m_table = m_Screen.gameObject.Child<UITable>("Table");
        // The settings rows are built under this table from the prefab shared with SettingsTests.
        m_Screen.m_table.gameObject.AddComponent<FFGrid>();
        m_Screen.m_settingPrefab = SettingsTests.SettingPanelPrefab();

        m_Languages = Screen<LanguagePopup>("Language");
        m_Languages.m_table = m_Languages.gameObject.Child<UITable>("Table");
        m_Languages.m_table.gameObject.AddComponent<FFGrid>();
        // The language rows are copies of this object; ChooseLanguage taps the UIButton it finds
        // in a row's children.
        m_Languages.m_languageRowPrefab = new GameObject("LanguageRow");
        m_Languages.m_languageRowPrefab.Child<UILabel>("Label");
        m_Languages.m_languageRowPrefab.Child<UIButton>("Button");

        // The message box is a popup whose script sits beside its panel, so it starts with the scene.
        Message lMessage = m_UIRoot.Child<Message>("MessageBox");
        lMessage.m_Popup = true;
        m_UIRoot.Child<UIPanel>("Message");
        lMessage.m_SimpleGroup = new GameObject("Simple");
        lMessage.m_YesNoGroup = new GameObject("YesNo");
        lMessage.m_MessageIcon = lMessage.gameObject.Child<UISprite>("Icon");
        lMessage.gameObject.Child<UILabel>("ManagedLabel MessageTitle");
        m_MessageText = lMessage.gameObject.Child<UILabel>("ManagedLabel MessageMessage");
        // The restore test gets this panel through UI.Instance.GetPanel("Wait") and checks whether
        // it is active.
        m_UIRoot.Child<UIPanel>("Wait").gameObject.Child<Transform>("BackButton");
        // Set returns the component, so the disable applies to the UI itself.
        m_UIRoot.Child<UI>("UI").Set("m_AtlasList", new UIAtlas[0]).enabled = false;
    }

    T Screen<T>(string lPanel) where T : UIScreen
    {
        // Child creates the named object under the root with the screen component; its UIPanel is
        // added afterwards on the same object.
        T lScreen = m_UIRoot.Child<T>(lPanel);
        lScreen.gameObject.AddComponent<UIPanel>();
        return lScreen;
    }

    // One setting as the inspector sets it up (shown on Android and in the pause menu), then the screen shown.
    SettingsPanel ShowSetting(string lName, string lCallback, string lEnabled, string lDisabled, Component lTarget = null, string lProperty = null)
    {
        // Only the fields the screen reads for one row are filled; icon and setting name share
        // lName.
        SettingsScreen.SettingInfo lInfo = new SettingsScreen.SettingInfo { settingName = lName, iconName = lName, buttonNameEnabled = lEnabled, buttonNameDisabled = lDisabled, availableInPause = true };
        FieldInfo lFlags = typeof(SettingsScreen.SettingInfo).GetField("enabledFlags", BindingFlags.Instance | BindingFlags.NonPublic);
        // The private flags field is set through reflection, with the raw value 2 converted to the
        // field's own enum type.
        lFlags.SetValue(lInfo, Enum.ToObject(lFlags.FieldType, 2));
        // A tap on the row calls the screen method whose name is in lCallback.
        lInfo.onClick = new EventDelegate(m_Screen, lCallback);
        // With no target the property reference stays empty, as in the restore and debug rows.
        lInfo.currentValue = new PropertyReference { target = lTarget, name = lProperty };
        // Replacing the whole list leaves exactly one row, so the row read below is always the
        // table's child 0.
        m_Screen.AllSettings = new[] { lInfo };
        m_Screen.ShowMenu();
        // Two frames are stepped before the row is read back from the table.
        EngineLoop.Step(2);
        return m_Screen.m_table.transform.GetChild(0).GetComponent<SettingsPanel>();
    }

    static string Text(string lKey)
    {
        // Assertions go through the live lookup, so expected texts follow whichever language is
        // active.
        return Texts.Instance.GetLocalisation(lKey);
    }

    void ChooseLanguage(int lRow)
    {
        m_Languages.ShowMenu();
        EngineLoop.Step(2);
        // lRow is the row's child index in the popup's table.
        UICamera.Tap(m_Languages.m_table.transform.GetChild(lRow).GetComponentInChildren<UIButton>().gameObject);
        EngineLoop.Step(2);
    }

    [Fact]
    public void LanguageChoice_SwitchesTheLanguagesFontAndScale_AndALanguageWithoutATableReadsEnglish()
    {
        // The reference font's replacement is what the language switch swaps: the French font for
        // "fr", back to the default otherwise.
        UIFont lReference = new GameObject("Reference").AddComponent<UIFont>();
        UIFont lDefault = new GameObject("Default").AddComponent<UIFont>();
        UIFont lFrench = new GameObject("French").AddComponent<UIFont>();
        lReference.replacement = lDefault;
        ZenveVio.LocalisationManager lTexts = Texts.Instance;
        // FontScaleOverride is a private nested type, so its one-element array is built and filled
        // through reflection.
        Type lScaleType = typeof(ZenveVio.LocalisationManager).GetNestedType("FontScaleOverride", BindingFlags.NonPublic);
        Array lScales = Array.CreateInstance(lScaleType, 1);
        lScales.SetValue(Activator.CreateInstance(lScaleType), 0);
        lScaleType.GetField("m_Language").SetValue(lScales.GetValue(0), LanguageEnum.fr);
        // Scale 0.5 for French: the title's size 40 becomes 20, as asserted below.
        lScaleType.GetField("m_FontScale").SetValue(lScales.GetValue(0), 0.5f);
        lTexts.referenceFont = lReference;
        lTexts.doNotOverride = new UIFont[0];
        lTexts.LanguageOverrides = new[] { new ZenveVio.LocalisationManager.FontLanguageOverride { m_Language = LanguageEnum.fr, m_Font = lFrench } };
        lTexts.Set("m_FontScaleOverrides", lScales);
        // The private Initialize is invoked directly so the fonts and overrides set above take
        // effect.
        typeof(ZenveVio.LocalisationManager).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lTexts, null);
        BuildUI();
        GameObject lTitle = new GameObject("Title");
        // The object is inactive while the label and its localisation are added, so the id and
        // size are in place before the object is enabled.
        lTitle.SetActive(false);
        UILabel lLabel = lTitle.AddComponent<UILabel>();
        lLabel.fontSize = 40;
        lTitle.AddComponent<UILocalisation>().m_Id = "Language_en";
        lTitle.SetActive(true);

        // The rows are made from the last code to the first: "fr" is row 15, "us" row 16.
        ChooseLanguage(15);
        // Deactivating and reactivating the title makes it read its text again in the new
        // language.
        lTitle.SetActive(false);
        lTitle.SetActive(true);
        Assert.Equal("Anglais", lLabel.text);
        Assert.Same(lFrench, lReference.replacement);
        Assert.Equal(20, lLabel.fontSize);

        // "us" has no font or scale override, so the default font and the original size 40 come
        // back.
        ChooseLanguage(16);
        lTitle.SetActive(false);
        lTitle.SetActive(true);
        Assert.Equal("us", PlayerPrefs.GetString("GameLanguage"));
        Assert.Equal("English", lLabel.text);
        Assert.Same(lDefault, lReference.replacement);
        Assert.Equal(40, lLabel.fontSize);
    }

    [Fact]
    public void UIPlaceholder_SetsTheCopysLabel_WhichKeepsThatTextWhenShownAgain()
    {
        // The language is saved before any text is looked up, so the placeholder's label resolves
        // in French.
        PlayerPrefs.SetString("GameLanguage", "fr");
        GameObject lPrefab = new GameObject("ButtonPrefab");
        lPrefab.AddComponent<UIWidget>();
        UILabel lLabel = lPrefab.Child<UILabel>("Caption");
        lLabel.gameObject.AddComponent<UILocalisation>().m_Id = "Language_en";
        // Only the one label is customisable; the sprite list is empty but set.
        UIPlaceholderTarget lTarget = lPrefab.AddComponent<UIPlaceholderTarget>().Set("m_CustomisableLabels", new List<UILabel> { lLabel }).Set("m_CustomisableSprites", new List<UISprite>());
        Type lModType = typeof(UIPlaceholder).GetNestedType("LabelMod", BindingFlags.NonPublic);
        Array lMods = Array.CreateInstance(lModType, 1);
        lMods.SetValue(Activator.CreateInstance(lModType), 0);
        // TransformName matches the "Caption" child, so the mod applies to that label with the
        // "Language_it" key.
        lModType.GetField("TransformName").SetValue(lMods.GetValue(0), "Caption");
        lModType.GetField("LabelTextLocalised").SetValue(lMods.GetValue(0), "Language_it");
        GameObject lObject = new GameObject("Placeholder");
        lObject.AddComponent<UIWidget>();
        UIPlaceholder lPlaceholder = lObject.AddComponent<UIPlaceholder>().Set("m_Prefab", lTarget).Set("m_LabelMods", lMods);
        // An empty sprite-mod array of the private nested type, so only the label mod applies.
        lPlaceholder.Set("m_SpriteMods", Array.CreateInstance(typeof(UIPlaceholder).GetNestedType("SpriteMod", BindingFlags.NonPublic), 0));

        // One step lets the placeholder make its copy of the prefab before it is reactivated.
        EngineLoop.Step();
        lObject.SetActive(false);
        lObject.SetActive(true);

        // The copy's label shows the mod's text ("Italien" in French) after reactivation, not the
        // text of its own "Language_en" id.
        Assert.Equal("Italien", lPlaceholder.Instance.CustomisableLabels[0].text);
        Assert.Same(lObject.transform, lPlaceholder.Instance.transform.parent);
    }

    [Fact]
    public void FacebookSetting_SignsInThroughTheStandIn_ThenSignsOut_AndAFailedSignOutSaysSo()
    {
        BuildUI();
        new GameObject("BulletinManager").AddComponent<BulletinManager>();
        GameObject lFacebook = new GameObject("Facebook");
        lFacebook.AddComponent<FacebookLoginManager>();
        lFacebook.AddComponent<MiderelFacebookMgr>();
        // The row's current value is the screen's SignedInToFacebook, so its button text follows
        // the sign-in state.
        SettingsPanel lPanel = ShowSetting("Facebook", "SettingsFacebookCallback", "On", "Off", m_Screen, "SignedInToFacebook");

        // The stand-in's dialog never signs in.
        UICamera.Tap(lPanel.toggle.gameObject);
        EngineLoop.Step(5);
        Assert.False(m_Screen.SignedInToFacebook);
        Assert.Equal(Text("Off"), lPanel.buttonText.text);

        // A connect the server fails ends that login, so the next tap signs in.
        FacebookStandIn.SetLoginAnswer("42", "token");
        UICamera.Tap(lPanel.toggle.gameObject);
        EngineLoop.Step(8);
        Assert.False(m_Screen.SignedInToFacebook);

        FuzzNetStandIn.SetAnswer<ConnectFacebook>(r => r.fuzznetResponse = new ConnectFacebookResponse { DisplayName = "Ann", NewAccessToken = "fuzznet-token" });
        UICamera.Tap(lPanel.toggle.gameObject);
        EngineLoop.Step(8);
        Assert.True(m_Screen.SignedInToFacebook);
        Assert.Equal(Text("On"), lPanel.buttonText.text);

        // Signing out with no connection keeps the account and shows the error.
        UICamera.Tap(lPanel.toggle.gameObject);
        EngineLoop.Step(5);
        Assert.True(m_Screen.SignedInToFacebook);
        Assert.Equal(Text("Error_Facebook"), m_MessageText.text);

        // An empty answer is enough for the disconnect to succeed.
        FuzzNetStandIn.SetAnswer<DisconnectFacebook>(r => { });
        UICamera.Tap(lPanel.toggle.gameObject);
        EngineLoop.Step(5);
        Assert.False(m_Screen.SignedInToFacebook);
        Assert.Equal(Text("LoggedOut"), m_MessageText.text);
        Assert.Equal(Text("Off"), lPanel.buttonText.text);
    }

    [Fact]
    public void RestorePurchases_WaitsUntilCancelledWhileTheStoreIsNotReady_ThenAndroidAnswersRestored()
    {
        BuildUI();
        // The store provider is taken from the IAPManager's own object; it is not prepared yet.
        IAPManager.IAPProvider lStore = new GameObject("IAPManager").AddComponent<IAPManager>().GetComponent<IAPManager.IAPProvider>();
        SettingsPanel lPanel = ShowSetting("RestorePurchases", "SettingsRestoreCallback", "Restore", "Restore");
        UIPanel lWait = UI.Instance.GetPanel("Wait");

        // Before Prepare the restore only opens the wait panel; nothing closes it but the cancel
        // call.
        UICamera.Tap(lPanel.button.gameObject);
        EngineLoop.Step(2);
        Assert.True(lWait.gameObject.activeSelf);
        UI.Instance.WaitCancelButtonCallback();
        Assert.False(lWait.gameObject.activeSelf);

        // Preparing with no store fronts is enough for the next restore to answer at once.
        lStore.Prepare(new StoreFront[0]);
        EngineLoop.Step(2);
        UICamera.Tap(lPanel.button.gameObject);
        EngineLoop.Step(2);
        Assert.False(lWait.gameObject.activeSelf);
        Assert.Equal(Text("Restore_Successful"), m_MessageText.text);
        // A successful restore shows the tick in place of the button.
        Assert.True(lPanel.tick.gameObject.activeSelf);
        Assert.False(lPanel.button.gameObject.activeSelf);
    }

    [Fact]
    public void NotificationsSetting_InThePausedGame_SwitchesOffAndUnregisters_ThenOnAndRegisters()
    {
        BuildUI();
        SettingsPanel lPanel = ShowSetting("Notifications", "SettingsNotificationsCallback", "On", "Off", m_Game, "UserNotificationsEnabled");
        MiderelNotificationMgr lNotifications = SingletonMonoBehaviour<MiderelNotificationMgr>.Instance;
        Assert.Equal(Text("On"), lPanel.buttonText.text);
        // Time scale zero stands for the paused game; the row still switches within the steps
        // below.
        Time.timeScale = 0f;

        UICamera.Tap(lPanel.toggle.gameObject);
        EngineLoop.Step(8);
        bool lSaved;
        // The choice is saved to the User as false, not only shown on the row.
        Assert.True(m_User.GetSetting("UserNotifications", out lSaved) && !lSaved);
        Assert.False(lNotifications.IsRegistered);
        Assert.Equal(Text("Off"), lPanel.buttonText.text);
        // The toggle's slider has run fully to the off end within the eight steps.
        Assert.Equal(0f, lPanel.toggleSlider.value);

        UICamera.Tap(lPanel.toggle.gameObject);
        EngineLoop.Step(2);
        Assert.True(m_User.GetSetting("UserNotifications", out lSaved) && lSaved);
        Assert.True(lNotifications.IsRegistered);
    }

    [Fact]
    public void DebugSetting_OpensTheDebugConsole()
    {
        BuildUI();
        SettingsPanel lPanel = ShowSetting("Debug", "SettingsDebugCallback", "Debug", "Debug");

        UICamera.Tap(lPanel.button.gameObject);

        Assert.True(MoonBug.Visible);
    }
}
