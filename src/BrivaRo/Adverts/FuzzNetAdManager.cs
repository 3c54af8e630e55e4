/*
 * Loads an advert priority list, turns it into named ad sectors backed by provider objects, and
 * decides when adverts from those sectors may be shown. Init stores the app version and tier, then
 * GetOrLoadPriorityList either asks the server for a newer list or falls back to the user-saved
 * copy and then a bundled text asset; every path ends in _HandlePrioritySetting. That method saves
 * the list, applies server flags to WebViewCrashDetector, filters sectors, creates provider child
 * objects through OnPluginCreated, and builds FFAdSector entries keyed by lower-case name. Callers
 * then use isAdSectorAvailable and showAd, while cooldown ticks, impression counts, a first-boot
 * tick and the last reset day persist in User settings.
 */
using UnityEngine;
using System.Collections.Generic;
using EvneDor.AdPriority;
using EvneDor;
using System;
using BrivaRo.MiniJSON;

//This is the adManager class that is supposed to create and maintain a list of  Ad Sectors
namespace BrivaRo.Adverts
{
    /// <summary>
    /// Reached through Instance, but most state is static, so the log mode, tier setting, pending
    /// advert callback and resume flag belong to the class rather than to a component.
    /// </summary>
    public class FuzzNetAdManager : MonoBehaviour, IAdManager
    {
        /// <summary>
        /// Resources path of the bundled fallback list; its JSON is an object keyed by platform
        /// code, and it is read only when no user-saved list exists.
        /// </summary>
        private const string PRECACHE_FILE = "PreCache/Unity5/PreCachedAdverts";
        /// <summary>
        /// User setting holding the last server response, serialized, that _LoadCachedPriorityList
        /// reads back.
        /// </summary>
        private const string LOCAL_CACHE_KEY = "CachedAdvertPriorityList";
        /// <summary>
        /// Data version of the saved list; it is sent with each request so the server can tell
        /// whether the client is current.
        /// </summary>
        private const string LOCAL_VERSION = "CachedAdvertPriorityListVersion";
        /// <summary>
        /// Per-sector key prefix; the value is DateTime.Now.Ticks when the last advert result came
        /// back, or 0 after a daily reset.
        /// </summary>
        private const string COOL_DOWN_PREFIX = "FuzzyAds_Cooldown_";
        /// <summary>
        /// Per-sector impression count, raised on every showAd and set to 0 by the daily reset.
        /// </summary>
        private const string IMPRESSION_COUNT_PREFIX = "FuzzyAds_Impressions_";
        /// <summary>
        /// Holds DateTime.Now.DayOfYear of the last reset check, not a full date.
        /// </summary>
        private const string LAST_INIT_DAY_KEY = "FuzzyAds_LastInit";
        /// <summary>
        /// Ticks of the first _ResetTimeBasedData run, written once and used as the start of every
        /// sector's grace period.
        /// </summary>
        private const string FIRST_BOOT_TICK_KEY = "FuzzAds_FirstInit";
        /// <summary>
        /// Prefix of a server flag whose '|'-separated remainder becomes the crash whitelist.
        /// </summary>
        private const string CRASH_TEST_WHITE_LIST_TAG = "CRASH_TEST_WHITELIST";
        /// <summary>
        /// Prefix of a server flag followed by an integer crash-test trigger index.
        /// </summary>
        private const string CRASH_TEST_PREFIX = "CRASH_TEST_INDEX_";
        private static LoggingMode m_LogMode;
        /// <summary>
        /// Provider name to tier, rebuilt from AllProviders on each priority handling; a provider
        /// missing from it is never filtered by tier.
        /// </summary>
        private static Dictionary<string,int> m_ProviderTiers;
        /// <summary>
        /// Highest provider tier allowed to start; a provider whose tier is greater is skipped.
        /// Stays 1 until Init sets it.
        /// </summary>
        private static int m_TierSetting = 1;
        
        public static LoggingMode LogMode { get { return m_LogMode; } set { m_LogMode = value; } }

        public static FuzzNetAdManager Instance { get; private set; }

        private class ProviderEntry
        {
            public IAdProvider Provider;
            public string[] Tags;
        }
        public enum LoggingMode
        {
            Silent,
            Verbose
        }
						
		/// <summary>
		/// Netter stored by Init and used for every priority request.
		/// </summary>
		private static EvneDor.BasicFuzzNetter m_FuzzNet;

        /// <summary>
        /// Provider creation depends on this handler: without a subscriber _InitProvider creates
        /// nothing, and sector building is then skipped as long as no provider exists.
        /// </summary>
        public static event PluginCreated OnPluginCreated;
        public delegate void PluginCreated(IAdProvider lProvider, string[] tags);

