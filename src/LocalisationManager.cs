/*
 * Loads a language's key-to-text table from a JSON TextAsset in Resources named by the language
 * code, and can then overlay changed strings from a remote static data cache. Init picks the code
 * from ForceLanguage, a saved PlayerPref, the device or the fallback, loads it (falling back if
 * the load fails), and selects a font replacement and font scale for that code. Lookups return a
 * "MISSING TEXT" placeholder for unknown keys and wrap text in brackets in debug mode.
 * LoadLanguageCallback runs after each load attempt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LocalisationManager : SingletonMonoBehaviour<LocalisationManager>
{
	public delegate void LocalisationManagerCallback ();
	[Header("Debug")]
	public bool m_Debug = false;
	public bool m_EditorOverride = false;
	public LanguageEnum m_EditorLanguage = LanguageEnum.en;
	[SerializeField]
	bool m_ForceFallbackLanguage = false;

	[SerializeField]
	bool m_InitOnAwake = false;
	
	[Header("Font Overrides")]
	[Tooltip("This should be a font that contains every single character like Arial")]
	public UIFont fallbackFont = null;
	[Tooltip("This should be a reference UIFont that points to your default font")]
	public UIFont referenceFont = null;
	[Tooltip("A list of fonts that should nopt be changed to the reference font on load")]
	public UIFont[] doNotOverride = null;

	[Serializable]
	public class FontLanguageOverride
	{
		public UIFont m_Font;
		public LanguageEnum m_Language = LanguageEnum.en;
	}
	/// <summary>
	/// The first entry whose language matches the requested code sets referenceFont.replacement.
	/// </summary>
	public FontLanguageOverride[] LanguageOverrides = null;
	
	[Header("Fallback Language")]
	[SerializeField]
	LanguageEnum m_FallbackLanguage = LanguageEnum.en;
	
	[Serializable]
	class FontScaleOverride
	{
		public float m_FontScale = 1.0f;
		public LanguageEnum m_Language = LanguageEnum.en;
		
		[SerializeField]
		[Multiline]
		string m_Notes = String.Empty;
	}
	
	[SerializeField]
	FontScaleOverride[] m_FontScaleOverrides;

	//Online Updates
	public bool m_OnlineUpdates = false;
	
	/// <summary>
	/// Null until a load succeeds, and again after PurgeLocalisation.
	/// </summary>
	Dictionary<string, string> m_TextList;
	
	bool m_Loaded = false;
	/// <summary>
	/// One-shot requested code, consumed and cleared by FindLanguage.
	/// </summary>
	string m_TempLanguage = String.Empty;
	string m_CurrentLanguage = String.Empty;
	
	LocalisationManagerCallback m_LoadCallback = null;

	LocalisationDeltaStaticDataCache m_LocalisationDeltaStaticDataCache = null;
	
	[SerializeField]
	float m_FontScale = 1.0f;
	public String CurrentLanguage
	{
		get
		{
			return m_CurrentLanguage;
		}
	}
	public String ForceLanguage
	{
		// Takes effect only on the next Init.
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

	string m_LetterListExtention = String.Empty;
	/// <summary>
	/// Extra characters appended to the LetterList text before glyphs are requested.
	/// </summary>
	public virtual string LetterListExtention
	{
		get { return m_LetterListExtention; }
		set { m_LetterListExtention = value; }
	}

	public override void Awake()
	{
		base.Awake();
		
		if (m_InitOnAwake || !Application.isPlaying)
		{
			Init();
		}
	}

	public void Init()
	{
		FindLanguage();
	}

	/// <summary>
	/// The font override and scale are matched against the requested code, even when the fallback
	/// language was loaded instead. When no scale matches, the scale resets to 1.
	/// </summary>
	void FindLanguage()
	{
		if (String.IsNullOrEmpty(m_TempLanguage))
			m_TempLanguage = GetLocalisationAs2CharCode();

		LoadLocalisation(m_TempLanguage);
		if(!m_Loaded)
		{
			//we cant find our desired language
			LoadLocalisation(m_FallbackLanguage.ToString());
		}
		
		if (LanguageOverrides != null)
		{
			for (int i = 0; i < LanguageOverrides.Length; i++)
			{
				if (LanguageOverrides[i].m_Language.ToString() == m_TempLanguage)
				{
					referenceFont.replacement = LanguageOverrides[i].m_Font;

					break;
				}
			}
		}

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
		// Cleared so that the next Init detects the language again unless ForceLanguage is set.
		m_TempLanguage = String.Empty;
	}

	//Each platforms needs to be able to return a 2 letter ISO code
	public String GetLocalisationAs2CharCode()
	{
		// A saved preference is returned as stored. A device code is normalised only for the
		// listed Portuguese and Chinese variants. When the device gives null, Unity's system
		// language is mapped, with unlisted languages becoming "en". The result is saved so later
		// runs reuse it.
		String lLang = m_FallbackLanguage.ToString();

		if (m_ForceFallbackLanguage)
		{
			return m_FallbackLanguage.ToString();
		}
		else
		{
			if (PlayerPrefs.HasKey("GameLanguage"))
			{
				lLang = PlayerPrefs.GetString("GameLanguage");
				return lLang;
			}

			//////////////////////
			//From device
			lLang = FFUtils.GetLanguageCode();

			MoonBug.ApplicationData((int)eMB_CUSTOM_TRACKING_TYPE.LOAD_START, "Device Language = " + lLang);

			if (lLang != null)
			{
				switch (lLang)
				{
					case "pt":
					case "pt_BR":
						lLang = "pt_br";
						break;
					case "zh-Hans":
					case "zh_CN":
						lLang = "zh_cn";
						break;			
					default:
						break;
				}
			}
			else
			{
				switch (Application.systemLanguage)
				{
						case SystemLanguage.English:    lLang =  "en";  break;
						case SystemLanguage.French:     lLang =  "fr";  break;
						case SystemLanguage.Italian:    lLang =  "it";  break;
						case SystemLanguage.German:     lLang =  "de";  break;
						case SystemLanguage.Spanish:    lLang =  "es";  break;
						case SystemLanguage.Norwegian:  lLang =  "no";  break;
						case SystemLanguage.Swedish:    lLang =  "sv";  break;
						case SystemLanguage.Finnish:    lLang =  "fi";  break;
						case SystemLanguage.Danish:     lLang =  "da";  break;
						case SystemLanguage.Russian:    lLang =  "ru";  break;
						case SystemLanguage.Turkish:    lLang =  "tr";  break;
						case SystemLanguage.Portuguese: lLang =  "pt";  break;
						case SystemLanguage.Thai:       lLang =  "th";  break;
						case SystemLanguage.Polish:     lLang =  "pl";  break;
						case SystemLanguage.Vietnamese: lLang =  "vi";  break;
						default:                        lLang =  "en";  break;
				}
			}

			if (!m_ForceFallbackLanguage)
				PlayerPrefs.SetString("GameLanguage", lLang);
		}
		
		return lLang;
	}

	public void PrepareDynamicFont(Font lTargetFont, int lUnscaledFontSize)
	{
		// If LetterList is missing, the placeholder text is requested instead.
		string fontText = GetLocalisation(LocalisationEnum.LetterList.ToString());
		fontText = fontText + LetterListExtention;
		lTargetFont.RequestCharactersInTexture(fontText, GetScaledFontSize(lUnscaledFontSize));
	}	
	
	public int GetScaledFontSize(int lFontSize)
	{
		// For example, size 24 with scale 1.25 gives 30.
		return Mathf.RoundToInt(((float)lFontSize) * FontScale);
	}

	/// <summary>
	/// Reloading the language already loaded returns early without running the callback, while a
	/// different language purges the table first. m_CurrentLanguage is set even when no asset
	/// exists, in which case m_Loaded stays false so FindLanguage tries the fallback.
	/// </summary>
	public void LoadLocalisation(string lLanguage)
	{
		if(m_Loaded) 
		{
			//if we already loaded this language
			if(lLanguage != m_CurrentLanguage) 
			{
				//but its not the current one we need
				PurgeLocalisation();
			}else{
				//we already are the current langauge.
				return;
			}
		}
		
		m_CurrentLanguage = lLanguage;

		TextAsset text =  Resources.Load<TextAsset>(lLanguage);
			
		if (text != null)
		{
			var tDictionary = (Dictionary<string, object>)BrivaRo.MiniJSON.Json.Deserialize(text.text);
			
			m_TextList = new Dictionary<string, string>();
			
			Dictionary<string, object>.Enumerator iter = tDictionary.GetEnumerator();
			while(iter.MoveNext()) 
			{
				// Every JSON value is stored as its string form.
				m_TextList.Add (iter.Current.Key, iter.Current.Value.ToString());
			}
		
			Resources.UnloadAsset(text);

			m_Loaded = true;
		}
	
		if (m_OnlineUpdates)
		{
			m_LocalisationDeltaStaticDataCache = new LocalisationDeltaStaticDataCache();	
			if (m_LocalisationDeltaStaticDataCache != null)
			{
				// Applies the cached delta synchronously, with no error and the changes flag set.
				LoadLocalisationDelta(null, m_LocalisationDeltaStaticDataCache.GetDocumentSync(), true);
			}
		}
		
		if (m_LoadCallback != null)
			m_LoadCallback();
	}

	/// <summary>
	/// Does nothing, and never calls lCallback, unless a load with online updates created the
	/// cache.
	/// </summary>
	public void CheckOnlineLocalisation(Action<Boolean> lCallback)
	{
		if (m_LocalisationDeltaStaticDataCache != null)
			m_LocalisationDeltaStaticDataCache.GetDocument((lFuzzNetError, lData, lChangesOccurred) =>
			{		
				LoadLocalisationDelta(lFuzzNetError, lData, lChangesOccurred);
				if (lCallback != null)
					lCallback(lChangesOccurred);
			});
	}
	
	/// <summary>
	/// Applies only the section for the current language, and overwrites only keys already in the
	/// table; new keys are ignored and values that are not strings become null.
	/// </summary>
	void LoadLocalisationDelta(EvneDor.FuzzNetError lFuzzNetError, Dictionary<string, object> lData, bool lChangesOccurred)
	{
		if (lFuzzNetError == null && lData != null && m_TextList != null && lData.ContainsKey(m_CurrentLanguage) && lData[m_CurrentLanguage] != null && lData[m_CurrentLanguage].GetType() == typeof(Dictionary<string, object>))
		{
			lData = (Dictionary<string, object>)lData[m_CurrentLanguage];
			foreach (KeyValuePair<string, object> kvp in lData)
			{
				if (m_TextList.ContainsKey(kvp.Key))
					m_TextList[kvp.Key] = kvp.Value as string;
			}
			Debug.Log("LoadLocalisationDelta - Complete");
		}
	}

	public String GetLocalisation(String lId)
	{
		if(m_TextList == null || m_TextList.ContainsKey(lId) == false)
		{
			// For example, an unknown key "Title" returns "MISSING TEXT - Title".
			return String.Format("MISSING TEXT - {0}", lId);
		}
		if(m_Debug)
		{
			return String.Format("[{0}]", m_TextList[lId]);
		}
		else
		{
			return m_TextList[lId];
		}
	}	
	
	public String GetLocalisation(LocalisationEnum lId)
	{
		return GetLocalisation(lId.ToString());
	}

	public String GetLocalisation(LocalisationEnum lId, params string[] lFormatArgs)
	{
		// The arguments are inserted into the localised template, or into the placeholder when the
		// key is missing.
		return String.Format(GetLocalisation(lId.ToString()), lFormatArgs);
	}
	
	public String GetLocalisationComponent(string pId)
	{
		if(m_TextList == null || m_TextList.ContainsKey(pId) == false)
		{
			return String.Format("MISSING TEXT - {0}", pId);
		}
		if(m_Debug)
		{
			return String.Format("[{0}]", m_TextList[pId]);
		}
		else
		{
			return m_TextList[pId];
		}
	}

	public bool HasLocalisation(string lId)
	{
		bool result = true;
		// True only when a table is loaded and contains the key.
		return (m_TextList != null && m_TextList.ContainsKey(lId) == result);
	}
	
	public void PurgeLocalisation()
	{
		m_TextList = null;
		m_Loaded = false;
	}

	/// <summary>
	/// For example, "Coin" with 0 or 3 looks up "Coins", and with 1 looks up "Coin".
	/// </summary>
	public string GetLocalisationPlural(string lId, int val)
	{
		if(val != 1)
		{
			lId = lId + "s";
		}
		
		return GetLocalisation(lId);
	}

	/// <summary>
	/// With base "Tip" and start 1, it collects Tip1, Tip2 and so on, stopping at the first name
	/// not defined in LocalisationEnum. It returns an empty array if Tip1 is missing, and null if
	/// lEnd is less than lStart.
	/// </summary>
	public LocalisationEnum[] GetLocalisationSequence(string lKeyBase, int lStart = 1, int lEnd = Int32.MaxValue)
	{
		string baseKeyName = lKeyBase;

		if(lEnd < lStart)
		{
			Debug.LogError("End value must be greater than or equal to start.");
			return null;
		}

		List<LocalisationEnum> tempList = new List<LocalisationEnum>();

		for(int tempCount = lStart; tempCount <= lEnd ; tempCount++)
		{
			string localisationKey = baseKeyName + tempCount.ToString();
			
			if(Enum.IsDefined(typeof(LocalisationEnum), localisationKey))
			{
				tempList.Add((LocalisationEnum)Enum.Parse(typeof(LocalisationEnum), localisationKey));
			}
			else
			{
				break;
			}
		}

		return tempList.ToArray();
	}

	public string[] FindLocalisationWithName(string substring)
	{
		List<string> stringList = new List<string>();

		foreach( KeyValuePair<string, string> localiseString in m_TextList)
		{
			// String.Contains is case-sensitive here.
			if(localiseString.Key.Contains(substring))
			{
				stringList.Add(localiseString.Key);
			}
		}

		return stringList.ToArray();
	}

}





/// <summary>
/// Remote static data sector "LocalisationDelta"; both validations accept any content.
/// </summary>
public class LocalisationDeltaStaticDataCache : EvneDor.StaticDataAPI.StaticDataCache.StaticDataCache
{
	public override string SectorName { get { return "LocalisationDelta"; } }

	protected override bool RuntimeValidate(System.Collections.Generic.Dictionary<string, object> content)
	{		
		return true;
	}

	protected override bool BuildtimeValidate(System.Collections.Generic.Dictionary<string, object> content)
	{		
		return RuntimeValidate(content);
	}

}
