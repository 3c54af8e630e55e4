/*
 * Wraps an ad manager for the game, and defining HUGOADVERTS_LOG keeps the debug log calls below
 * in the build. Start creates the manager and hooks its static events, and a coroutine initialises
 * it once the game's network object and performance detector exist. Callers pass an AdSector to
 * IsAdSectorAvailable and DisplayAdvert, and GetSectorName maps it to a string by index. For
 * sectors that are not interstitials, _OnAboutToShowSector mutes audio and the completion handler
 * in DisplayAdvert restores it, and the two share m_StoredMasterVolume. Daily video views are kept
 * in user settings.
 */
#define HUGOADVERTS_LOG
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BrivaRo.Adverts;
using EvneDor;



public class MiderelAdverts : SingletonMonoBehaviour<MiderelAdverts>
{
	private IAdManager _adManager;
	public bool isTakeoverAdActive { get; private set; }
	AdSector m_LastSector;

	#region Ad Sectors
	/// <summary>
	/// Indexed by AdSector value, so the enum and this array must keep the same order and length;
	/// for example, LIFELOST_INTERSTITIAL (9) maps to "LifeLostInterstitial".
	/// </summary>
	private string[] AdSectorNames = 
	{ 	"GeneralInterstitial", //WARNING: Must keep this first in the list.

		"SaveMe",
		"StartBoost",
		"MenuRewards",
		"SkateboardOffer",
		"Waterfall", // Old. Not used. Still results in devs having to implement inactive code.
        "DoubleVideo",
        "BootupInterstitial",
		"SubMenuInterstitial",
        "LifeLostInterstitial",
        "DoubleMysteryBox"
    };

	public enum AdSector
	{
		INTERSTITIAL = 0,
		SAVE_ME,
		START_BOOST,
		MENU_OFFERS,
		SKATEBOARD_OFFER,
		WATERFALL,
		DOUBLE_VIDEO,
		BOOT_INTERSTITIAL,
		SUBMENU_INTERSTITIAL,
        LIFELOST_INTERSTITIAL,
        DOUBLE_MYSTERYBOX_VIDEO
	};
	#endregion
	
	[SerializeField] private MainMenuInterstitialMessage m_InterstitialPanel;

	/// <summary>
	/// Cleared before the first CreateMessage call, so Update requests the boot interstitial only
	/// once per instance.
	/// </summary>
	private bool m_NeedToCheckInterstitialFlag = true;
	/// <summary>
	/// -1 means no volume is stored; _OnAboutToShowSector fills it, and the ad completion handler
	/// restores it and resets it to -1.
	/// </summary>
	private float m_StoredMasterVolume = -1.0f;

	void Start()
	{
		isTakeoverAdActive = false;

		bool lVerbose;
		// When the setting is missing, logging stays silent; the debug toggle below writes the
		// same key.
		if (!User.Instance.GetSetting("MiderelAdverts.VerboseLogging", out lVerbose)) { lVerbose = false; }
		_adManager = FuzzNetAdManager.CreateInstance(lVerbose ? FuzzNetAdManager.LoggingMode.Verbose : FuzzNetAdManager.LoggingMode.Silent);
		FuzzNetAdManager.OnPluginCreated += _OnProviderInit;
		FuzzNetAdManager.CustomMetaDataValidationMethod = _CustomMetaDataValidation;

		// Unsubscribing first stops these static events from holding this handler twice.
		FuzzNetAdManager.OnPresentSector -= _OnAboutToShowSector;
		FuzzNetAdManager.OnPresentSector += _OnAboutToShowSector;

		FuzzNetAdManager.OnProcessServerFlags -= _OnProcessServerFlags;
		FuzzNetAdManager.OnProcessServerFlags += _OnProcessServerFlags;

		StartCoroutine(_DelayedInit());

		GameController.Instance.PauseCallback += ApplicationPause;

		MoonBug.AddToggle(-1, "Advert Logs", FuzzNetAdManager.LogMode == FuzzNetAdManager.LoggingMode.Verbose,
			(bool lValue) => { FuzzNetAdManager.LogMode = lValue ? FuzzNetAdManager.LoggingMode.Verbose : FuzzNetAdManager.LoggingMode.Silent;
			User.Instance.SetSetting("MiderelAdverts.VerboseLogging", lValue);
		});
	}

