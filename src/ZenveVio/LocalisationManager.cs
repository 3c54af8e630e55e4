/*
 * Loads a key-to-text table for one language from a JSON TextAsset in Resources named after the
 * language code, can patch it from an online delta document, and answers text lookups. Initialize
 * purges the table and then calls FindLanguage, which picks a code from a forced value, the saved
 * preference or the device. It loads that code or the fallback, then sets the reference font's
 * replacement and the font scale for the code. Lookups return "MISSING TEXT - id" when nothing is
 * loaded or the key is absent. LocalisationDeltaStaticDataCache names the sector the delta comes
 * from and accepts any content.
 */
using System;
using System.Collections.Generic;
using BrivaRo.MiniJSON;
using UnityEngine.Scripting;
using EvneDor;
using EvneDor.StaticDataAPI.StaticDataCache;

namespace ZenveVio
{
    [UnityEngine.ExecuteInEditMode()]
    [UnityEngine.CreateAssetMenu(fileName = "LocalisationManager", menuName = "Controllers/Localisation Manager")]
    public class LocalisationManager : Singleton<LocalisationManager>
    {
        /// <summary>
        /// Type of m_LoadCallback, run at the end of each LoadLocalisation call that does not
        /// return early.
        /// </summary>
        public delegate void LocalisationManagerCallback();

        // Editor Debug
        [UnityEngine.Header("Debug")]
        public bool m_Debug = false;
        public bool m_EditorOverride = false;

        // Option To Override Language
        public LanguageEnum m_EditorLanguage = LanguageEnum.en;
        /// <summary>
        /// When set, GetLocalisationAs2CharCode returns the fallback code without reading or saving
        /// PlayerPrefs.
        /// </summary>
        [UnityEngine.SerializeField]
        private bool m_ForceFallbackLanguage = false;

        // Fallback Language
        [UnityEngine.Header("Fallback Language")]
        [UnityEngine.SerializeField]
        private LanguageEnum m_FallbackLanguage = LanguageEnum.en;

        // Font Overrides
        [UnityEngine.Header("Font Overrides")]
        [UnityEngine.Tooltip("This should be a font that contains every single character like Arial")]
        public UIFont fallbackFont;
        /// <summary>
        /// FindLanguage overwrites this font's replacement on each call.
        /// </summary>
        [UnityEngine.Tooltip("This should be a reference UIFont that points to your default font")]
        public UIFont referenceFont;

        [UnityEngine.Tooltip("A list of fonts that should nopt be changed to the reference font on load")]
        public UIFont[] doNotOverride;

        [Serializable]
        public class FontLanguageOverride
        {
            public LanguageEnum m_Language = LanguageEnum.en;
            public UIFont m_Font = null;
        }
        /// <summary>
        /// The first entry whose enum name equals the chosen code supplies the reference font's
        /// replacement.
        /// </summary>
        public FontLanguageOverride[] LanguageOverrides;

        [Serializable]
        private class FontScaleOverride
        {
            public LanguageEnum m_Language = LanguageEnum.en;
            public float m_FontScale = 1.0f;
            [UnityEngine.SerializeField, UnityEngine.Multiline]
            private string m_Notes = string.Empty;
        }
        /// <summary>
        /// Matched the same way as LanguageOverrides; the first match sets FontScale, and otherwise
        /// it stays 1.
        /// </summary>
        [UnityEngine.SerializeField]
        private FontScaleOverride[] m_FontScaleOverrides;

        public bool m_OnlineUpdates = false;

        // Cache
        private Dictionary<string, string> m_TextList;
        /// <summary>
        /// True only after a JSON asset has been parsed; LoadLocalisation uses it to skip reloading
        /// the same language.
        /// </summary>
        private bool m_Loaded = false;
        private LocalisationManagerCallback m_LoadCallback;

        // Static cache for dynamic updates
        private LocalisationDeltaStaticDataCache m_LocalisationDeltaStaticDataCache;

        /// <summary>
        /// Holds the code while FindLanguage runs and is cleared at its end, so a forced language
        /// applies to one call only.
        /// </summary>
        private string m_TempLanguage = string.Empty;
        /// <summary>
        /// Set before the asset is loaded, so it holds the requested code even when no asset exists
        /// for it.
        /// </summary>
        private string m_CurrentLanguage = string.Empty;

        [UnityEngine.SerializeField]
        private float m_FontScale = 1.0f;

        // The reference font's own replacement, kept for languages without a font override.
        private UIFont m_DefaultFont;

        /// <summary>
        /// Appended to the LetterList text in PrepareDynamicFont.
        /// </summary>
        private string m_LetterListExtention = string.Empty;

