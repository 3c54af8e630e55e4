using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Bolt;
using EvneDor;
using EvneDor.StaticDataAPI.Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Texts = ZenveVio.Singleton<ZenveVio.LocalisationManager>;

/// <summary>
/// The text tables: the language choice, lookups, the online delta, localised labels and the flow unit.
/// </summary>
public class LocalisationTests
{
    public LocalisationTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    // The asset's serialized fields changed, then loaded again (what Singleton.Instance does with an asset).
    static ZenveVio.LocalisationManager Reload(Action<ZenveVio.LocalisationManager> lFields)
    {
        // Takes the live instance and applies the caller's field changes before re-initialising
        // it, so Initialize sees the new values just as a fresh load of the asset would.
        ZenveVio.LocalisationManager lManager = Texts.Instance;
        lFields(lManager);
        // Initialize is private and is reached by reflection; if it were renamed, GetMethod would
        // return null and Invoke would throw.
        typeof(ZenveVio.LocalisationManager).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lManager, null);
        return lManager;
    }

    // What the graph wires into the unit's ID.
    sealed class Key : Unit
    {
        public LocalisationEnum Value;
        public ValueOutput Out { get; private set; }

        protected override void Definition()
        {
            // The lambda ignores its flow argument and reads Value each time the port is pulled,
            // so the connected unit sees whatever Value holds at that moment.
            Out = ValueOutput<LocalisationEnum>("Out", lRecursion => Value);
        }
    }

    [Fact]
    public void LocalisationManager_LoadsTheSavedLanguagesTable()
    {
        // The saved choice is written before the first Instance access, so the French table is
        // loaded; a key missing from the table comes back as "MISSING TEXT - " followed by the
        // key.
        PlayerPrefs.SetString("GameLanguage", "fr");

        Assert.Equal("fr", Texts.Instance.CurrentLanguage);
        Assert.Equal("Allemand", Texts.Instance.GetLocalisation(LocalisationEnum.Language_de));
        Assert.Equal("MISSING TEXT - Nope", Texts.Instance.GetLocalisation("Nope"));
    }

    [Fact]
    public void LocalisationManager_WithoutASavedChoice_TakesTheDeviceLanguage_AndALanguageWithoutATableFallsBackToEnglish()
    {
        // With no saved choice, the manager takes the device language, "en" on this host, and
        // writes it back to the preference.
        Assert.Equal("en", Texts.Instance.CurrentLanguage);
        Assert.Equal("en", PlayerPrefs.GetString("GameLanguage"));

        // This reset makes the next Instance a new manager built after the "ru" choice; "ru" has
        // no table, so English is used while the saved choice stays "ru".
        EngineLoop.Reset();
        PlayerPrefs.SetString("GameLanguage", "ru");
        Assert.Equal("en", Texts.Instance.CurrentLanguage);
        Assert.NotEqual("Allemand", Texts.Instance.GetLocalisation(LocalisationEnum.Language_de));
        Assert.Equal("ru", PlayerPrefs.GetString("GameLanguage"));
    }

    [Fact]
    public void OnlineDelta_ChangesOnlyKnownTexts_IsKept_AndNoConnectionChangesNothing()
    {
        PlayerPrefs.SetString("GameLanguage", "fr");
        // Online updates are off unless this field is set before Initialize runs.
        ZenveVio.LocalisationManager lManager = Reload(m => m.m_OnlineUpdates = true);
        bool? lChanged = null;

        lManager.CheckOnlineLocalisation(c => lChanged = c);
        // The request completes over later frames, so the callback only fires after stepping.
        EngineLoop.Step(3);
        Assert.False(lChanged);
        Assert.Equal("Italien", lManager.GetLocalisation(LocalisationEnum.Language_it));

        // The document holds a French and a German section; only the current language's keys that
        // already exist are applied, so "Language_it" changes, the German entry leaves the French
        // "Allemand" alone, and "Added" is not created.
        FuzzNetStandIn.SetAnswer<GetStaticDocumentRequest>(r => r.fuzznetResponse = new GetStaticDocumentResponse { DocumentText = "{\"fr\":{\"Language_it\":\"Italien !\",\"Added\":\"x\"},\"de\":{\"Language_de\":\"Deutsch\"}}" });
        lManager.CheckOnlineLocalisation(c => lChanged = c);
        EngineLoop.Step(3);
        Assert.True(lChanged);
        Assert.Equal("Italien !", lManager.GetLocalisation(LocalisationEnum.Language_it));
        Assert.Equal("Allemand", lManager.GetLocalisation(LocalisationEnum.Language_de));
        Assert.False(lManager.HasLocalisation("Added"));

        // The kept delta applies as soon as the table loads again.
        lManager.PurgeLocalisation();
        // Purging and loading French again re-applies the kept delta rather than returning to the
        // shipped text.
        lManager.LoadLocalisation("fr");
        Assert.Equal("Italien !", lManager.GetLocalisation(LocalisationEnum.Language_it));
    }

    [Fact]
    public void UILocalisation_OnALabel_SetsTheText_TheLanguagesFontAndScale_AndItsStyle()
    {
        PlayerPrefs.SetString("GameLanguage", "fr");
        UIFont lReference = new GameObject("Reference").AddComponent<UIFont>();
        UIFont lFrench = new GameObject("French").AddComponent<UIFont>();
        // FontScaleOverride is a private nested type, so a one-entry array of it (French at scale
        // 0.5) is built by reflection and set through the m_FontScaleOverrides field.
        Type lScaleType = typeof(ZenveVio.LocalisationManager).GetNestedType("FontScaleOverride", BindingFlags.NonPublic);
        Array lScales = Array.CreateInstance(lScaleType, 1);
        object lScale = Activator.CreateInstance(lScaleType);
        lScaleType.GetField("m_Language").SetValue(lScale, LanguageEnum.fr);
        lScaleType.GetField("m_FontScale").SetValue(lScale, 0.5f);
        lScales.SetValue(lScale, 0);
        Reload(m =>
        {
            m.referenceFont = lReference;
            // An empty exclusion list means the reference font is open to the language override.
            m.doNotOverride = new UIFont[0];
            m.LanguageOverrides = new[] { new ZenveVio.LocalisationManager.FontLanguageOverride { m_Language = LanguageEnum.fr, m_Font = lFrench } };
            m.Set("m_FontScaleOverrides", lScales);
        });
        UIStyleManager lStyles = new GameObject("UIStyleManager").AddComponent<UIStyleManager>();
        lStyles.m_LabelStylesList = new System.Collections.Generic.List<UIStyleManager.UILabelStyleSettings> { new UIStyleManager.UILabelStyleSettings { m_Tint = Color.red } };

        GameObject lObject = new GameObject("Title");
        lObject.SetActive(false);
        UILabel lLabel = lObject.AddComponent<UILabel>();
        lLabel.fontSize = 40;
        lLabel.color = new Color(1f, 1f, 1f, 0.5f);
        UILocalisation lLocalisation = lObject.AddComponent<UILocalisation>();
        lLocalisation.m_Id = "Language_fr";
        lLocalisation.m_StyleIndex = 0;
        lObject.SetActive(true);

        // The label keeps the reference font while the reference's replacement becomes the French
        // font; the size goes from 40 to 40 × 0.5 = 20; the style tint red replaces the colour
        // channels but keeps the label's 0.5 alpha.
        Assert.Equal("Français", lLabel.text);
        Assert.Same(lReference, lLabel.bitmapFont);
        Assert.Same(lFrench, lReference.replacement);
        Assert.Equal(20, lLabel.fontSize);
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), lLabel.color);
    }

    [Fact]
    public void GetLocalisationUnit_GivesTheTextOfItsKey()
    {
        PlayerPrefs.SetString("GameLanguage", "fr");
        BrivaRo.Flow.GetLocalisation lUnit = new BrivaRo.Flow.GetLocalisation();
        // Define must run on both units before they are connected, because it is what creates the
        // ports.
        lUnit.Define();
        Key lKey = new Key { Value = LocalisationEnum.Language_it };
        lKey.Define();
        lKey.Out.ConnectToValid(lUnit.ID);

        // Reading Text pulls the ID input through to Key.Value, so Language_it gives the French
        // "Italien".
        Assert.Equal("Italien", lUnit.Text.GetValue());
    }

    [Fact]
    public void GetLocalisationSequence_ListsNumberedKeysUpToTheFirstGap()
    {
        // Numbered keys are collected from 1 upward until the first missing number, so only
        // screens 1 and 2 are returned; starting at 2 with 5 as the limit gives only screen 2.
        Assert.Equal(new[] { LocalisationEnum.NarrativeScreen1, LocalisationEnum.NarrativeScreen2 }, Texts.Instance.GetLocalisationSequence("NarrativeScreen"));
        Assert.Equal(new[] { LocalisationEnum.NarrativeScreen2 }, Texts.Instance.GetLocalisationSequence("NarrativeScreen", 2, 5));
        // For these arguments the result is null, not an empty array.
        Assert.Null(Texts.Instance.GetLocalisationSequence("NarrativeScreen", 3, 2));
    }

    // The keys the code names (LocalisationEnum members and literal GetLocalisation keys in its sources), those it builds
    // ("FacebookReward_" and the reward types it grants, "Store_" and the shipped store items' names), the text keys in
    // the shipped data and those the scene gives the boosts, rooms, hints and reminders: each shipped table holds all of
    // them, and French holds the same keys as English.
    [Fact]
    public void EveryKeyTheCodeAsksFor_IsInEachShippedTable()
    {
        Program.Start();
        // Six hundred frames let the started game load its scene, so the hint, boost, room and
        // reminder components exist.
        EngineLoop.Step(600);
        // Build.Get reads private fields by name; the hint identifiers seed the set, and the
        // boosts, rooms and reminders add to it.
        HashSet<string> lKeys = new HashSet<string>((string[])Build.Get(Object.FindObjectOfType<HintManager>(), "hintIdentifiers"));
        foreach (BoostBase lBoost in Object.FindObjectsOfType<BoostBase>())
        {
            lKeys.Add((string)Build.Get(lBoost, "m_BoostName"));
            lKeys.Add((string)Build.Get(lBoost, "m_BoostDescription"));
        }
        foreach (ShipRooms.ShipRoomBase lRoom in Object.FindObjectsOfType<ShipRooms.ShipRoomBase>())
        {
            lKeys.Add((string)Build.Get(lRoom, "m_RoomName"));
        }
        MiderelNotificationMgr lReminders = Object.FindObjectOfType<MiderelNotificationMgr>();
        lKeys.UnionWith(lReminders.dailyChallengeTextIds);
        foreach (object lIdle in (Array)Build.Get(lReminders, "idleNotificationData"))
        {
            lKeys.UnionWith((string[])lIdle.GetType().GetField("textIds").GetValue(lIdle));
        }
        // The source tree is found next to the first resource root, and the JSON data files are
        // scanned under that root.
        string lSources = Path.Combine(Resources.Roots[0], "..", "src");
        foreach (string lFile in Directory.GetFiles(lSources, "*.cs", SearchOption.AllDirectories).Concat(Directory.GetFiles(Resources.Roots[0], "*.json", SearchOption.AllDirectories)))
        {
            // Each match succeeds in exactly one of the five groups, and the groups that fail give
            // empty strings.
            foreach (Match lMatch in Regex.Matches(File.ReadAllText(lFile), "LocalisationEnum\\.(\\w+)|GetLocalisation\\(\"(\\w+)\"\\)|\"m_(?:Locali[sz]\\w*|RoomUpgrade\\w*)\"\\s*:\\s*\"(\\w+)\"|case ERewardType\\.(\\w+)|\"m_ItemName\"\\s*:\\s*\"([\\w ]+)\""))
            {
                // Joining all five groups yields the one key that was captured, with a prefix for
                // the reward and store groups. For example, "case ERewardType.Coins" gives
                // "FacebookReward_Coins", and "m_ItemName": "Gem Pack" gives "Store_Gem Pack".
                lKeys.Add((lMatch.Groups[4].Success ? "FacebookReward_" : lMatch.Groups[5].Success ? "Store_" : "") + lMatch.Groups[1].Value + lMatch.Groups[2].Value + lMatch.Groups[3].Value + lMatch.Groups[4].Value + lMatch.Groups[5].Value);
            }
        }

        string[] lEnglish = null;
        foreach (string lLanguage in new[] { "en", "fr" })
        {
            Texts.Instance.LoadLocalisation(lLanguage);
            // An empty name lists every key in the loaded table; sorting makes the comparison
            // between languages independent of order.
            string[] lTable = Texts.Instance.FindLocalisationWithName(string.Empty).OrderBy(k => k).ToArray();
            // On the English pass the table is compared with itself; on the French pass it must
            // equal the English keys exactly.
            Assert.Equal(lEnglish ?? lTable, lTable);
            // The missing keys are compared against an empty array, so a failure names each
            // missing key.
            Assert.Equal(new string[0], lKeys.Where(k => !Texts.Instance.HasLocalisation(k)).ToArray());
            lEnglish = lTable;
        }
    }
}