        /// <summary>
        /// Runs last in _SectorValidForUse, only for sectors that passed the built-in checks, and
        /// its return value is final.
        /// </summary>
        public static MetaDataValidationDelegate CustomMetaDataValidationMethod { get { return m_CustomMetaDataValidationMethod; } set { m_CustomMetaDataValidationMethod = value; } }
        public delegate bool MetaDataValidationDelegate(string lSectorName, EvneDor.AdPriority.AdPriority.AdSectorMetaData lMetaData);
        /// <summary>
        /// Raised in showAd just before the impression count rises and the sector is shown.
        /// </summary>
        public static event PrePresentSectorDelegate OnPresentSector;
        public delegate void PrePresentSectorDelegate(FFAdSector lSector);
        /// <summary>
        /// Receives every comma-separated entry, including crash-test entries already handled, and
        /// a single empty entry when the server sends no flags.
        /// </summary>
        public static event ProcessServerFlagsDelegate OnProcessServerFlags;
        public delegate void ProcessServerFlagsDelegate(string[] lServerFlags);
        /// <summary>
        /// Result of _CompareVersion(A, B) seen from B: Lesser means B is lower than A at the first
        /// differing numeric part, or that no part pair parsed at all.
        /// </summary>
        public enum VersionComparison
        {
            Lesser,
            Equal,
            Greater
        }

        /// <summary>
        /// Set by Init and compared against each sector's version blacklist and minVersion.
        /// </summary>
        private static string m_AppVersion;

        private static string[] FLAGS_FROM_SERVER;
        private static MetaDataValidationDelegate m_CustomMetaDataValidationMethod;

        [SerializeField]
        private TextAsset m_PreCachedPriorityList;
        /// <summary>
        /// Built sectors keyed by lower-case name so FindSector ignores case; cleared and refilled
        /// on each priority handling.
        /// </summary>
        private Dictionary<string, FFAdSector> m_Sectors;

        private List<string> m_ProviderWhiteList;
        /// <summary>
        /// Providers created so far, shared by every sector and kept across reloads, so a later
        /// list only adds providers whose names are new.
        /// </summary>
        private List<IAdProvider> m_Providers;
        private Transform m_Transform;
        /// <summary>
        /// Set by showAd so the resume that follows an advert does not refetch the list; the next
        /// resume consumes it.
        /// </summary>
        private static bool m_IgnoreNextResume;
        /// <summary>
        /// Wrapped result callback of the advert being shown; non-null means no result has been
        /// delivered yet. The wrapper clears the field itself, so the resume fallback acts only
        /// when the provider has not answered.
        /// </summary>
        private static System.Action<AdvertDisplayResult> m_ActiveCallback;
        /// <summary>
        /// Device board name, read from Android once and then reused for every sector.
        /// </summary>
        private static string m_DeviceModel;


        /// <summary>
        /// Only the first call sets the log mode and resolves Instance, taking an existing
        /// component in the loaded scenes before creating a new GameObject; m_Transform is assigned
        /// only for a new one. DontDestroyOnLoad keeps it across scene loads, and later calls just
        /// return the same instance.
        /// </summary>
        public static FuzzNetAdManager CreateInstance(LoggingMode lLogMode)
        {
            if (Instance == null)
            {
				m_LogMode = lLogMode;
                DebugLog("Creating FuzzNetAdManager Instance with log mode set to: "+lLogMode);

                Instance = FindObjectOfType<FuzzNetAdManager>();
				
				if(Instance == null)
				{
					GameObject newGameObj = new GameObject ("FuzzNetAdManager");
					Instance = newGameObj.AddComponent<FuzzNetAdManager>();
					Instance.m_Transform = Instance.GetComponent<Transform> ();
				}
				
				DontDestroyOnLoad(Instance.gameObject);
		}
            else
            {
                DebugLog("FuzzNetAdManager Instance already exists.");
            }

            return Instance;
        }
        /// <summary>
        /// Needs CreateInstance first and a non-null netter. A tier below 1 throws before any state
        /// changes; with a null netter the version and tier are still stored but no list is ever
        /// requested.
        /// </summary>
        public void Init(EvneDor.BasicFuzzNetter lFuzzNetter, string lAppVersion, int lTierSetting)
        {
            if (lTierSetting < 1)
                throw new ArgumentOutOfRangeException("Invalid tier setting, must be non-zero possitive integer.");

            DebugLog("FuzzNetAdManager.Init() called with app version: "+lAppVersion+" and tier setting: "+lTierSetting);

            m_AppVersion = lAppVersion;
            m_TierSetting = lTierSetting;

            m_FuzzNet = lFuzzNetter;
            if (m_FuzzNet != null)
            {
                DebugLog("Initialising FuzzNetAdManager.");
                GetOrLoadPriorityList();
            }
            else
            {
                DebugLogError("Unable to initialize FuzzNetAdManager without a valid FuzzNetter provided.");
            }
        }
        /// <summary>
        /// Creates the providers named by one sector, skipping any whose known tier exceeds
        /// m_TierSetting, and passes each the tags gathered for it across all valid sectors. Relies
        /// on m_ProviderTiers being built first. Example: with tier setting 1, a provider listed at
        /// tier 2 is skipped, while a provider absent from AllProviders is always attempted.
        /// </summary>
        private void _InitSectorProviders(EvneDor.AdPriority.AdPriority.AdSector lSector, Dictionary<string, List<string>> lPluginTags)
        {
            if (m_Providers == null)
            {
                // Capacity comes from the first sector only; the list then grows and persists
                // across sectors.
                m_Providers = new List<IAdProvider>(lSector._providers.Length);
            }

            for (int i = 0; i < lSector._providers.Length; i++)
            {
                DebugLog("FNAP - Provider: " + lSector._providers[i]);
                if (m_ProviderTiers.ContainsKey(lSector._providers[i]) && m_ProviderTiers[lSector._providers[i]] > m_TierSetting)
                {
                    DebugLog("Provider: "+lSector._providers[i]+" does not meet the tier requirements, will not initialize");
                    continue;
                }
                string[] tagsForProvider;
                if (lPluginTags.ContainsKey(lSector._providers[i]))
                {
                    tagsForProvider = lPluginTags[lSector._providers[i]].ToArray();
                }
                else {
                    // A provider with no tags is still created, with an empty array rather than
                    // null.
                    tagsForProvider = new string[0];
                }

                _InitProvider(lSector._providers[i], tagsForProvider);
            }
        }