	private IEnumerator _DelayedInit()
	{
		// Polls once per frame, because Init needs both the network object and the performance
		// level.
		while (GameController.Instance.fuzzNetter == null || PerformanceDetector.Instance == null)
		{
			yield return null;
		}

		if(_adManager is FuzzNetAdManager)
		{
			int lAdVideoPerformanceFlag = 0;
			// HIGH or UNKNOWN gives flag 3, MEDIUM gives 2 and LOW gives 1; any other level leaves
			// it at 0.
			switch (PerformanceDetector.Instance.performanceLevel)
			{
				case PerformanceDetector.PerformanceLevel.UNKNOWN: //If Performance is Unknown.. just go ahead and assume high
				case PerformanceDetector.PerformanceLevel.HIGH:
					lAdVideoPerformanceFlag = 3;
					break;
				case PerformanceDetector.PerformanceLevel.MEDIUM:
					lAdVideoPerformanceFlag = 2;
					break;
				case PerformanceDetector.PerformanceLevel.LOW:
					lAdVideoPerformanceFlag = 1;
					break;
			}
        	FuzzNetAdManager.Instance.Init(GameController.Instance.fuzzNetter, BuildConfig.GetData("AppVersion"), lAdVideoPerformanceFlag);
		}
		else
		{
			DebugLog("[Advert] AdManager is not a FuzzNetAdManager");
		}

		DebugLog("Waiting for MessageManager.Instance");
	}

	void Update()
	{
		if(GameController.Instance != null)
		{
			// Once the message manager is up, the boot interstitial is queued for the first visit to the main menu.
			if(m_NeedToCheckInterstitialFlag && MessageScreens.MessageManager.Instance != null)
			{
				m_NeedToCheckInterstitialFlag = false;
				MainMenuInterstitialMessage.CreateMessage();
			}
		}
	}

	void ApplicationPause(bool pauseState)
	{
		if(_adManager!=null)
		{
			// Only a resume (pauseState false) reaches the manager, so it is always passed false.
			if(!pauseState)
			{
				_adManager.handleActiveStateChange(pauseState);
			}
		}
	}

	private void _OnProviderInit(IAdProvider lProvider, string[] lTags)
	{
		Dictionary<string, object> lInitParameters = new Dictionary<string, object>();
		var lProviderName = lProvider.getName().ToLower();

		lProvider.init(lInitParameters, lTags);
	}

	private void _OnProcessServerFlags(string[] lFlags)
	{
		for (int i = 0; i < lFlags.Length; i++)
		{
			// For example, "REDUCED_ANALYTICS_IDX=4" yields 4; the text after the first '=' must
			// be an integer, or Convert.ToInt32 throws.
			if (lFlags[i].Contains("REDUCED_ANALYTICS_IDX="))
			{
				string lReducedAnalyticsIndex = lFlags[i].Split('=')[1];
				int lAnalyticsIdx = System.Convert.ToInt32(lReducedAnalyticsIndex);
				int lCurrentAnalyticsIdx = -1;
				User.Instance.GetSetting("ReducedAnalyticsIdx", out lCurrentAnalyticsIdx);

				// With a stored index of 2 and a server index of 4, 4 is stored and reduced
				// analytics is switched off; a negative server index also does this, and an equal
				// or lower one changes nothing.
				if ((lCurrentAnalyticsIdx < lAnalyticsIdx) || (lAnalyticsIdx < 0))
				{
					User.Instance.SetSetting("ReducedAnalyticsIdx", lAnalyticsIdx); //first write the latest index
					User.Instance.SetSetting("ReducedAnalytics", false); //turn off reduced analytics when index is higher
				}
			}
		}
	}

	public void DisplayAdvert(AdSector sector, System.Action<AdvertDisplayResult> callback) 
	{

		if (_adManager != null) 
		{
	        DebugLog("DisplayAdvert for sector: " + sector);

			// The completion handler reads this to look up the sector's type; a second
			// DisplayAdvert call before completion overwrites it.
			m_LastSector = sector;

			isTakeoverAdActive = true;

			_adManager.showAd(GetSectorName(sector), (AdvertDisplayResult lResult) => 
            {
		        Debug.Log("MiderelAdverts, ad complete wrapper entry.");

				isTakeoverAdActive = false;

		        if (callback != null) 
				{
		            callback(lResult);
		            // Nulling the captured callback keeps a repeated completion from reaching the
		            // caller again.
		            callback = null; // prevent from being called more than once
		        }

				FFAdSector lLastDisplayedAdSector = FuzzNetAdManager.Instance.FindSector( GetSectorName(m_LastSector) );
				if (lLastDisplayedAdSector != null )
				{
					// _OnAboutToShowSector never mutes for interstitials, so only other sector
					// types restore the volume here.
					if ( lLastDisplayedAdSector.sectorType != FFAdSector.AdType.Interstitial )
					{
	                	// After ad, code to end muting with visual effect etc
	                	if(m_StoredMasterVolume != -1.0f)
						{
							Debug.Log("Restored master volume for advert at:" + m_StoredMasterVolume);
							AudioListener.volume = m_StoredMasterVolume;
							m_StoredMasterVolume = -1.0f;
							MusicBehaviour.Instance.PauseMusic(false);
						}
						else
						{
							Debug.LogError ("MiderelAdverts expected to have stored the master volume on advert start to restore now, but it has not been set.");
						}
					}
				}
				else
				{
					DebugLogError(String.Format("Expected last sector to be known by FuzzNetAdManager, SectorEnum:{0} sectorName:{1}", m_LastSector, GetSectorName(m_LastSector)));
				}
            });
        }
        else if (callback != null)
		{
            // With no manager, the caller gets Failed synchronously.
            callback(AdvertDisplayResult.Failed);
        }
    }

