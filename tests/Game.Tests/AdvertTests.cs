/*
 * Checks the advert helper against the engine loop, a canned network answer and the user's saved
 * settings. xUnit builds a new instance for each test, so the constructor resets the engine loop,
 * the network answer and the advertisement state, goes offline and adds a fresh User before each
 * one. StartAdverts then adds the helper together with the scene objects it waits for. The tests
 * cover a sector with no fill, a server list whose cap, cooldown and grace hold sectors back until
 * a new day, a crash check that builds only whitelisted providers, and the daily video count.
 */
using System;
using BrivaRo.Adverts;
using EvneDor.AdPriority;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdvertTests : IDisposable
{
    readonly User m_User;

    public AdvertTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        Advertisement.TestReset();
        // Tests start offline; the one that wants the server list turns reachability on itself.
        Application.internetReachability = NetworkReachability.NotReachable;
        m_User = new GameObject("User").AddComponent<User>();
    }

    public void Dispose()
    {
        // Going back offline keeps a reachable state from carrying over into the next test.
        Application.internetReachability = NetworkReachability.NotReachable;
        Advertisement.TestReset();
    }

    // The advert helper with the objects of the main scene it waits for.
    static MiderelAdverts StartAdverts()
    {
        new GameObject("GameController").AddComponent<GameController>();
        new GameObject("PerformanceDetector").AddComponent<PerformanceDetector>();
        new GameObject("Music").AddComponent<MusicBehaviour>();
        MiderelAdverts lAdverts = new GameObject("MiderelAdverts").AddComponent<MiderelAdverts>();
        // Three steps let the start-up that waits on these objects run before a test calls the
        // helper.
        EngineLoop.Step(3);
        return lAdverts;
    }

    /// <summary>
    /// Builds a rewarded-video sector from a comma-separated provider list, and pluginTags pairs
    /// each provider with the sector name. For example, Sector("SaveMe", "UnityAds,AdColony") gives
    /// "UnityAds:SaveMe,AdColony:SaveMe". Cap, cooldown and grace default to zero.
    /// </summary>
    static AdPriority.AdSector Sector(string lName, string lProviders, int lCap = 0, int lCooldown = 0, float lGrace = 0f)
    {
        string[] lList = lProviders.Split(',');
        return new AdPriority.AdSector
        {
            Name = lName,
            _providers = lList,
            metaData = new AdPriority.AdSectorMetaData
            {
                sectorType = "RewardedVideo", minVersion = "", versionBlacklist = "", deviceBlacklist = "",
                impressionsCap = lCap, impressionsCooldown = lCooldown, gracePeriod = lGrace,
                pluginTags = string.Join(",", Array.ConvertAll(lList, p => p + ":" + lName))
            }
        };
    }

    [Fact]
    public void DisplayAdvert_WithNoFill_AnswersFailed()
    {
        MiderelAdverts lAdverts = StartAdverts();
        Assert.NotNull(lAdverts.GetSector(MiderelAdverts.AdSector.SAVE_ME));

        // The result is read straight after DisplayAdvert returns, so with no fill the callback
        // has already run by then.
        AdvertDisplayResult? lResult = null;
        lAdverts.DisplayAdvert(MiderelAdverts.AdSector.SAVE_ME, r => lResult = r);

        Assert.Equal(AdvertDisplayResult.Failed, lResult);
        Assert.False(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.SAVE_ME));
    }

    [Fact]
    public void ServerList_FilledVideo_PlaysMuted_ThenCapCooldownAndGraceHoldUntilANewDay()
    {
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The answer the network call gets is data version 7 with one provider and three sectors:
        // SaveMe with a cap of 1, StartBoost with a cooldown of 60 and DoubleVideo with a grace of
        // 1.
        EvneDor.FuzzNetStandIn.SetAnswer<AdPriority.GetAdPriority>(r => r.fuzznetResponse = new AdPriority.GetAdPriorityResponse
        {
            DataVersion = 7,
            AllProviders = new[] { "UnityAds" },
            Sectors = new[] { Sector("SaveMe", "UnityAds", lCap: 1), Sector("StartBoost", "UnityAds", lCooldown: 60), Sector("DoubleVideo", "UnityAds", lGrace: 1f) }
        });
        MiderelAdverts lAdverts = StartAdverts();
        int lVersion;
        // After start-up the server list's version is cached in the user's settings.
        Assert.True(m_User.GetSetting("CachedAdvertPriorityListVersion", out lVersion) && lVersion == 7);

        foreach (string lPlacement in new[] { "SaveMe", "StartBoost", "DoubleVideo" })
        {
            Advertisement.TestFill(lPlacement, ShowResult.Finished);
        }
        // DoubleVideo is filled but still unavailable while its grace of 1 holds it back.
        Assert.False(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.DOUBLE_VIDEO));
        float lVolumeDuringAd = -1f;
        AdvertDisplayResult? lResult = null;
        // The callback records the listener volume while the result is reported; it is 0 then and
        // back to 1 afterwards.
        lAdverts.DisplayAdvert(MiderelAdverts.AdSector.SAVE_ME, r => { lResult = r; lVolumeDuringAd = AudioListener.volume; });
        lAdverts.DisplayAdvert(MiderelAdverts.AdSector.START_BOOST, null);

        Assert.Equal(AdvertDisplayResult.OK, lResult);
        Assert.Equal(0f, lVolumeDuringAd);
        Assert.Equal(1f, AudioListener.volume);
        // Filling again does not bring these back, because SaveMe has reached its cap of 1 and
        // StartBoost is inside its cooldown of 60.
        Advertisement.TestFill("SaveMe", ShowResult.Finished);
        Advertisement.TestFill("StartBoost", ShowResult.Finished);
        Assert.False(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.SAVE_ME));
        Assert.False(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.START_BOOST));

        // Back from the background on a new day: the cap and the cooldown start again.
        m_User.SetSetting("FuzzyAds_LastInit", DateTime.Now.DayOfYear - 1);
        // With the last init set to yesterday, a pause and resume starts the cap and the cooldown
        // again.
        EngineLoop.SendApplicationMessage("OnApplicationPause", true);
        EngineLoop.SendApplicationMessage("OnApplicationPause", false);
        Assert.True(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.SAVE_ME));
        Assert.True(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.START_BOOST));
    }

    [Fact]
    public void AfterACrashInProviderStartUp_OnlyWhitelistedProvidersAreBuilt()
    {
        // The crash check is active at index 1, and the cached flags name index 1 and whitelist
        // adcolony. So only StartBoost (AdColony) is built, not SaveMe (UnityAds).
        m_User.SetSetting("CrashCheckActive", true);
        m_User.SetSetting("LocalTriggerIndex", 1);
        m_User.SetSetting("CachedAdvertPriorityList", new AdPriority.GetAdPriorityResponse
        {
            AllProviders = new[] { "UnityAds", "AdColony" },
            AdFlags = "CRASH_TEST_INDEX_1,CRASH_TEST_WHITELIST|adcolony",
            Sectors = new[] { Sector("SaveMe", "UnityAds"), Sector("StartBoost", "AdColony") }
        }.Serialise());
        new GameObject("WebViewCrashDetector").AddComponent<WebViewCrashDetector>();

        MiderelAdverts lAdverts = StartAdverts();

        Assert.Null(lAdverts.GetSector(MiderelAdverts.AdSector.SAVE_ME));
        Assert.NotNull(lAdverts.GetSector(MiderelAdverts.AdSector.START_BOOST));
    }

    [Fact]
    public void DailyVideoCount_StartsAgainOnANewDay()
    {
        MiderelAdverts lAdverts = StartAdverts();
        // A count of 3 from yesterday reads as 0 today, and one more view makes it 1.
        m_User.SetSetting("DailyVideoCounter", 3);
        m_User.SetSetting("LastVideoDay", DateTime.Now.DayOfYear - 1);

        Assert.Equal(0, lAdverts.GetVideosViewedToday());
        lAdverts.CountDailyVideoView();
        Assert.Equal(1, lAdverts.GetVideosViewedToday());
    }
}