        /// <summary>
        /// Does nothing without an OnPluginCreated subscriber. Names are matched
        /// case-insensitively, so "Foo" and "foo" count as the same provider. After a crash in an
        /// earlier check, only providers on the crash whitelist are generated.
        /// </summary>
        private void _InitProvider(string lProvider, string[] lTags)
        {
            if (OnPluginCreated == null)
            {
                DebugLogError("Unable to initialize providers unless a callback is supplied for FuzzNetAdManager.OnPluginCreated");
                return;
            }

            // m_Providers is created by _InitSectorProviders, so a call before any sector has been
            // processed does nothing.
            if(m_Providers == null)
            {
                return;
            }

            //Check if we have initialised this provider already and skip        
            for (int j = 0; j < m_Providers.Count; j++)
            {
                if (lProvider.ToLower().Equals(m_Providers[j].getName().ToLower()))
                {
                    DebugLog("FNAP - Not initialising " + m_Providers[j].getName() + " as it is already initialised");
                    return;
                }
            }
            if (WebViewCrashDetector.Instance != null && !WebViewCrashDetector.Instance.isWhitelisted(lProvider))
            {
                DebugLog("FNAP - Not initialising " + lProvider + " as it is not on the crash whitelist");
                return;
            }
            DebugLog("FNAP - Generating game object for provider: " + lProvider);
            GameObject lObject = new GameObject(lProvider);
            // Each provider lives on a child of the manager, so DontDestroyOnLoad on the manager
            // keeps providers across scene loads too.
            lObject.transform.SetParent(transform, false);
            AdNetworkProvider lPlugin = lObject.AddComponent<AdNetworkProvider>();
            lPlugin.SetName(lProvider);
            // Recorded before the handler runs, so an exception thrown by the handler still leaves
            // the provider registered and skipped on later attempts.
            m_Providers.Add(lPlugin);
            OnPluginCreated(lPlugin, lTags);
        }

        /// <summary>
        /// Without connectivity this goes straight to the cached list; otherwise it sends the
        /// stored data version and lets the reply choose. Success and failure both end in
        /// _HandlePrioritySetting, so sectors are rebuilt on every call, including each resume not
        /// caused by an advert.
        /// </summary>
        public void GetOrLoadPriorityList()
        {
            DebugLogWarning("GetOrLoadPriorityList() called.");
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                EvneDor.AdPriority.AdPriority.GetAdPriority lPriorityRequest = new EvneDor.AdPriority.AdPriority.GetAdPriority(_GetPlatformCode());

                // -1 marks that no list is saved, so any server version differs and the full reply
                // is processed. Example: stored 7 with server 7 uses the local copy; server 8
                // replaces it.
                if (!User.Instance.GetSetting(LOCAL_VERSION, out lPriorityRequest.DataVersion))
                    lPriorityRequest.DataVersion = -1;
                
                DebugLog("Request lists client data version as: "+lPriorityRequest.DataVersion);

                // Runs when the request finishes and captures lPriorityRequest so the sent version
                // can be compared with the reply.
                lPriorityRequest.fuzznetRequestCompleteCallback = (EvneDor.FuzzNetRequest request) => {
                    if (request.fuzznetError != null)
                    {
                        DebugLogWarning("FuzzNetError: " + request.fuzznetError.message);
                        _LoadCachedPriorityList();

                    }                
                    else if (request.fuzznetResponse != null)
                    {
                        DebugLogWarning("Fuzznet response acquired, casting response and processing.");

                        EvneDor.AdPriority.AdPriority.GetAdPriorityResponse lPriorityResponse = request.fuzznetResponse as EvneDor.AdPriority.AdPriority.GetAdPriorityResponse;
                        //This means the known priority version is out of date, update local and process
                        if (lPriorityResponse.DataVersion != lPriorityRequest.DataVersion)
                        {
                            // true saves the reply as the new local cache before it is processed.
                            _HandlePrioritySetting(lPriorityResponse, true);
                        }
                        else //already have latest version, load from local cache
                        {
                            DebugLogWarning("Fuzznet response indicates local data is up to date, reverting to cached priority data.");
                            _LoadCachedPriorityList();
                        }
                    }
                    else
                    {
                        DebugLogWarning("Failed to return PriorityResponse object.");
                        _LoadCachedPriorityList();
                    }
                };

                // networkErrorAsFuzzNetError makes network failures arrive as fuzznetError, so
                // they take the cached-list branch.
                m_FuzzNet.Send(
                    lPriorityRequest,
                    new EvneDor.BasicFuzzNetter.Options
                    {
                        networkErrorAsFuzzNetError = true

                    }
                );
            }
            else {
                //just load unity cached version
                DebugLogWarning("No connection, going straight to load cached priority list.");
                _LoadCachedPriorityList();
            }
        }
        /// <summary>
        /// Looks for a list in order: the user-saved serialized response, then the inspector
        /// TextAsset, then the Resources file, whose JSON holds one list string per platform code.
        /// The result is processed without overwriting the local cache, so a bundled list is not
        /// written into user settings.
        /// </summary>
        private void _LoadCachedPriorityList() {
                DebugLog("Loading local cached priority list.");

                string priorityListString = string.Empty;
                //Check user cache
                if (!User.Instance.GetSetting(LOCAL_CACHE_KEY, out priorityListString))
                {
                //Has not recieved anything from server yet, load precached version
                if (m_PreCachedPriorityList == null) {
                    // Loaded only when the inspector field is empty; the asset is then kept in the
                    // field for later calls.
                    m_PreCachedPriorityList = Resources.Load<TextAsset> (PRECACHE_FILE);
                }

                if (m_PreCachedPriorityList != null) {
                    Dictionary<string,object> allPluginList = EvneDor.MiniJSON.Json.Deserialize (m_PreCachedPriorityList.text) as Dictionary<string,object>;
                    if (allPluginList.ContainsKey (_GetPlatformCode ())) {
                        // The platform entry is itself a JSON string, which is parsed a second
                        // time below.
                        priorityListString = allPluginList [_GetPlatformCode ()] as string;
                    }
                }
            }
				
				
                EvneDor.AdPriority.AdPriority.GetAdPriorityResponse lPriorityResponse = new EvneDor.AdPriority.AdPriority.GetAdPriorityResponse();
                lPriorityResponse.Deserialise(BrivaRo.MiniJSON.Json.Deserialize(priorityListString)  as Dictionary<string,object>);

                if (lPriorityResponse != null)
                {
                    _HandlePrioritySetting(lPriorityResponse, false);
                }
                else
                {
                    DebugLogError("Failed to load local cached priority list.");
                }
        }

