/*
 * Runs the online parts of the game against scripted network, GameSparks and Facebook answers.
 * Each test steps the engine loop until replies arrive, then checks game state, saved settings and
 * screens. Hub builds scene 1 at the ship hub with the panels the cloud sync needs, then runs UI's
 * Awake again so they are registered. The other tests set up only the managers they touch. Answers
 * must be scripted before the request that uses them is sent. The logger and the screen stack are
 * global, so the constructor resets the scripted services and the stack, and Dispose restores the
 * log handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CloudSyncScreens;
using EvneDor;
using EvneDor.Bulletin.Core;
using EvneDor.CloudDocument.Core;
using EvneDor.Facebook.SignIn;
using EvneDor.MiderelTrollRace2.GameBulletins;
using EvneDor.StaticDataAPI.Core;
using Facebook.Unity;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using Xunit;
using static RunDeathsAndBoostsTests;

/// <summary>
/// The cloud sync screen and its jobs in the running game, the static config, the connection's indicator and
/// buttons, bulletins on resume and their sales, and the GameSparks realtime channel, teams and quest event.
/// </summary>
public class OnlineInGameTests : IDisposable
{
    /// <summary>
    /// The logger's handler is global. It is captured here so Dispose can undo the quest test's
    /// swap.
    /// </summary>
    readonly ILogHandler m_LogHandler = Debug.unityLogger.logHandler;

    public OnlineInGameTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparksStandIn.Reset();
        FacebookStandIn.Reset();
        // Clearing the screen stack keeps screens opened by an earlier test from sitting on top of
        // this test's screens.
        UIScreenBase.ClearStack(true);
    }

    public void Dispose()
    {
        Debug.unityLogger.logHandler = m_LogHandler;
    }

    // An NGUI screen of scene 1's "UI Root", on a panel named after it.
    static T Screen<T>(string lPanel) where T : UIScreen
    {
        T lScreen = GameObject.Find("UI Root").Child<T>(lPanel);
        // Here the UIPanel goes on the screen's own object, not on a child.
        lScreen.gameObject.AddComponent<UIPanel>();
        return lScreen;
    }

    // Scene 1 at the ship hub, with the NGUI panels the cloud sync goes through (the sync screens, the fade, the
    // wait panel) and the managed store button; UI registers what its root holds as it wakes.
    static GameController Hub()
    {
        GameController lGame = RunTests.Game();
        GameObject lRoot = GameObject.Find("UI Root");
        Screen<CloudSyncRequiredScreen>("CloudSyncRequired");
        CloudSynchronisingScreen lSync = Screen<CloudSynchronisingScreen>("CloudSynchronising");
        lSync.Set("m_SplashTexture", lSync.gameObject.Child<UITexture>("Splash"));
        // The fade tween gets a sprite and the wait panel a back button, both made before UI
        // wakes.
        lRoot.Child<UIPanel>("Fade").gameObject.Child<TweenAlpha>("ManagedSprite Fade").gameObject.AddComponent<UISprite>();
        lRoot.Child<UIPanel>("Wait").gameObject.Child<Transform>("BackButton");
        lRoot.Child<UIButton>("ManagedButton Store").gameObject.AddComponent<BoxCollider2D>();
        // Run again now that the panels and the store button exist, so UI registers what its root
        // holds. GetButton in the connection test looks the store button up through this
        // registration.
        UI.Instance.Awake();
        new GameObject("ScreenFade").AddComponent<ScreenFade>();
        EngineLoop.Step();
        return lGame;
    }

    [Fact]
    public void FacebookLogin_WithAnotherAccountThanBefore_SwitchesToItsCloudSaveBehindTheSyncScreen()
    {
        GameController lGame = Hub();
        GameObject lFacebook = new GameObject("Facebook");
        lFacebook.AddComponent<FacebookLoginManager>();
        MiderelFacebookMgr lManager = lFacebook.AddComponent<MiderelFacebookMgr>();
        new GameObject("BulletinManager").AddComponent<BulletinManager>();
        // Local coins are 5 and the remote save holds 40, so a final value of 40 shows the remote
        // save took over.
        User.Instance.SetSettingCloud("Currency_Coins", 5);
        // An earlier account that differs from the one about to log in is what sends the login
        // through the cloud sync.
        PlayerPrefs.SetString("PreviousFacebookUserId", "7");
        FacebookStandIn.SetLoginAnswer("42", "token");
        FuzzNetStandIn.SetAnswer<ConnectFacebook>(r => r.fuzznetResponse = new ConnectFacebookResponse { DisplayName = "Bo", NewAccessToken = "fuzznet-token" });
        CloudDocument lRemote = new CloudDocument { Timestamp = 1000, Version = 1 };
        lRemote.Content["Currency_Coins"] = 40;
        FuzzNetStandIn.SetAnswer<SynchroniseCloudDocument>(r => r.fuzznetResponse = new SynchroniseCloudDocumentResponse { Document = lRemote });
        EngineLoop.Step();
        bool? lResult = null;

        // The callback records the login result; it stays null until the login finishes.
        lManager.BeginFacebookLogin(s => lResult = s);
        EngineLoop.Step(5);
        // Five steps in, the game has switched to the cloud sync state behind the sync screen.
        Assert.Equal(GameController.State.CloudSyncing, lGame.state);
        // Eighty more steps let the sync complete and the game return to the main menu.
        EngineLoop.Step(80);

        Assert.True(lResult);
        Assert.Equal(GameController.State.MainMenu, lGame.state);
        // Setting comes from the static import of RunDeathsAndBoostsTests.
        Assert.Equal(40, Setting("Currency_Coins"));
        // The new account's id replaces the previous one.
        Assert.Equal("42", PlayerPrefs.GetString("FacebookUserId"));
        Assert.True(lManager.IsLoggedIn());
    }

    // The device keeps the cloud document between starts with the game's own save: after a restart, when the server
    // holds another save, the conflict's local side shows the coins the last run saved.
    [Fact]
    public void CloudConflict_AfterARestart_ShowsTheCoinsTheLastRunSaved()
    {
        // A fresh temporary file for each run keeps the save across the restart below without
        // sharing it with other tests.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Program.Start();
        // Steps the started program well past its start before the coins are set.
        EngineLoop.Step(600);
        User.Instance.SetSettingCloud("Currency_Coins", 30);

        CloudDocument lRemote = new CloudDocument { Timestamp = 1000, Version = 1 };
        lRemote.Content["Currency_Coins"] = 40;
        // Restart takes the answer setup as a callback, so the server's other save with 40 coins
        // is in place for the restarted game's sync.
        RunDeathsAndBoostsTests.Restart(() => FuzzNetStandIn.SetAnswer<SynchroniseCloudDocument>(r => r.fuzznetResponse = new SynchroniseCloudDocumentResponse { Document = lRemote }));
        // After the settings screen is opened and three steps pass, the conflict screen is up.
        Commands.Show("SettingsScreen");
        EngineLoop.Step(3);

        CloudConflictScreen lConflict = UISingletonScreen<CloudConflictScreen>.Instance;
        Assert.True(lConflict.IsScreenActive);
        // The first entry of the local grid shows 30, the value saved before the restart, not the
        // remote 40.
        Assert.Equal("30", lConflict.m_LocalGrid.transform.GetChild(0).Find("Amount").GetComponent<UILabel>().text);
    }

    [Fact]
    public void StaticConfig_ARequiredVersionFromTheServer_OffersTheUpdateAndItsLink()
    {
        new GameObject("User").AddComponent<User>();
        new GameObject("GameController").AddComponent<GameController>();
        HTR2StaticConfig lConfig = new GameObject("HTR2StaticConfig").AddComponent<HTR2StaticConfig>();
        UpdateAvailablePopup lPopup = new GameObject("UpdateAvailable").AddComponent<UpdateAvailablePopup>();
        EngineLoop.Step(3);
        // Before any answer arrives, the required version is 0.0.0 and the popup is not ready.
        Assert.Equal("0.0.0", lConfig.requiredServerVersion);
        Assert.False(lPopup.ReadyToDisplayMessage());

        FuzzNetStandIn.SetAnswer<GetStaticDocumentRequest>(r => r.fuzznetResponse = new GetStaticDocumentResponse
        {
            DocumentText = "{\"$RequiredClientVersionAndroid\":\"1.1.0\",\"$UpdatePathAndroid\":\"https://example.com/update\",\"$Localisation\":{\"en\":{\"UpdateTitle\":\"New version\"}}}"
        });
        // The scripted document names a required version, an update path and an English
        // localisation table.
        lConfig.UpdateStaticConfig();
        // Two steps let the request be answered and parsed.
        EngineLoop.Step(2);

        Assert.True(lPopup.ReadyToDisplayMessage());
        Assert.Equal("https://example.com/update", lConfig.updateUrl);
        // Localised strings are looked up by key in the document's table.
        Assert.Equal("New version", lConfig.GetLocalisation("UpdateTitle"));
    }

    [Fact]
    public void Connection_UpAndDown_TogglesTheOnlineOnlyButtonsAndTheOfflineIndicator()
    {
        GameController lGame = Hub();
        UIConnectivityBridge lBridge = new GameObject("UIConnectivityBridge").AddComponent<UIConnectivityBridge>();
        // The bridge toggles buttons by name, so the name must match the managed button that Hub
        // registered.
        lBridge.OnlineOnlyButtons = new[] { "ManagedButton Store" };
        BoxCollider2D lButton = UI.Instance.GetButton("ManagedButton Store").GetComponent<BoxCollider2D>();
        List<bool> lIndicator = new List<bool>();
        // Each indicator change is recorded so its order can be checked.
        lGame.OfflineIndicatorController.OnDisplayStatusChange += s => lIndicator.Add(s);
        EngineLoop.Step();

        FuzzNetStandIn.SetConnected(true);
        EngineLoop.Step(2);
        Assert.True(lButton.enabled);
        FuzzNetStandIn.SetConnected(false);
        EngineLoop.Step(2);

        Assert.False(lButton.enabled);
        // The indicator is told to hide when the connection comes up and to show when it drops.
        // The button's collider follows the same changes.
        Assert.Equal(new[] { false, true }, lIndicator);
    }

    /// <summary>
    /// Simulates the app being in the background for the given seconds, counting 60 steps a second,
    /// then gives two steps for the resume to be handled.
    /// </summary>
    static void PauseFor(int lSeconds)
    {
        EngineLoop.SendApplicationMessage("OnApplicationPause", true);
        EngineLoop.Step(lSeconds * 60);
        EngineLoop.SendApplicationMessage("OnApplicationPause", false);
        EngineLoop.Step(2);
    }

    [Fact]
    public void Bulletins_AreAskedForAgainOnAResumeMoreThanThreeMinutesAfterTheLast()
    {
        RunTests.Game();
        new GameObject("MiderelAdverts").AddComponent<MiderelAdverts>();
        new GameObject("BulletinManager").AddComponent<BulletinManager>();
        int lRequests = 0;
        // Counts each bulletin request; the answer is empty, so only the count matters.
        FuzzNetStandIn.SetAnswer<GetActiveBulletins>(r => { lRequests++; r.fuzznetResponse = new GetActiveBulletinsResponse { Bulletins = new Bulletin[0] }; });
        EngineLoop.Step();

        // A 60-second pause resumes too soon for a request. The next pause ends about 190 seconds
        // in, past three minutes, and asks once. A resume one second after that ask does not ask
        // again.
        PauseFor(60);
        Assert.Equal(0, lRequests);
        PauseFor(130);
        Assert.Equal(1, lRequests);
        PauseFor(1);
        Assert.Equal(1, lRequests);
    }

    [Fact]
    public void Bulletins_HandPushAndFlashSalesToTheirManagers_ButNotAnExpiredPushSale()
    {
        new GameObject("User").AddComponent<User>();
        GameObject lObject = new GameObject("Sales");
        MessageScreens.MessageManager lMessages = lObject.AddComponent<MessageScreens.MessageManager>();
        lMessages.MessagePriorities = new List<MessageScreens.MessageManager.MessageTypeData>
        {
            new MessageScreens.MessageManager.MessageTypeData { typeName = "PushSale" },
            new MessageScreens.MessageManager.MessageTypeData { typeName = "FlashSale" }
        };
        PushSaleMgr lPush = lObject.AddComponent<PushSaleMgr>();
        FlashSaleMgr lFlash = lObject.AddComponent<FlashSaleMgr>();
        // The current time as an epoch value, so the expired sale ends before it and the live one
        // ends after it.
        long lNow = FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true);

        // Bulletins are handed in directly, with no request. The expired push sale comes first in
        // the array, yet it does not become active.
        lObject.AddComponent<BulletinManager>().HandleBulletins(new Bulletin[]
        {
            new PushSalesBulletin { Identifier = "expired", EndTimestamp = lNow - 1000 },
            new PushSalesBulletin { Identifier = "push", EndTimestamp = lNow + 60000 },
            new SalesBulletin { Identifier = "flash", TimeWindow = 60000 }
        });

        Assert.Equal("push", lPush.activeSale.Identifier);
        Assert.Equal("flash", lFlash.activeSale.Identifier);
        Assert.True(lFlash.HasActiveSale());
        // Both active sales are also saved to the user's settings.
        Assert.True(User.Instance.HasKey("PushSale") && User.Instance.HasKey("ActiveFlashSaleV2"));
    }

    [Fact]
    public void Matchmaking_AFoundMatch_OpensAChannelWithItsPlayers_NotReadyWithoutTheRealtimeServer()
    {
        GameObject lObject = new GameObject("GameSparks");
        GameSparksManager lManager = lObject.AddComponent<GameSparksManager>();
        GSMatchmaking lMatchmaking = lObject.AddComponent<GSMatchmaking>();
        GameSparksStandIn.SetAvailable(true);
        // Device authentication answers with user u1 before matchmaking is asked.
        GameSparksStandIn.SetAnswer<DeviceAuthenticationRequest>("{\"userId\":\"u1\"}");
        GameSparksStandIn.SetAnswer<MatchmakingRequest>("{}");
        lManager.AuthenticateWithDevice(null);
        EngineLoop.Step(2);
        GSRealtimeChannel lChannel = null;

        lMatchmaking.FindMatch("race", (c, e) => lChannel = c);
        EngineLoop.Step(2);
        // Pushes a found match with two participants, as the server would send it.
        GameSparksStandIn.SendMatchFound("{\"matchId\":\"m1\",\"host\":\"rt.example\",\"port\":5000,\"accessToken\":\"a\",\"participants\":[{\"displayName\":\"Ann\",\"id\":\"u1\",\"peerId\":1},{\"displayName\":\"Bo\",\"id\":\"u2\",\"peerId\":2}]}");
        EngineLoop.Step(3);

        // The channel is named after the match id.
        Assert.Equal("Channel_m1", lChannel.name);
        Assert.Equal(5000, lChannel.sessionInfo.port);
        // Players keep the participants' order, names and peer ids.
        Assert.Equal(new[] { "Ann", "Bo" }, lChannel.sessionInfo.playerList.ConvertAll(p => p.displayName));
        Assert.Equal(new[] { 1, 2 }, lChannel.sessionInfo.playerList.ConvertAll(p => p.peerId));
        // Nothing answers at the realtime host, so the channel does not become ready.
        Assert.False(lChannel.isReady);
    }

    [Fact]
    public void Teams_AJoinIsRecordedOnlyWhenTheServerAccepts()
    {
        GameObject lObject = new GameObject("GameSparks");
        lObject.AddComponent<GameSparksManager>();
        GSTeam lTeams = lObject.AddComponent<GSTeam>();
        EngineLoop.Step(3);

        // With no answer scripted for the join, the team is not recorded.
        lTeams.JoinTeam("t1", r => { });
        EngineLoop.Step(2);
        Assert.False(lTeams.IsInTeam());

        GameSparksStandIn.SetAnswer<JoinTeamRequest>("{\"teamId\":\"t1\"}");
        lTeams.JoinTeam("t1", r => { });
        EngineLoop.Step(2);
        // The join is recorded once the server's answer names the team, and the list holds it
        // once.
        Assert.Equal(new[] { "t1" }, lTeams.TeamIds);
    }

    /// <summary>
    /// Collects every logged line, formatted, and every exception's message so the test can search
    /// them.
    /// </summary>
    sealed class Log : ILogHandler
    {
        public readonly List<string> m_Lines = new List<string>();

        public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
        {
            m_Lines.Add(string.Format(format, args));
        }

        public void LogException(Exception exception, UnityEngine.Object context)
        {
            m_Lines.Add(exception.Message);
        }
    }

    [Fact]
    public void MakeQuest_SendsTheSampleEvent_AndWithoutGameSparksHearsTheFailure()
    {
        Log lLog = new Log();
        // Replaces the global handler; Dispose puts the saved one back.
        Debug.unityLogger.logHandler = lLog;

        new GameObject("GameSparksMakeQuest").AddComponent<GameSparksMakeQuest>();
        // Three steps let the quest component start and send its event. With no GameSparks answer
        // scripted, it hears a failure.
        EngineLoop.Step(3);

        Assert.Contains("We got something back from gamesparks. Bad", lLog.m_Lines);
        Assert.DoesNotContain("We got something back from gamesparks. Good", lLog.m_Lines);
    }
}