        public string CurrentLanguage
        {
            get
            {
                return m_CurrentLanguage;
            }
        }

        public string ForceLanguage
        {
            // Only stored; it takes effect if FindLanguage runs after this, in place of the
            // detected language.
            set
            {
                m_TempLanguage = value;
            }
        }

        public float FontScale
        {
            get
            {
                return m_FontScale;
            }
        }

        public virtual string LetterListExtention
        {
            get
            {
                return m_LetterListExtention;
            }
            set
            {
                m_LetterListExtention = value;
            }
        }

        public LocalisationManagerCallback LoadLanguageCallback
        {
            get
            {
                return m_LoadCallback;
            }
            set
            {
                m_LoadCallback = value;
            }
        }

        protected override void Initialize()
        {
            // Captured before any override changes the replacement, so FindLanguage can restore
            // it.
            m_DefaultFont = referenceFont != null ? referenceFont.replacement : null;
            PurgeLocalisation();
            FindLanguage();
        }

        public void FindLanguage()
        {
            // Find the system language unless one was forced
            if (string.IsNullOrEmpty(m_TempLanguage)) m_TempLanguage = GetLocalisationAs2CharCode();

            // Attempt to Load Localisation from the stored language & otherwise load fallback
            LoadLocalisation(m_TempLanguage);
            // Still false means no asset exists for the chosen code. If the fallback is missing
            // too, m_TextList stays null and every lookup returns the missing-text string.
            if (!m_Loaded)
            {
                LoadLocalisation(m_FallbackLanguage.ToString());
            }

            // Check Language Overrides
            if (LanguageOverrides != null)
            {
                // A language chosen later without an override goes back to the default font.
                if (referenceFont != null)
                {
                    referenceFont.replacement = m_DefaultFont;
                }
                for (int i = 0; i < LanguageOverrides.Length; i++)
                {
                    // Matched against the chosen code, not m_CurrentLanguage, so after a fallback
                    // load the font still follows the chosen code.
                    if (LanguageOverrides[i].m_Language.ToString() == m_TempLanguage)
                    {
                        referenceFont.replacement = LanguageOverrides[i].m_Font;
                        break;
                    }
                }
            }

            // Reset on every call so a language without a scale override gets 1.
            m_FontScale = 1.0f;
            if (m_FontScaleOverrides != null)
            {
                for (int i = 0; i < m_FontScaleOverrides.Length; i++)
                {
                    if (m_FontScaleOverrides[i].m_Language.ToString() == m_TempLanguage)
                    {
                        m_FontScale = m_FontScaleOverrides[i].m_FontScale;
                        break;
                    }
                }
            }
            m_TempLanguage = string.Empty;
        }

        public string GetLocalisationAs2CharCode()
        {
            // Order: forced fallback, then a saved "GameLanguage" value returned unchanged, then
            // the device code. Only the pt and zh codes use the device code itself; e.g. "pt_BR"
            // becomes "pt_br". Any other code is replaced from Application.systemLanguage, e.g.
            // Norwegian gives "no", and an unlisted language gives "en".
            string language = m_FallbackLanguage.ToString();

            if (m_ForceFallbackLanguage)
            {
                return m_FallbackLanguage.ToString();
            }
            else if (UnityEngine.PlayerPrefs.HasKey("GameLanguage"))
            {
                language = UnityEngine.PlayerPrefs.GetString("GameLanguage");
                return language;
            }

            language = FFUtils.GetLanguageCode();
            MoonBug.ApplicationData(0, "Device Language = " + language);

            switch (language)
            {
                case "pt":
                case "pt_BR":
                    language = "pt_br";
                    break;
                case "zh-Hans":
                case "zh_CN":
                    language = "zh_cn";
                    break;
                default:
                    {
                        switch (UnityEngine.Application.systemLanguage)
                        {
                            case UnityEngine.SystemLanguage.Norwegian:
                                language = "no";
                                break;
                            case UnityEngine.SystemLanguage.Swedish:
                                language = "sv";
                                break;
                            case UnityEngine.SystemLanguage.Finnish:
                                language = "fi";
                                break;
                            case UnityEngine.SystemLanguage.Danish:
                                language = "da";
                                break;
                            case UnityEngine.SystemLanguage.Russian:
                                language = "ru";
                                break;
                            case UnityEngine.SystemLanguage.Turkish:
                                language = "tr";
                                break;
                            case UnityEngine.SystemLanguage.Portuguese:
                                language = "pt";
                                break;
                            case UnityEngine.SystemLanguage.Thai:
                                language = "th";
                                break;
                            case UnityEngine.SystemLanguage.Polish:
                                language = "pl";
                                break;
                            case UnityEngine.SystemLanguage.Vietnamese:
                                language = "vi";
                                break;
                            case UnityEngine.SystemLanguage.English:
                                language = "en";
                                break;
                            case UnityEngine.SystemLanguage.French:
                                language = "fr";
                                break;
                            case UnityEngine.SystemLanguage.Italian:
                                language = "it";
                                break;
                            case UnityEngine.SystemLanguage.German:
                                language = "de";
                                break;
                            case UnityEngine.SystemLanguage.Spanish:
                                language = "es";
                                break;
                            default:
                                language = "en";
                                break;
                        }
                    }
                    break;
            }

            if (!m_ForceFallbackLanguage)
            {
                // Saved so later launches take the PlayerPrefs branch and skip device detection.
                UnityEngine.PlayerPrefs.SetString("GameLanguage", language);
            }

            return language;
        }

