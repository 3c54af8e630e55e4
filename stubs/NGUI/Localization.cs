// Stand-in for NGUI's Localization (NGUI not shipped): the languages named in the header of a "Localization" CSV text asset, and the chosen one, kept in PlayerPrefs "Language".
using UnityEngine;

public static class Localization
{
	static string[] mLanguages;
	static bool mLoaded;
	static string mLanguage;

	// For EngineLoop.Reset: the asset is read again and the language chosen again from PlayerPrefs.
	internal static void ResetAll()
	{
		mLanguages = null;
		mLoaded = false;
		mLanguage = null;
	}

	/// <summary>The header's column names after "KEY", or null when there is no Localization asset.</summary>
	public static string[] knownLanguages
	{
		get
		{
			if (!mLoaded)
			{
				mLoaded = true;
				TextAsset asset = Resources.Load<TextAsset>("Localization");
				if (asset != null && !string.IsNullOrEmpty(asset.text))
				{
					string header = asset.text.Split('\n')[0].Trim();
					string[] columns = header.Split(',');
					if (columns.Length > 1)
					{
						mLanguages = new string[columns.Length - 1];
						for (int i = 1; i < columns.Length; ++i) mLanguages[i - 1] = columns[i].Trim().Trim('"');
					}
				}
			}
			return mLanguages;
		}
	}

	/// <summary>The chosen language; at first the saved one, else the first known language.</summary>
	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
			{
				string[] known = knownLanguages;
				mLanguage = PlayerPrefs.GetString("Language", known != null && known.Length > 0 ? known[0] : "English");
			}
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
		}
	}
}