        /// <summary>
        /// Runs in a fixed order: reject replies missing Sectors or AllProviders, persist, apply
        /// server flags, rebuild tiers, validate sectors, gather tags, arm the crash check, create
        /// providers and sectors, then reset daily counters. Flags come first because the crash
        /// whitelist and trigger index must be set before any provider is created.
        /// </summary>
        private void _HandlePrioritySetting(EvneDor.AdPriority.AdPriority.GetAdPriorityResponse lPriorityResponse, bool lOverrideLocalCache)
        {
            if (lPriorityResponse != null)
            {
                if (lPriorityResponse.Sectors == null)
                {
                    DebugLogError("Priority response contains no sector list, reads as null.");
                    DebugLogError("Priority response:\n" + lPriorityResponse.Serialise());
                    return;
                }
                if (lPriorityResponse.AllProviders == null)
                {
                    DebugLogError("Priority response contains no AllProviders list, reads as null.");
                    DebugLogError("Priority response:\n" + lPriorityResponse.Serialise());
                    return;
                }

                DebugLog("Processing priority settings.");

                // Only server replies overwrite the cache; cached or bundled data passes false and
                // is not written back.
                if (lOverrideLocalCache)
                    User.Instance.SetSetting(LOCAL_CACHE_KEY, lPriorityResponse.Serialise());
                // A negative DataVersion is not stored, so the previous value, or -1 if none, is
                // sent on the next request.
                if (lPriorityResponse.DataVersion > -1)
                    User.Instance.SetSetting(LOCAL_VERSION, lPriorityResponse.DataVersion);
                
                //if we recieve any server flags, process them first
                _ProcessAdFlags(lPriorityResponse.AdFlags);

                if (m_Sectors == null)
                {
                    m_Sectors = new Dictionary<string, FFAdSector>(lPriorityResponse.Sectors.Length);
                }

                // Cleared on every reload so sectors the server dropped disappear; providers are
                // not cleared and remain in m_Providers.
                m_Sectors.Clear();

                //Precalc of all provider tiers for easy lookup during sector construction
                m_ProviderTiers = new Dictionary<string, int>();
                for (int j = 0; j < lPriorityResponse.AllProviders.Length; j++)
                {
                    // Dictionary.Add throws on a name repeated in AllProviders, which stops
                    // processing before any sector is built.
                    m_ProviderTiers.Add(lPriorityResponse.AllProviders [j], lPriorityResponse.GetProviderTier (lPriorityResponse.AllProviders [j]));
                }

                List<EvneDor.AdPriority.AdPriority.AdSector> validSectors = new List<EvneDor.AdPriority.AdPriority.AdSector>();
                for (int i = 0; i < lPriorityResponse.Sectors.Length; i++)
                {
                    EvneDor.AdPriority.AdPriority.AdSector lSector = lPriorityResponse.Sectors[i];

                    DebugLog("Processing Sector: " + lSector.Name);
                    if (!_SectorValidForUse(lSector))
                    {
                        continue;
                    }
                    validSectors.Add(lSector);
                } 

                // Tags are collected across all valid sectors, so a provider used by two sectors
                // receives the tags of both when it is first created.
                Dictionary<string, List<string>> sectorTags = ConstructTagDictionary(validSectors);

                // Provider start-up is where a web view crash happens, so the check is armed first.
                if (WebViewCrashDetector.Instance != null)
                {
                    // beginCheck must run before setCheckFlag: both require the local trigger
                    // index to be below the server one, and setCheckFlag raises the local index to
                    // match. Example: local 2 and server 3 start the five-second clearing
                    // coroutine, then store index 3 and set the flag; a crash within those seconds
                    // leaves the flag set for the next start.
                    WebViewCrashDetector.Instance.beginCheck();
                    WebViewCrashDetector.Instance.setCheckFlag();
                }

                //now finally actually construct us some sectors!
                for (int i = 0; i < validSectors.Count; i++)
                {
                    DebugLog("Sector'" + validSectors[i].Name + "' has passed validation checks.");
                    _InitSectorProviders(validSectors[i], sectorTags);

					// Sector creation is skipped while no provider exists at all, such as without
					// an OnPluginCreated subscriber. Once any provider exists, later sectors are
					// built even if none of their own providers was created.
					if (m_Providers == null || m_Providers.Count == 0)
					{
						continue;
					}
                    DebugLog("Meta data reads sector type as " + validSectors[i].metaData.sectorType);
                    // Enum.Parse is case-sensitive and throws on a sectorType that names no
                    // AdType. Each sector receives its own provider names along with the full
                    // shared provider list.
                    FFAdSector newSector = new FFAdSector(validSectors[i].Name, (FFAdSector.AdType)Enum.Parse(typeof(FFAdSector.AdType), validSectors[i].metaData.sectorType), validSectors[i]._providers, m_Providers, validSectors[i].metaData);
                    // Keys are lower-cased, so two sectors whose names differ only by case make
                    // Add throw.
                    m_Sectors.Add(validSectors[i].Name.ToLower(), newSector);

                    DebugLog("Created Sector '" + newSector.sectorName + "' of type '" + ((FFAdSector.AdType)Enum.Parse(typeof(FFAdSector.AdType), validSectors[i].metaData.sectorType)) + "' and provider count '" + m_Providers.Count + "'");
                    if (m_LogMode == LoggingMode.Verbose)
                    {
                        string debug = string.Empty;
                        for(int j = 0; j < validSectors[i]._providers.Length; j++)
                        {
                            debug += validSectors[i]._providers[j] + ", ";
                        }
                        DebugLog("Created sector for: " + validSectors[i].Name + " with providers: \n" + debug + "\nActive plugin count: " + m_Providers.Count);
                    }

                }

                // Runs after the sectors exist so that a day change clears counters for the
                // current sector names.
                _ResetTimeBasedData();
            }
        }