        public void PrepareDynamicFont(UnityEngine.Font lTargetFont, int lUnscaledFontSize)
        {
            // Requests every character of the LetterList text, plus the extension, at the scaled
            // size, so the dynamic font's texture contains those glyphs.
            string l_letter_list = GetLocalisation(LocalisationEnum.LetterList.ToString());
            l_letter_list += LetterListExtention;

            lTargetFont.RequestCharactersInTexture(l_letter_list, GetScaledFontSize(lUnscaledFontSize));
        }

        public int GetScaledFontSize(int lFontSize)
        {
            // E.g. size 24 at scale 1.25 gives 30, and at 0.9 it gives 21.6, rounded to 22.
            return UnityEngine.Mathf.RoundToInt(lFontSize * FontScale);
        }

        // Load specific localisation database
        public void LoadLocalisation(string lLanguage)
        {
            // When the same language is already loaded, this returns before the callback runs; a
            // different language purges the table first.
            if (m_Loaded)
            {
                if (lLanguage != m_CurrentLanguage)
                {
                    PurgeLocalisation();
                }
                else
                {
                    return;
                }
            }

            m_CurrentLanguage = lLanguage;

            UnityEngine.TextAsset l_json = UnityEngine.Resources.Load<UnityEngine.TextAsset>(lLanguage);
            if (l_json != null)
            {
                // Expects a top-level JSON object and stores each value through ToString.
                Dictionary<string, object> l_dictionary = (Dictionary<string, object>)Json.Deserialize(l_json.text);
                m_TextList = new Dictionary<string, string>();
                Dictionary<string, object>.Enumerator l_enumerator = l_dictionary.GetEnumerator();
                while (l_enumerator.MoveNext())
                {
                    m_TextList.Add(l_enumerator.Current.Key, l_enumerator.Current.Value.ToString());
                }
                // The text is already copied into m_TextList, so the asset can be unloaded.
                UnityEngine.Resources.UnloadAsset(l_json);
                m_Loaded = true;
            }

            if (m_OnlineUpdates)
            {
                // A new cache is made on every load, and its synchronously read document is
                // applied straight away.
                m_LocalisationDeltaStaticDataCache = new LocalisationDeltaStaticDataCache();
                if (m_LocalisationDeltaStaticDataCache != null)
                {
                    LoadLocalisationDelta(null, (Dictionary<string, object>)m_LocalisationDeltaStaticDataCache.GetDocumentSync(), true);
                }
            }

            // Runs even when no asset was found and nothing was loaded.
            if (m_LoadCallback != null)
            {
                m_LoadCallback();
            }
        }

        public void CheckOnlineLocalisation(Action<bool> lCallback)
        {
            // Does nothing, and never calls lCallback, until a LoadLocalisation with
            // m_OnlineUpdates has created the cache.
            if (m_LocalisationDeltaStaticDataCache != null)
            {
                m_LocalisationDeltaStaticDataCache.GetDocument((FuzzNetError lFuzzNetError, Dictionary<string, object> lData, bool lChangesOccurred) =>
                {
                    LoadLocalisationDelta(lFuzzNetError, lData, lChangesOccurred);
                    if (lCallback != null)
                    {
                        lCallback(lChangesOccurred);
                    }
                });
            }
        }

