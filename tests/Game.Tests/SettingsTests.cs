using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Texts = ZenveVio.Singleton<ZenveVio.LocalisationManager>;

/// <summary>
/// The settings screen and its panels, the disclaimer, label styles and line breaking.
/// </summary>
public class SettingsTests
{
    readonly User m_User;
    readonly GameObject m_UIRoot;
    /// <summary>
    /// Set by BuildUI; the style and wrap tests do not use the screen.
    /// </summary>
    SettingsScreen m_Screen;
    UILabel m_Version;

    public SettingsTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        UIScreenBase.ClearStack(true);
        m_UIRoot = new GameObject("UI Root");
        m_User = new GameObject("User").AddComponent<User>();
    }

    // What the scene holds: the NGUI screen on its panel, the setting row prefab, the UI, the game
    // state, the music player and the audio switches.
    void BuildUI()
    {
        // Disabled so only its presence counts while the engine loop steps.
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        GameObject lMusic = new GameObject("MusicBehaviour");
        lMusic.AddComponent<AudioSource>();
        lMusic.AddComponent<MusicBehaviour>();
        // The achievement row's callback works with these objects; its LoggedIn property is the
        // row's current value.
        new GameObject("AudioController").AddComponent<AudioController>();
        new GameObject("FFAchievementManager").AddComponent<FFAchievementManager>();

        m_Screen = Screen<SettingsScreen>("Settings");
        m_Screen.m_table = Table(m_Screen.gameObject);
        m_Version = m_Screen.gameObject.Child<UILabel>("Version");
        // The version label is a private field, so it is written through Set.
        m_Screen.Set("m_VersionLabel", m_Version);
        m_Screen.m_settingPrefab = SettingPanelPrefab();

        m_UIRoot.Child<UI>("UI").m_AtlasList = new UIAtlas[0];
    }

    // A screen on its panel; a hidden one does not wake until shown.
    T Screen<T>(string lPanel, bool lActive = true) where T : UIScreen
    {
        GameObject lObject = new GameObject(lPanel);
        // worldPositionStays false keeps the panel's local placement under the root.
        lObject.transform.SetParent(m_UIRoot.transform, false);
        lObject.SetActive(lActive);
        lObject.AddComponent<UIPanel>();
        // UIPanel is added before the screen component, so the screen finds its panel when it
        // wakes.
        return lObject.AddComponent<T>();
    }

    static UITable Table(GameObject lScreen)
    {
        UITable lTable = lScreen.Child<UITable>("Table");
        lTable.gameObject.AddComponent<FFGrid>();
        return lTable;
    }

    // A setting as the inspector sets it up: shown on Android, in the pause menu too, calling lCallback on the screen.
    SettingsScreen.SettingInfo Setting(string lName, string lCallback, string lEnabled, string lDisabled, Component lTarget = null, string lProperty = null)
    {
        SettingsScreen.SettingInfo lInfo = new SettingsScreen.SettingInfo { settingName = lName, buttonNameEnabled = lEnabled, buttonNameDisabled = lDisabled, availableInPause = true, iconName = lName };
        FieldInfo lFlags = typeof(SettingsScreen.SettingInfo).GetField("enabledFlags", BindingFlags.Instance | BindingFlags.NonPublic);
        // The private flags field takes the raw value 2 converted to its enum type.
        lFlags.SetValue(lInfo, Enum.ToObject(lFlags.FieldType, 2));
        lInfo.onClick = new EventDelegate(m_Screen, lCallback);
        lInfo.currentValue = new PropertyReference { target = lTarget, name = lProperty };
        return lInfo;
    }

    SettingsPanel Panel(int lIndex)
    {
        // Rows follow the order of AllSettings, so index 0 is the first setting given.
        return m_Screen.m_table.transform.GetChild(lIndex).GetComponent<SettingsPanel>();
    }

    static string Text(string lKey)
    {
        return Texts.Instance.GetLocalisation(lKey);
    }

    #region Settings screen
    // The settings screen's row prefab, as the scene holds it.
    internal static GameObject SettingPanelPrefab()
    {
        GameObject lPrefab = new GameObject("SettingPanel");
        // The prefab is kept inactive so its own row script does not wake.
        lPrefab.SetActive(false);
        SettingsPanel lPanel = lPrefab.AddComponent<SettingsPanel>();
        lPanel.name = lPrefab.Child<UILabel>("Name");
        lPanel.icon = lPrefab.Child<UISprite>("Icon");
        lPanel.iconSnug = lPrefab.Child<UISprite>("IconSnug");
        lPanel.mainBG = lPrefab.Child<UISprite>("MainBG");
        lPanel.toggle = lPrefab.Child<UIButton>("Toggle");
        lPanel.toggleSlider = lPanel.toggle.gameObject.Child<UISlider>("Slider");
        lPanel.button = lPrefab.Child<UIButton>("Button");
        lPanel.tick = lPrefab.Child<UISprite>("Tick");
        lPanel.buttonBG = lPanel.button.gameObject.Child<UISprite>("ButtonBG");
        lPanel.buttonText = lPanel.button.gameObject.Child<UILabel>("ButtonText");
        // A private speed, written by name, for the toggle's slider.
        lPanel.Set("toggleSliderSpeed", 10f);
        return lPrefab;
    }

    [Fact]
    public void SettingsScreen_AchievementSignIn_GreysTheToggleUntilTheAnswer_AndTutorialResetTicksOnce()
    {
        BuildUI();
        // Row 0 is the achievement sign-in with a toggle; row 1 is the tutorial reset with a
        // button.
        m_Screen.AllSettings = new[] { Setting("GooglePlay_icon", "FFAchievementManagerCallback", "LogOut", "Login", SingletonMonoBehaviour<FFAchievementManager>.Instance, "LoggedIn"), Setting("TutorialReset", "SettingsTutorialCallback", "Reset", "Reset") };
        m_Screen.ShowMenu();
        EngineLoop.Step(2);

        UICamera.Tap(Panel(0).toggle.gameObject);
        // The toggle is greyed at once, before any frame runs, and stays so until the answer
        // comes.
        Assert.True(m_Screen.AllSettings[0].greyedOutToggle);
        EngineLoop.Step(5);
        Assert.False(m_Screen.AllSettings[0].greyedOutToggle);
        Assert.True(Panel(0).toggle.isEnabled);
        bool lSignedIn;
        // After the answer the sign-in state is saved under "GameCenter" as false and the row
        // reads "Login".
        Assert.True(m_User.GetSetting("GameCenter", out lSignedIn) && !lSignedIn);
        Assert.Equal(Text("Login"), Panel(0).name.text);

        UICamera.Tap(Panel(1).button.gameObject);
        EngineLoop.Step(2);
        // Resetting the tutorial swaps the button for the tick.
        Assert.True(Panel(1).tick.gameObject.activeSelf);
        Assert.False(Panel(1).button.gameObject.activeSelf);
    }
    #endregion

    #region Label styles
    [Fact]
    public void UIStyleManager_CreatesAStyleFromALabelOnce_AndAppliesItKeepingTheLabelsAlpha()
    {
        UIStyleManager lStyles = new GameObject("UIStyleManager").AddComponent<UIStyleManager>();
        lStyles.m_LabelStylesList = new List<UIStyleManager.UILabelStyleSettings>();
        UILabel lSource = new GameObject("Source").AddComponent<UILabel>();
        lSource.color = Color.green;
        lSource.effectStyle = UILabel.Effect.Outline;

        lStyles.CreateStyle(lSource);
        // A second call with the same label adds nothing, so the list holds one style.
        lStyles.CreateStyle(lSource);
        Assert.Single(lStyles.m_LabelStylesList);

        UILabel lTarget = new GameObject("Target").AddComponent<UILabel>();
        lTarget.color = new Color(1f, 0f, 0f, 0.25f);
        // Style 0 brings green and the outline; the label keeps its alpha: red at 0.25 becomes (0,
        // 1, 0, 0.25).
        lStyles.ApplyStyle(0, lTarget);
        Assert.Equal(new Color(0f, 1f, 0f, 0.25f), lTarget.color);
        Assert.Equal(UILabel.Effect.Outline, lTarget.effectStyle);
        // Index 3 is past the one style, and the colour is left as it was.
        lStyles.ApplyStyle(3, lTarget);
        Assert.Equal(new Color(0f, 1f, 0f, 0.25f), lTarget.color);
    }

    [Fact]
    public void UIStyleManager_CheckSimilarStyles_RemovesOnlyStylesWithinTheTolerance()
    {
        UIStyleManager lStyles = new GameObject("UIStyleManager").AddComponent<UIStyleManager>();
        Func<string, Color, UIStyleManager.UILabelStyleSettings> lStyle = (n, c) => new UIStyleManager.UILabelStyleSettings { m_StyleName = n, m_Gradient = true, m_GradientTop = c };
        // AlmostRed and NearlyRed differ from Red by 2/255 and 1/255 in green; Blue is far from
        // all three.
        lStyles.m_LabelStylesList = new List<UIStyleManager.UILabelStyleSettings> { lStyle("Red", Color.red), lStyle("AlmostRed", new Color(1f, 2f / 255f, 0f)), lStyle("NearlyRed", new Color(1f, 1f / 255f, 0f)), lStyle("Blue", Color.blue) };

        // The near copies of Red are removed and the first of them kept, leaving Red and Blue.
        lStyles.CheckSimilarStyles();

        Assert.Equal(new[] { "Red", "Blue" }, lStyles.m_LabelStylesList.ConvertAll(s => s.m_StyleName));
    }

    [Fact]
    public void MinRaggedWrap_BalancesTheLines_WhereTheDefaultFillsTheFirst()
    {
        // NGUIText's size and width are static and shared, so the finally block puts them back for
        // other tests.
        NGUIText.fontSize = 20;
        NGUIText.regionWidth = 100;
        try
        {
            string lWrapped;
            // Default fills the first line as far as the width allows: "aaaaa b", then "ccc".
            NGUIWrapStyleExtension.GetTextWrapStyle("Default").WrapText("aaaaa b ccc", out lWrapped, 0, false, false);
            Assert.Equal("aaaaa b\nccc", lWrapped);
            // Min Ragged evens the line lengths instead: "aaaaa" over "b ccc".
            Assert.True(NGUIWrapStyleExtension.GetTextWrapStyle("Min Ragged").WrapText("aaaaa b ccc", out lWrapped, 0, false, false));
            Assert.Equal("aaaaa\nb ccc", lWrapped);

            // Text with its own line breaks keeps them, unless the style ignores them.
            NGUIWrapStyleExtension.GetTextWrapStyle("Min Ragged").WrapText("aaaaa b\nccc", out lWrapped, 0, false, false);
            Assert.Equal("aaaaa b\nccc", lWrapped);
            NGUIWrapStyleExtension.GetTextWrapStyle("Min Ragged - Ignore Line breaks").WrapText("aaaaa b\nccc", out lWrapped, 0, false, false);
            Assert.Equal("aaaaa\nb ccc", lWrapped);
            // An unknown style name gives back the Default style.
            Assert.Same(NGUIWrapStyleExtension.GetTextWrapStyle("Default"), NGUIWrapStyleExtension.GetTextWrapStyle("Unknown"));
        }
        finally
        {
            NGUIText.fontSize = 16;
            NGUIText.regionWidth = 1000000;
        }
    }
    #endregion
}