        /// <summary>
        /// Merges each sector's parsed plugin tags into a map from provider to distinct tags.
        /// ParsePluginTags returns at most one tag per provider per sector, so a provider gets one
        /// tag from each sector at most, and a tag repeated across sectors is kept once. Provider
        /// names are matched case-sensitively here.
        /// </summary>
        private Dictionary<string, List<string>> ConstructTagDictionary(List<EvneDor.AdPriority.AdPriority.AdSector> lValidSectors)
        {
            Dictionary<string, List<string>> ret = new Dictionary<string, List<string>>();
            for(int i = 0; i < lValidSectors.Count; i++)
            {
                Dictionary<string, string> extractedProvidersAndTags = lValidSectors[i].metaData.ParsePluginTags();
                foreach (KeyValuePair<string, string> entry in extractedProvidersAndTags)
                {
                    string provider = entry.Key;
                    string tag = entry.Value;

                    if (!ret.ContainsKey(provider))
                        ret.Add(provider, new List<string>());

                    List<string> tagsForProvider = ret[provider];
                    if (!tagsForProvider.Contains(tag))
                        tagsForProvider.Add(tag);


                    DebugLog("Found Tag for provider:" + provider + " Tag:" + tag);
                }
            }

            return ret;
        }

        /// <summary>
        /// The same code names the platform in the request and picks the entry in the bundled JSON.
        /// </summary>
        private string _GetPlatformCode()
        {
			return "GooglePlay";
        }

        /// <summary>
        /// Splits the comma-separated flag string, hands crash-test entries to
        /// WebViewCrashDetector, then passes the whole array to OnProcessServerFlags. Example:
        /// "CRASH_TEST_WHITELIST|a|b,CRASH_TEST_INDEX_4" sets the whitelist to a and b and the
        /// server trigger index to 4.
        /// </summary>
        private void _ProcessAdFlags(string lServerFlagString)
        {
            if (lServerFlagString == null)
            {
                lServerFlagString = string.Empty; // need to clear out old flags
            }
            m_ProviderWhiteList = new List<string>();
            string[] split = lServerFlagString.Split(',');
            for (int i = 0; i < split.Length; i++)
            {
                // Without a crash detector no entry is handled here, but extension handlers still
                // receive the flags.
                if (WebViewCrashDetector.Instance == null)
                    break;
                if (split[i].StartsWith(CRASH_TEST_WHITE_LIST_TAG))
                    WebViewCrashDetector.Instance.setWhitelist(split[i]);
                else if (split[i].StartsWith(CRASH_TEST_PREFIX))
                    WebViewCrashDetector.Instance.setServerTriggerIndex(int.Parse(split[i].Substring(CRASH_TEST_PREFIX.Length)));
            }

            //pass to extensions for further processing
            if(OnProcessServerFlags != null)
            {
                OnProcessServerFlags.Invoke(split);
            }
        }

        #region FuzzNetAdManagerBehaviour