        private void LoadLocalisationDelta(FuzzNetError lFuzzNetError, Dictionary<string, object> lData, bool lChangesOccurred)
        {
            // Applies only with no error, a loaded table, and an entry for the current language
            // that is a Dictionary<string, object>.
            if (lFuzzNetError == null && lData != null && m_TextList != null && lData.ContainsKey(m_CurrentLanguage) && lData[m_CurrentLanguage] != null && lData[m_CurrentLanguage].GetType() == typeof(Dictionary<string, object>))
            {
                lData = (Dictionary<string, object>)lData[m_CurrentLanguage];
                foreach (KeyValuePair<string, object> l_item in lData)
                {
                    // Only keys already in the table are overwritten; new keys in the delta are
                    // ignored.
                    if (m_TextList.ContainsKey(l_item.Key))
                    {
                        // The as string cast stores null for a value that isn't a string.
                        m_TextList[l_item.Key] = l_item.Value as string;
                    }
                }
                UnityEngine.Debug.Log("LoadLocalisationDelta - Complete");
            }
        }

        // Find specific text
        public string GetLocalisation(string lId)
        {
            // With m_Debug on, the text is wrapped in brackets, e.g. "Play" becomes "[Play]".
            return m_TextList == null || !m_TextList.ContainsKey(lId) ? string.Format("MISSING TEXT - {0}", lId) : (m_Debug ? string.Format("[{0}]", m_TextList[lId]) : m_TextList[lId]);
        }

        public string GetLocalisation(LocalisationEnum lId)
        {
            return GetLocalisation(lId.ToString());
        }

        public string GetLocalisation(LocalisationEnum lId, params string[] lFormatArgs)
        {
            string l_string = GetLocalisation(lId.ToString());
            // E.g. "Level {0}" with "3" gives "Level 3"; string.Format throws if the text uses a
            // placeholder index beyond the arguments given.
            return string.Format(l_string, lFormatArgs);
        }

        public string GetLocalisationComponent(string pId)
        {
            // Behaves exactly like GetLocalisation(string).
            return m_TextList == null || !m_TextList.ContainsKey(pId) ? string.Format("MISSING TEXT - {0}", pId) : (m_Debug ? string.Format("[{0}]", m_TextList[pId]) : m_TextList[pId]);
        }

        // the specified id is available in our localisation database
        public bool HasLocalisation(string lId)
        {
            // Also false when no table is loaded.
            return m_TextList == null || !m_TextList.ContainsKey(lId) ? false : true;
        }

        public void PurgeLocalisation()
        {
            m_TextList = null;
            m_Loaded = false;
        }

        public string GetLocalisationPlural(string lId, int val)
        {
            // Any count other than 1, including 0 and negative values, adds "s" to the key, e.g.
            // "Coin" becomes "Coins".
            if (val != 1)
            {
                lId += "s";
            }
            return GetLocalisation(lId);
        }

        // looks for a sequentially numbered list of text items in the database (e.g. MYTEXT1, MYTEXT2, MYTEXT3)
        // returns an array of the matching keys
        public LocalisationEnum[] GetLocalisationSequence(string lKeyBase, int lStart = 1, int lEnd = int.MaxValue)
        {
            if (lEnd < lStart)
            {
                // Returns null here instead of an empty array.
                UnityEngine.Debug.LogError("End value must be greater than or equal to start.");
                return null;
            }
            List<LocalisationEnum> l_keys = new List<LocalisationEnum>();

            // Checks LocalisationEnum names, not the loaded table, and stops at the first gap:
            // MYTEXT1, MYTEXT2 and MYTEXT4 yield only the first two. With the default end, that
            // first missing name is what ends the loop.
            for (int i = lStart; i <= lEnd; i++)
            {
                string key = lKeyBase + i.ToString();
                if (Enum.IsDefined(typeof(LocalisationEnum), key))
                {
                    l_keys.Add((LocalisationEnum)Enum.Parse(typeof(LocalisationEnum), key));
                }
                else
                {
                    break;
                }
            }

            return l_keys.ToArray();
        }

        // Searches localisation for any key that contains substring, useful for batching clean up
        public string[] FindLocalisationWithName(string substring)
        {
            List<string> matches = new List<string>();
            foreach (KeyValuePair<string, string> pair in m_TextList)
            {
                // Matches on keys with a case-sensitive ordinal search and returns keys, not
                // texts.
                if (pair.Key.Contains(substring))
                {
                    matches.Add(pair.Key);
                }
            }
            return matches.ToArray();
        }
    }

    /// <summary>
    /// Provides the "LocalisationDelta" sector name, and both of its validation hooks accept any
    /// content.
    /// </summary>
    public class LocalisationDeltaStaticDataCache : StaticDataCache
    {
        public override string SectorName
        {
            get
            {
                return "LocalisationDelta";
            }
        }

        protected override bool RuntimeValidate(Dictionary<string, object> content)
        {
            return true;
        }

        protected override bool BuildtimeValidate(Dictionary<string, object> content)
        {
            return RuntimeValidate(content);
        }
    }
}
