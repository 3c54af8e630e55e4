/*
 * Holds a fixed, compiled-in table of build settings for the Android configuration: analytics,
 * advertising and service IDs plus version and build numbers. GetData is the only way to read the
 * table. Every value is a string, including flags such as "True" and numbers such as "52", so
 * callers parse what they need.
 */
using System.Collections.Generic;

public class BuildConfig
{
    /// <summary>
    /// These constants must match table keys exactly, because Dictionary lookup uses the default
    /// case-sensitive string comparer.
    /// </summary>
    public const string APP_VERSION_KEY = "AppVersion";
    public const string USE_ENCRYPTION_KEY = "FuzzNetUseEncryption";
    public const string USE_DEV_SERVER_KEY = "FuzzNetUseDevServer";

    public const string ConfigName = "Android";

    /// <summary>
    /// Static and private, so entries can only change by editing this initializer.
    /// </summary>
    private static Dictionary<string, string> m_Data = new Dictionary<string, string>()
    {
        { "DEBUG_GoogleAnalyticsID", "YOUR_DEBUG_GOOGLE_ANALYTICS_ID" },
        { "GoogleAnalyticsID", "YOUR_GOOGLE_ANALYTICS_ID" },
        { "DEBUG_GoogleAnalyticsName", "Troll Race 2" },
        { "GoogleAnalyticsName", "Troll Race 2" },
        { "ReducedAnalyticsID", "YOUR_REDUCED_ANALYTICS_ID" },
        { "FacebookInterstitial", "YOUR_FACEBOOK_INTERSTITIAL_ID" },
        { "FuzzNetUseDevServer", "False" },
        { "ClientBuildType", "Default" },
        { "FuzzNetUseEncryption", "True" },
        { "HeyZapPublisherId", "YOUR_HEYZAP_PUBLISHER_ID" },
        { "UnityID", "YOUR_UNITY_PROJECT_ID" },
        { "DEBUG_UnityID", "YOUR_DEBUG_UNITY_PROJECT_ID" },
        { "AppVersion", "1.0.5" },
        { "BuildNumber", "52" },
        { "FlurryKey", "YOUR_FLURRY_KEY" },
        { "AdColonyKey", "YOUR_ADCOLONY_APP_ID" },
        { "ChartboostID", "YOUR_CHARTBOOST_APP_ID" },
        { "ChartboostSignature", "YOUR_CHARTBOOST_SIGNATURE" },
        { "AdMobID", "YOUR_ADMOB_AD_UNIT_ID" },
        { "UnityAdsID", "YOUR_UNITY_ADS_GAME_ID" },
        { "UnityAdsZone", "rewardedVideoZone" },
        { "FlurryInterstitialSpace", "GeneralInterstitial" },
        { "FlurryVideoSpace", "GeneralVideo" },
        { "AdColonyZone", "YOUR_ADCOLONY_ZONE_ID" },
        { "SuperSonicAppID", "YOUR_SUPERSONIC_APP_KEY" },
        { "FlurryDebugKey", "YOUR_FLURRY_DEBUG_KEY" },
        { "BundleVersionCode", "5" },
        { "AssetBundleUrl", "" },
        { "AssetBundleVersion", "" }

    };

    /// <summary>
    /// An unknown key returns string.Empty instead of throwing, so callers cannot tell a missing
    /// key from one stored with an empty value. A null key throws ArgumentNullException from
    /// ContainsKey.
    /// </summary>
    public static string GetData(string key)
    {
        if (m_Data.ContainsKey(key))
        {
            return m_Data[key];
        }

        return string.Empty;
    }

}