    public bool IsAdSectorAvailable(AdSector sector)
	{
		if (_adManager != null)
		{
			return _adManager.isAdSectorAvailable(GetSectorName (sector));
		}

		return false;
    }

	public string GetSectorName(AdSector lSector)
	{
		// A cast value outside the array throws IndexOutOfRangeException.
		return AdSectorNames[(int)lSector];
	}

    void _OnAboutToShowSector(FFAdSector lSector)
    {
		if (lSector.sectorType != FFAdSector.AdType.Interstitial )
		{
			Debug.Log("Silencing master volume for advert...");
			// Saved so that the completion handler in DisplayAdvert can put it back.
			m_StoredMasterVolume = AudioListener.volume;
			AudioListener.volume = 0;
			MusicBehaviour.Instance.PauseMusic(true);
		}
    }

    bool _CustomMetaDataValidation(string lSectorName, EvneDor.AdPriority.AdPriority.AdSectorMetaData lMetaData)
    {
        DebugLog("_CustomMetaDataValidation called in MiderelAdverts for sector: " + lSectorName);
        // Every sector's metadata is accepted.
        return true;
    }

    static void OnTapjoyPointsEarned(int lAmount)
    {
        DebugLog("[Advert]TapPoints Spent successfully, award player with coins: "+lAmount);

    }

	/// <summary>
	/// Returns null when the manager is not a FuzzNetAdManager or when FindSector finds no sector
	/// with that name.
	/// </summary>
	public FFAdSector GetSector(AdSector lSector)
    {
		if (_adManager is FuzzNetAdManager)
		{
			var lManager = _adManager as FuzzNetAdManager;
			return lManager.FindSector(GetSectorName(lSector));
		}

		return null;
    }

    public FuzzNetAdManager GetManagerHack()
    {
		if (_adManager is FuzzNetAdManager)
		{
			return _adManager as FuzzNetAdManager;
		}

		return null;
	}

	#region Interface methods
	/// <summary>
	/// If the stored day-of-year differs from today's, the counter is reset to 0 and today is
	/// stored. Only the day of the year is compared, so the same date one year later counts as the
	/// same day.
	/// </summary>
	public int GetVideosViewedToday()
	{
		int lLastDayRecorded = 0;
		int lViewedCount = 0;

		int lMaxViewsForIncentive = (int)GameController.Instance.dailyVideoGemRewards;

		User.Instance.GetSetting("DailyVideoCounter", out lViewedCount);
		User.Instance.GetSetting("LastVideoDay", out lLastDayRecorded);

		if (lLastDayRecorded != DateTime.Now.DayOfYear)
		{
			lViewedCount = 0;
			User.Instance.SetSetting("DailyVideoCounter", 0);

			User.Instance.SetSetting("LastVideoDay", DateTime.Now.DayOfYear);
		}

		return lViewedCount;
	}

	public void CountDailyVideoView()
	{
		// Adds one without checking the day, so a stale counter is reset only by
		// GetVideosViewedToday.
		User.Instance.IncrementSetting("DailyVideoCounter", 1);
	}
	#endregion


	#region Debugging
	/// <summary>
	/// Calls to these helpers are dropped at build time unless HUGOADVERTS_LOG is defined, and each
	/// helper prefixes its message with [Advert].
	/// </summary>
	[System.Diagnostics.Conditional("HUGOADVERTS_LOG")]
	private static void DebugLog (string lLog) { Debug.Log (string.Format("[Advert]{0}", lLog)); }
	[System.Diagnostics.Conditional("HUGOADVERTS_LOG")]
	private static void DebugLogWarning(string lLog) { Debug.LogWarning(string.Format("[Advert]{0}", lLog)); }
	[System.Diagnostics.Conditional("HUGOADVERTS_LOG")]
	private static void DebugLogError(string lLog) { Debug.LogError(string.Format("[Advert]{0}", lLog)); }

	#endregion
}
