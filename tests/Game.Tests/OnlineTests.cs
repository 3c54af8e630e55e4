using System.Collections.Generic;
using EvneDor;
using EvneDor.Bulletin.Core;
using EvneDor.GenericConfiguration.Core;
using EvneDor.Leaderboards.Ranked;
using EvneDor.Leaderboards.Standard;
using EvneDor.MiderelTrollRace2.FriendChase;
using EvneDor.MiderelTrollRace2.Gifting;
using EvneDor.MiderelTrollRace2.LeaderboardOverride;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// The per-test User; tests seed and read its settings through it.
    /// </summary>
    readonly User m_User;

    public OnlineTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparksStandIn.Reset();
        m_User = new GameObject("User").AddComponent<User>();
        new GameObject("GameController").AddComponent<GameController>();
    }

    /// <summary>
    /// Only Score is set, which is all the order checks below compare.
    /// </summary>
    static LeaderboardEntry Entry(int lScore)
    {
        return new LeaderboardEntry { Score = lScore };
    }

    [Fact]
    public void Leaderboard_GlobalScores_ComeFromTheServerWhenThePlatformIsSignedOut()
    {
        FFAchievementManager lAchievements = new GameObject("Achievements").AddComponent<FFAchievementManager>();
        // A single leaderboard entry, named "Score" with ID "lb.score", for the aggregation to
        // request under LeaderboardType.Score.
        lAchievements.m_Leaderboards = new[] { new FFAchievementManager.FLeaderboard { m_Name = "Score", m_ID = "lb.score" } };
        FuzzNetStandIn.SetAnswer<GetLeaderboard>(r => r.fuzznetResponse = new GetLeaderboardResponse { Entries = new[] { Entry(30), Entry(10) } });
        List<LeaderboardEntry[]> lResults = new List<LeaderboardEntry[]>();

        LeaderboardHelper.AggregateLeaderboardsForType(LeaderboardHelper.LeaderboardScope.Global, LeaderboardType.Score, (e, t) => lResults.Add(e), 5);
        // Three frames let the request's answer come back and the callback run.
        EngineLoop.Step(3);

        // With the platform signed out, exactly one callback arrives, and it holds the server's
        // entries in their order, 30 then 10.
        Assert.Single(lResults);
        Assert.Equal(new[] { 30, 10 }, System.Array.ConvertAll(lResults[0], e => e.Score));
    }

    [Fact]
    public void Leaderboard_RankedDescending_OrdersRanksAndTheirEntriesHighestFirst()
    {
        // The ranks arrive as 0, 2, 1, and rank 0's entries as 5 then 9; asking for descending
        // order (true) should give ranks 2, 1, 0 and rank 0's entries as 9, 5.
        FuzzNetStandIn.SetAnswer<GetRankedLeaderboard>(r => r.fuzznetResponse = new WeeklyRankedLeaderboardResponse
        {
            Ranks = new[]
            {
                new LeaderboardRank { RankIndex = 0, Entries = new[] { Entry(5), Entry(9) } },
                new LeaderboardRank { RankIndex = 2, Entries = new LeaderboardEntry[0] },
                new LeaderboardRank { RankIndex = 1, Entries = new LeaderboardEntry[0] }
            }
        });
        WeeklyRankedLeaderboardResponse lResult = null;

        LeaderboardHelper.GetRankedLeaderboard(true, r => lResult = r);
        EngineLoop.Step(3);

        Assert.Equal(new[] { 2, 1, 0 }, System.Array.ConvertAll(lResult.Ranks, r => r.RankIndex));
        // After the reorder, Ranks[2] is rank 0.
        Assert.Equal(new[] { 9, 5 }, System.Array.ConvertAll(lResult.Ranks[2].Entries, e => e.Score));
    }

    [Fact]
    public void Leaderboard_FriendsWithoutAConnection_CallsBackOnceWithNull()
    {
        int lCalls = 0;
        // Weighted counts: a null callback adds 1 for the leaderboard and 10 for the run counts,
        // and anything else adds 100, so a total of 11 means each callback fired exactly once,
        // with null.
        LeaderboardHelper.GetFriendsLeaderboard(true, e => lCalls += e == null ? 1 : 100);
        LeaderboardHelper.GetFriendsRunCounts(e => lCalls += e == null ? 10 : 100);
        EngineLoop.Step(3);

        Assert.Equal(11, lCalls);
    }

    [Fact]
    public void Achievements_SignIn_StartsThePlatformSignInAndStoresItsResult()
    {
        FFAchievementManager lAchievements = new GameObject("Achievements").AddComponent<FFAchievementManager>();
        bool? lResult = null;

        // The first SignIn starts the login and returns true; a second call while it is running
        // returns false and starts nothing.
        Assert.True(lAchievements.SignIn(r => lResult = r));
        Assert.True(lAchievements.IsLoggingIn);
        Assert.False(lAchievements.SignIn(null));
        EngineLoop.Step(3);

        Assert.False(lResult);
        Assert.False(lAchievements.LoggedIn);
        Assert.False(lAchievements.IsLoggingIn);
        bool lGameCenter;
        Assert.True(m_User.GetSetting("GameCenter", out lGameCenter));
        Assert.False(lGameCenter);
    }

    [Fact]
    public void FriendChase_ShowsTheNextFriendAndReportsEachOnePassed()
    {
        FriendChaseScore lNear = new FriendChaseScore { Score = 1200 };
        FriendChaseScore lFar = new FriendChaseScore { Score = 2000 };
        // The far friend is answered first; the chaser must still pick the nearest score above the
        // player.
        FuzzNetStandIn.SetAnswer<GetFriendChaseStream>(r => r.fuzznetResponse = new GetFriendChaseStreamResponse { FriendChaseScores = new[] { lFar, lNear } });
        FriendChaser lChaser = new FriendChaser();
        FriendChaseScore lShown = null;
        FriendChaseScore lPassed = null;
        lChaser.OnShouldShowFriendChase += f => lShown = f;
        lChaser.OnPassedFriend += f => lPassed = f;

        // The first update sends the stream request; two frames deliver its answer.
        lChaser.UpdateProgress(0, 0, 0);
        EngineLoop.Step(2);
        // At 950 the next friend is the one on 1200, so the displayed difference is 1200 - 950 =
        // 250.
        lChaser.UpdateProgress(950, 0, 0);
        Assert.Same(lNear, lShown);
        Assert.Equal(250, lChaser.DisplayableScoreDifference);

        // Going from 950 to 1300 passes 1200, which reports lNear; at 1400 the next friend shown
        // is the one on 2000.
        lChaser.UpdateProgress(1300, 0, 0);
        Assert.Same(lNear, lPassed);
        lChaser.UpdateProgress(1400, 0, 0);
        Assert.Same(lFar, lShown);
    }

    [Fact]
    public void FriendChase_WithoutAConnection_HidesAndStopsAsking()
    {
        FriendChaser lChaser = new FriendChaser();
        int lHides = 0;
        lChaser.OnShouldHideFriendChase += () => lHides++;

        // This first request has no answer, so the chase hides.
        lChaser.UpdateProgress(0, 0, 0);
        EngineLoop.Step(2);
        // Even with an answer set now, the later updates show no friend: the test expects two
        // hides and nothing displayable.
        FuzzNetStandIn.SetAnswer<GetFriendChaseStream>(r => r.fuzznetResponse = new GetFriendChaseStreamResponse { FriendChaseScores = new[] { new FriendChaseScore { Score = 10 } } });
        lChaser.UpdateProgress(5, 0, 0);
        EngineLoop.Step(2);
        lChaser.UpdateProgress(5, 0, 0);

        Assert.Equal(2, lHides);
        Assert.Null(lChaser.DisplayableFriendChase);
    }

    [Fact]
    public void Bulletins_GiftsAreKeptOncePerIdentifier()
    {
        BulletinManager lBulletins = new GameObject("BulletinManager").AddComponent<BulletinManager>();
        // "g1" appears twice; the gift list keeps one entry per identifier, in first-seen order,
        // even across a second request.
        FuzzNetStandIn.SetAnswer<GetActiveBulletins>(r => r.fuzznetResponse = new GetActiveBulletinsResponse
        {
            Bulletins = new Bulletin[] { new GiftBulletin { Identifier = "g1" }, new GiftBulletin { Identifier = "g2" }, new GiftBulletin { Identifier = "g1" } }
        });
        int lLoaded = 0;
        lBulletins.OnBulletinsLoaded += () => lLoaded++;

        lBulletins.RequestBulletins();
        EngineLoop.Step(2);
        lBulletins.RequestBulletins();
        EngineLoop.Step(2);

        // The loaded event fires once per request.
        Assert.Equal(2, lLoaded);
        Assert.Equal(new[] { "g1", "g2" }, lBulletins.giftList.ConvertAll(g => g.Identifier));
    }

    [Fact]
    public void GlobalConfig_TakesTheServersConfigOnlyWhenNewer()
    {
        // The cached configuration has timestamp 5 and NewContentVersion 1.
        m_User.SetSetting("CachedGenericConfiguration", "{\"$timestamp\":5,\"NewContentVersion\":1}");
        // The answer lambda captures this local, so changing it later changes what the next
        // response carries.
        long lServerTimestamp = 4;
        FuzzNetStandIn.SetAnswer<GetGenericConfiguration>(r => r.fuzznetResponse = new GetGenericConfigurationResponse
        {
            Elements = new Dictionary<string, object> { { "$timestamp", lServerTimestamp }, { "NewContentVersion", 3L } }
        });
        HTR2GlobalConfig lConfig = new GameObject("HTR2GlobalConfig").AddComponent<HTR2GlobalConfig>();

        // At startup the server's timestamp 4 is older than the cached 5, so the cached version 1
        // stays.
        EngineLoop.Step(3);
        Assert.Equal(1, lConfig.NewContentVersion());

        // Timestamp 9 is newer than 5, so the server's version 3 is taken and written back to the
        // cache.
        lServerTimestamp = 9;
        lConfig.UpdateGlobalConfig();
        EngineLoop.Step(2);
        Assert.Equal(3, lConfig.NewContentVersion());
        string lCached;
        m_User.GetSetting("CachedGenericConfiguration", out lCached);
        Assert.Contains("\"NewContentVersion\":3", lCached);
    }

    [Fact]
    public void GameSparks_DeviceAuthentication_RetriesUntilItSucceeds()
    {
        GameObject lObject = new GameObject("GameSparks");
        // Components are added while the object is inactive, so the controller's manager reference
        // is set before their Awake runs on activation.
        lObject.SetActive(false);
        GameSparksManager lManager = lObject.AddComponent<GameSparksManager>();
        lObject.AddComponent<GameSparksController>().Set("m_GameSparksManager", lManager);
        lObject.SetActive(true);

        // The service is available but has no answer for device authentication, so three frames
        // leave the player unauthenticated.
        GameSparksStandIn.SetAvailable(true);
        EngineLoop.Step(3);
        Assert.False(GS.Authenticated);

        GameSparksStandIn.SetAnswer<GameSparks.Api.Requests.DeviceAuthenticationRequest>("{\"userId\":\"u1\"}");
        // 1800 frames give the retry time to send the request again, which is now answered with
        // userId "u1".
        EngineLoop.Step(30 * 60);
        Assert.True(GS.Authenticated);
        Assert.Equal("u1", lManager.authenticationData.UserId);
    }

    [Fact]
    public void GameSparks_Unavailable_MatchmakingTimeSyncAndStaticDataGoOnWithoutIt()
    {
        string lError = null;
        // No GameSparks session exists here, so FindMatch reports "Not authenticated." at once.
        new GameObject("Matchmaking").AddComponent<GSMatchmaking>().FindMatch("race", (c, e) => lError = e);
        Assert.Equal("Not authenticated.", lError);
        Assert.False(new GameObject("Time").AddComponent<GSTime>().TrySync());

        bool lDone = false;
        // With GameSparks unavailable, BeginUpdateFromGS calls its callback right away.
        ZenveVio.Singleton<ResourceManagerSystem.ResourceManager>.Instance.BeginUpdateFromGS(() => lDone = true);
        Assert.True(lDone);
    }
}
