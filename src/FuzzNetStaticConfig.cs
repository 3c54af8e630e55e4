/*
 * Keeps a server-provided static configuration document cached in the user's settings and exposes
 * its required client version, update path and per-language localisation strings. Start unpacks
 * whatever is cached and then requests a fresh copy; a successful response overwrites the cache
 * and unpacks again.
 */
using EvneDor;
using EvneDor.StaticDataAPI.Core;
using ZenveVio;
using BrivaRo.MiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class FuzzNetStaticConfig<T> : SingletonMonoBehaviour<T> where T : SingletonMonoBehaviour<T>
{
	private const string KEY_STATICCONFIGCACHE = "static_staticConfigCache";

	private const string KEY_REQUIREDCLIENTVERSION = "static_requiredClientVersion";

	private const string KEY_UPDATEURL = "static_updateUrl";

	private string p_CurrnetLang;

	private Dictionary<string, object> p_Loca;

	/// <summary>
	/// Returns "0.0.0" when no version has been stored; Unpack is the only writer.
	/// </summary>
	public string requiredServerVersion
	{
		get
		{
			string lSetting = null;
			if (SingletonMonoBehaviour<User>.Instance.GetSetting("static_requiredClientVersion", out lSetting))
			{
				return lSetting;
			}
			return "0.0.0";
		}
		private set
		{
			SingletonMonoBehaviour<User>.Instance.SetSetting("static_requiredClientVersion", value);
		}
	}

	/// <summary>
	/// Falls back to a built-in default when no update path has been stored.
	/// </summary>
	public string updateUrl
	{
		get
		{
			string lSetting = null;
			if (SingletonMonoBehaviour<User>.Instance.GetSetting("static_updateUrl", out lSetting))
			{
				return lSetting;
			}
			return "https://play.google.com/store/apps/details?id=com.garlavio.daybrook";
		}
		set
		{
			SingletonMonoBehaviour<User>.Instance.SetSetting("static_updateUrl", value);
		}
	}

	private void Start()
	{
		Unpack();
		UpdateStaticConfig();
	}

	public void UpdateStaticConfig()
	{
		SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.Send(new GetStaticDocumentRequest
		{
			DocumentName = "StaticConfiguration",
			fuzznetRequestCompleteCallback = delegate(FuzzNetRequest request)
			{
				GetStaticDocumentResponse getStaticDocumentResponse = request.fuzznetResponse as GetStaticDocumentResponse;
				if (getStaticDocumentResponse == null || request.fuzznetError is FuzznetNetworkAccessError)
				{
					Debug.Log("[FuzzNetStaticConfig] Could not find new global config.");
				}
				else
				{
					SingletonMonoBehaviour<User>.Instance.SetSetting("static_staticConfigCache", getStaticDocumentResponse.DocumentText);
					Unpack();
				}
			}
		}, new BasicFuzzNetter.Options
		{
			networkErrorAsFuzzNetError = true
		});
	}

	private void Unpack()
	{
		// The language is recorded before the cache is read, so GetLocalisation does not unpack
		// again for this language even when no cache exists.
		string currentLanguage = Singleton<LocalisationManager>.Instance.CurrentLanguage;
		p_CurrnetLang = currentLanguage;
		string lSetting = null;
		if (SingletonMonoBehaviour<User>.Instance.GetSetting("static_staticConfigCache", out lSetting))
		{
			Dictionary<string, object> lConfig = global::BrivaRo.MiniJSON.Json.Deserialize(lSetting) as Dictionary<string, object>;
			requiredServerVersion = (string)lConfig["$RequiredClientVersionAndroid"];
			updateUrl = (string)lConfig["$UpdatePathAndroid"];
			Dictionary<string, object> lLocalisations = (Dictionary<string, object>)lConfig["$Localisation"];
			// Falls back to "en" when the current language has no table; if neither exists, p_Loca
			// keeps whatever table it held before.
			if (!lLocalisations.ContainsKey(currentLanguage))
			{
				currentLanguage = "en";
			}
			if (lLocalisations.ContainsKey(currentLanguage))
			{
				p_Loca = (Dictionary<string, object>)lLocalisations[currentLanguage];
			}
		}
		else
		{
			Debug.Log("[FuzzNetStaticConfig] Tried to unpack cache but cannot find any cached data.");
		}
	}

	public string GetLocalisation(string lKey)
	{
		// A language change since the last unpack reloads the table for the new language from the
		// cache.
		if (p_CurrnetLang != Singleton<LocalisationManager>.Instance.CurrentLanguage)
		{
			Unpack();
		}
		if (p_Loca == null)
		{
			Debug.LogError("[FuzzNetStaticConfig] Tried to get dynamic localisation but no localisation is present.");
			return string.Empty;
		}
		if (p_Loca.ContainsKey(lKey))
		{
			return (string)p_Loca[lKey];
		}
		// A missing key yields "MISSING_TEXT_" followed by the key, e.g. "MISSING_TEXT_Title" for
		// key "Title"; a missing table yields an empty string.
		Debug.LogError("[FuzzNetStaticConfig] Tried to get dynamic localisation but key not found localisation is present.");
		return $"MISSING_TEXT_{lKey}";
	}

	public string GetLocalisation(LocalisationEnum lKey)
	{
		return GetLocalisation(lKey.ToString());
	}
}