        //for debug, common that 'application focus' false state is what we receive from editor
        //if this is the case we should hang on to the already cached data, this doesn't happen
        //in live build on device.
        public void handleActiveStateChange(bool paused)
        {
            // Only resumes act. Each resume runs the daily reset; a resume following showAd skips
            // the reload once, and any other resume refetches and rebuilds all sectors.
            if (!paused)
            {
                _ResetTimeBasedData();

                if (m_IgnoreNextResume)
                    m_IgnoreNextResume = false;
                else
                    GetOrLoadPriorityList();
                
                // A callback still pending at resume means the provider has reported no result;
                // the coroutine gives it three frames before reporting Failed.
                if(m_ActiveCallback != null)
                {
                    StartCoroutine(_FallbackToFailedAdvert());
                }
            }
        }

        /// <summary>
        /// True only when connected, the sector exists, no cooldown runs, the grace period has
        /// passed, the cap is not reached and the sector reports ready. All four values are
        /// computed before the test so verbose logging can show each one.
        /// </summary>
        public bool isAdSectorAvailable(string lSectorName)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                FFAdSector lSector = FindSector(lSectorName);
                if (lSector != null)
                {
                    bool cooldownActive = IsCooldownActive(lSector);
                    bool isWithinGracePeriod = IsWithinGracePeriod(lSector);
                    bool hasReachedLimitCap = HasReachedImpressionsCap(lSector);

                    bool isSectorReady = lSector.isReady();
                    if (!cooldownActive && !isWithinGracePeriod && !hasReachedLimitCap && isSectorReady)
                    {
                        return true;
                    }
                    else if (LogMode == LoggingMode.Verbose)
                    {
                        DebugLog(string.Format(" Sector doesn't have available Advert. Sector:{0} isReady:{1} CoolDownActive:{2} IsWithinGracePeriod:{3} HasReachedImpressionCap:{4}",
                            lSectorName, isSectorReady, cooldownActive, isWithinGracePeriod, hasReachedLimitCap));
                    }
                }
                else if (LogMode == LoggingMode.Verbose)
                {
                    DebugLogWarning(string.Format(" isAdSectorAvailable Unknown Sector: {0}", lSectorName));
                }
            }
            return false;
        }

        /// <summary>
        /// Checks only that the sector exists and is ready; cooldown, grace period and cap are
        /// enforced only by isAdSectorAvailable, so callers should ask that first. A missing or
        /// unready sector reports Failed at once.
        /// </summary>
        public void showAd(string lSectorName, Action<AdvertDisplayResult> callback)
        {
            FFAdSector lSector = FindSector(lSectorName);

            if (lSector != null && lSector.isReady())
            {
                //Ensures we always null the active callback and trigger any cooldowns when finished
                m_ActiveCallback = (AdvertDisplayResult result) => {
                    DebugLog("m_ActiveCallback has been called, nulling m_ActiveCallback to ensure fallback not used.");
                    m_ActiveCallback = null;
                    if (callback != null)
                        callback.Invoke(result);

                    // Cooldown starts when any result is reported, including the Failed from the
                    // resume fallback, not when the advert opens.
                    User.Instance.SetSetting(COOL_DOWN_PREFIX + lSector.sectorName, DateTime.Now.Ticks);
                };
            
                // An advert that pauses the app would otherwise trigger a list reload on return;
                // this flag suppresses that one reload.
                m_IgnoreNextResume = true;
                if (OnPresentSector != null)
                {
                    OnPresentSector(lSector);
                }
                //update impression cap
                User.Instance.IncrementSetting(IMPRESSION_COUNT_PREFIX + lSector.sectorName, 1);
            
                // Impressions are counted before the provider runs, so an advert that later fails
                // still counts against the cap.
                lSector.showAd(m_ActiveCallback);
            }
            else if (callback != null)
            {
                callback.Invoke(AdvertDisplayResult.Failed);
            }
        }

        /// <summary>
        /// Waits three end-of-frame yields after a resume. If the wrapped callback is still set it
        /// gets Failed; the wrapper clears the field, forwards the result to the caller and records
        /// the cooldown.
        /// </summary>
        private System.Collections.IEnumerator _FallbackToFailedAdvert()
        {
            DebugLog("_FallbackToFailedAdvert() has started, active provider has 3 frames to resolve.");

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            if (m_ActiveCallback != null)
            {
                DebugLog("_FallbackToFailedAdvert() complete, failing advert by default.");
                m_ActiveCallback.Invoke(AdvertDisplayResult.Failed);
                m_ActiveCallback = null;
            }
        }

        /// <summary>
        /// Active while fewer than impressionsCooldown seconds have passed since the stored tick;
        /// no stored value or a cooldown of 0 means inactive. Example: 30 seconds is 300,000,000
        /// ticks, so an advert finished 20 seconds ago blocks the sector. After a daily reset the
        /// stored 0 gives a huge difference and no cooldown.
        /// </summary>
        public bool IsCooldownActive(FFAdSector lSector)
        {
            if (lSector.metaData != null && lSector.metaData.impressionsCooldown > 0)
            {
                long prevDateTimeTicks = 0;
                try
                {
                    if (User.Instance.GetSetting(COOL_DOWN_PREFIX + lSector.sectorName, out prevDateTimeTicks))
                    {
                        long diff = (DateTime.Now.Ticks - prevDateTimeTicks);
                        if (diff < (lSector.metaData.impressionsCooldown * 10000000L))//*10000000 to get from seconds to ticks
                        {
                            return true; //cooldown is active!
                        }
                    }
                }
                catch (ArgumentException e)
                {
                    // Logged through Debug.LogError directly, so it appears even in Silent mode.
                    Debug.LogError(string.Format("IsCooldownActive Error checking sector: {0} Exception: {1} \n{2}", lSector.sectorName, e.Message, e.StackTrace));
                }
            }
            return false;
        }

        /// <summary>
        /// Reached when the stored count is at least impressionsCap; a cap of 0 or less disables
        /// it. Example: cap 3 with count 3 blocks the sector until the daily reset sets the count
        /// to 0.
        /// </summary>
        public bool HasReachedImpressionsCap(FFAdSector lSector)
        {
            if (lSector.metaData != null && lSector.metaData.impressionsCap > 0)
            {
                //check impression count
                int impression = 0;
                if (User.Instance.GetSetting(IMPRESSION_COUNT_PREFIX + lSector.sectorName, out impression))
                {
                    if (impression >= lSector.metaData.impressionsCap)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// gracePeriod is in hours counted from FIRST_BOOT_TICK_KEY. Example: 2 hours is 2 ×
        /// 36,000,000,000 = 72,000,000,000 ticks, so the sector stays blocked for two hours after
        /// the first reset run. Without a stored boot tick the sector is not held back.
        /// </summary>
        public bool IsWithinGracePeriod(FFAdSector lSector)
        {
            //if we have a grace period and we are within it
            if (lSector.metaData != null && lSector.metaData.gracePeriod > 0)
            {
                long appBootTicks = 0;
                if (User.Instance.GetSetting(FIRST_BOOT_TICK_KEY, out appBootTicks))
                {
                    if ((DateTime.Now.Ticks - appBootTicks) < (lSector.metaData.gracePeriod * (10000000L * 60 * 60))) //*10000000 to get from seconds to ticks *60*60 to get from seconds to hours
                    {
                        //we are still in onboarding grace period if time passed is less than the value given in grace period
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Lower-cases the name to match the keys written in _HandlePrioritySetting; returns null
        /// before any list is processed or when the name is unknown.
        /// </summary>
        public FFAdSector FindSector(string lSectorName)
        {
            if (m_Sectors != null)
            {
                lSectorName = lSectorName.ToLower();
                if (m_Sectors.ContainsKey(lSectorName))
                {
                    return m_Sectors[lSectorName];
                }
            }
            return null;
        }

        /// <summary>
        /// Rejects a sector with no metadata or no providers, a version blacklist holding the app
        /// version, a minVersion above the app version, or a device blacklist holding the board
        /// name; a custom validator, if set, decides the rest.
        /// </summary>
        private bool _SectorValidForUse(EvneDor.AdPriority.AdPriority.AdSector lSector)
        {
            if (lSector.metaData == null) {
                DebugLog("No meta data found for sector '" + lSector.Name + "' unable to validate");
                return false;
            }

            //A sector without providers is not valid
            if (lSector._providers.Length == 0)
            {
                DebugLog("Sector '" + lSector.Name + "' has no providers.");
                return false;
            }

            //Check meta data for version checks etc.
            if (lSector.metaData != null)
            {
                //Check version constraints
                int i = 0;

                DebugLog("Sector versionBlacklist string = " + lSector.metaData.versionBlacklist);
                // Entries must equal the whole version string, ignoring case only; spaces are not
                // trimmed, so "1.0, 1.1" blacklists "1.0" and " 1.1".
                string[] versionBlacklist = lSector.metaData.versionBlacklist.Split(',');

                for (i = 0; i < versionBlacklist.Length; i++)
                {
                    DebugLog("Comparing appversion (" + m_AppVersion + ") against blacklist(" + versionBlacklist[i] + ")");
                    if (m_AppVersion.Equals(versionBlacklist[i], StringComparison.OrdinalIgnoreCase))
                    {
                        DebugLog("Sector '" + lSector.Name + "' invalid, app version is on the sectors blacklist.");
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(lSector.metaData.minVersion))
                {
                    // Rejected when the app version is below minVersion or when no part of either
                    // version parses. Example: minVersion 2.0 with app 1.9 gives Lesser and
                    // rejects; minVersion 1.2 with app 1.10 gives Greater and passes.
                    if (_CompareVersion(lSector.metaData.minVersion, m_AppVersion) == VersionComparison.Lesser)
                    {
                        DebugLog("Sector '" + lSector.Name + "' invalid, version number failed minimum version requirement");
                        return false;
                    }
                }

                //Check device model
                if (string.IsNullOrEmpty(m_DeviceModel))
                {
                    m_DeviceModel = _GetDeviceModel();
                }

                i = 0;

                DebugLog("Meta data device blacklist string: " + lSector.metaData.deviceBlacklist);
                string[] deviceBlacklist = lSector.metaData.deviceBlacklist.Split(',');

                for (i = 0; i < deviceBlacklist.Length; i++)
                {
                    DebugLog("Comparing device model (" + m_DeviceModel + ") against blacklist(" + deviceBlacklist[i] + ")");
                    if (string.Equals(m_DeviceModel, deviceBlacklist[i], StringComparison.OrdinalIgnoreCase))
                    {
                        DebugLog("Sector '" + lSector.Name + "' invalid, device model is on the sectors blacklist.");
                        return false;
                    }
                }
            }

            //Pass back to parent implementation for any project specific sector validation
            if (m_CustomMetaDataValidationMethod != null)
            {
                return m_CustomMetaDataValidationMethod(lSector.Name, lSector.metaData);
            }

            return true;
        }

        /// <summary>
        /// Once per day of the year, clears impression counts and cooldown ticks for every current
        /// sector. Example: stored day 45 and today 46 resets all sectors and then stores 46; a
        /// second call on day 46 does nothing. On a first run with no stored day nothing is
        /// cleared, only recorded.
        /// </summary>
        private void _ResetTimeBasedData()
        {
            int lastInit = 0;

            //Check if last init is previous day, if so reset impression cap and cooldowns
            if (User.Instance.GetSetting(LAST_INIT_DAY_KEY, out lastInit))
            {
                if (DateTime.Now.DayOfYear != lastInit)
                {
                    if (m_Sectors != null)
                    {
                        foreach (KeyValuePair<string, FFAdSector> entry in m_Sectors)
                        {
                            //for each sector reset the imp caps and cooldowns
                            FFAdSector sector = entry.Value;
                            if (sector != null)
                            {
                                Debug.Log("Clearing impression and cooldown data for sector: " + sector.sectorName);
                                User.Instance.SetSetting(IMPRESSION_COUNT_PREFIX + sector.sectorName, 0);
                                User.Instance.SetSetting(COOL_DOWN_PREFIX + sector.sectorName, 0L);
                            }
                            else
                            {
                                Debug.LogError("ResetTimeBasedData: Did not expected null FFAdSector object for: " + entry.Key);
                            }
                        }
                    }
                    else {
                        Debug.LogError("ResetTimeBasedData: Did not expect sectors to be null");
                    }
                }
            }
            //refresh the last init date to today
            User.Instance.SetSetting(LAST_INIT_DAY_KEY, DateTime.Now.DayOfYear);

            //initial setup for grace value
            long initedFor = 0;
            // The first-boot tick is written only once, so grace periods count from the first call
            // rather than from each start.
            if (!User.Instance.GetSetting(FIRST_BOOT_TICK_KEY, out initedFor))
            {
                User.Instance.SetSetting(FIRST_BOOT_TICK_KEY, DateTime.Now.Ticks);
            }
        }

        /// <summary>
        /// Compares dot-separated parts up to the shorter length and returns at the first numeric
        /// difference; a pair where either part fails to parse is skipped. Example: A 1.2.5 and B
        /// 1.2 give Equal; A 1.x and B 1.y also give Equal; A x and B y give Lesser because nothing
        /// parsed.
        /// </summary>
        private VersionComparison _CompareVersion(string lVersionNumberA, string lVersionNumberB)
        {
            string[] splitA = lVersionNumberA.Split('.');
            string[] splitB = lVersionNumberB.Split('.');

            int intVersionA = 0;
            int intVersionB = 0;
            bool anyParsed = false;

            // Extra parts on the longer version are ignored.
            int length = splitA.Length > splitB.Length ? splitB.Length : splitA.Length;
            for (int i = 0; i < length; i++)
            {
                if (int.TryParse(splitA[i], out intVersionA) && int.TryParse(splitB[i], out intVersionB))
                {
                    anyParsed = true;
                    if (intVersionB < intVersionA)
                    {
                        return VersionComparison.Lesser;
                    }
                    else if (intVersionB > intVersionA)
                    {
                        return VersionComparison.Greater;
                    }
                }
            }
            return anyParsed ? VersionComparison.Equal : VersionComparison.Lesser;
        }

        /// <summary>
        /// Reads android.os.Build.BOARD through JNI, so device blacklist entries have to match the
        /// board name.
        /// </summary>
        private string _GetDeviceModel()
        {
            AndroidJavaClass cls_Build = new AndroidJavaClass("android.os.Build");
            string device = cls_Build.GetStatic<string>("BOARD");
            return device;
        }

        /// <summary>
        /// Starts the cooldown from now without showing anything; the name is used as given, so it
        /// must match the sectorName the cooldown checks use.
        /// </summary>
        public void ForceCooldownTrigger(string lSector)
        {
            User.Instance.SetSetting(COOL_DOWN_PREFIX + lSector, DateTime.Now.Ticks);
        }
        public void ForceCooldownTrigger(FFAdSector lSector)
        {
            ForceCooldownTrigger(lSector.sectorName);
        }

        #region Logging

        /// <summary>
        /// All three helpers print only in Verbose mode, so even errors are dropped in Silent mode;
        /// the mode comes from CreateInstance or LogMode.
        /// </summary>
        public static void DebugLog(string lLog)
        {
            if (m_LogMode == LoggingMode.Verbose)
            {
                Debug.Log(string.Format("[Advert]{0}", lLog));
            }
        }

        public static void DebugLogWarning(string lLog)
        {
            if (m_LogMode == LoggingMode.Verbose)
            {
                Debug.LogWarning(string.Format("[Advert]{0}", lLog));
            }
        }

        public static void DebugLogError(string lLog)
        {
            if (m_LogMode == LoggingMode.Verbose)
            {
                Debug.LogError(string.Format("[Advert]{0}", lLog));
            }
        }

        #endregion
    }
}
