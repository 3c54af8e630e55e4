/*
 * Exercises the User's cloud synchronisation, the screens it raises and the Facebook login,
 * answering backend requests with replies each test sets through FuzzNetStandIn and
 * FacebookStandIn. The constructor resets those services, the screen stack and the engine loop,
 * then makes a fresh User and an empty UI Root; BuildUI and BuildFacebook add the screens and
 * managers a test needs. A test sets the sync answer, forces or awaits a sync over a few frames,
 * reads CloudActionRequired, and calls HandleCloudAction to show the screen for that state, whose
 * buttons then settle it.
 */
using CloudSyncScreens;
using EvneDor;
using EvneDor.CloudDocument.Core;
using EvneDor.Facebook.SignIn;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class CloudTests
{
    readonly User m_User;
    readonly GameObject m_UIRoot;

    public CloudTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        FacebookStandIn.Reset();
        // ClearStack is static, so screens left by an earlier test are dropped before this one
        // builds its own.
        UIScreenBase.ClearStack(true);
        m_User = new GameObject("User").AddComponent<User>();
        m_UIRoot = new GameObject("UI Root");
    }

    // The NGUI screens a scene's "UI Root" holds, each on a panel named after it, then the UI that
    // registers the panels.
    void BuildUI()
    {
        Screen<CloudSyncRequiredScreen>("CloudSyncRequired");
        // Sixty minutes between showings: the update test's second sync, a moment later, must not
        // show the screen again.
        Screen<CloudClientUpdateRequiredScreen>("CloudClientUpdateRequired").Set("m_MinutesFrequencyToShow", 60f);
        Screen<FacebookReward>("FacebookReward");
        CloudConflictScreen lConflict = Screen<CloudConflictScreen>("CloudConflict");
        lConflict.m_LocalGrid = Grid(lConflict.gameObject);
        lConflict.m_CloundGrid = Grid(lConflict.gameObject);
        // The data panel, with its Sprite and Amount children, is the row the conflict test
        // expects under each grid; on the cloud side its Amount reads 40.
        lConflict.m_DataPanel = new GameObject("DataPanel");
        lConflict.m_DataPanel.Child<UISprite>("Sprite");
        lConflict.m_DataPanel.Child<UILabel>("Amount");
        m_UIRoot.Child<UIPanel>("Wait").gameObject.Child<Transform>("BackButton");
        m_UIRoot.Child<UI>("UI").m_AtlasList = new UIAtlas[0];
    }

    /// <summary>
    /// Puts the screen component on a child named after the panel and adds a UIPanel on that same
    /// object.
    /// </summary>
    T Screen<T>(string lPanel) where T : UIScreen
    {
        T lScreen = m_UIRoot.Child<T>(lPanel);
        lScreen.gameObject.AddComponent<UIPanel>();
        return lScreen;
    }

    /// <summary>
    /// One side of the conflict screen: a time label under LocalDateTimePanel and the grid whose
    /// rows list that side's data.
    /// </summary>
    static UIGrid Grid(GameObject lScreen)
    {
        GameObject lSide = new GameObject("Side");
        lSide.transform.SetParent(lScreen.transform, false);
        lSide.Child<Transform>("LocalDateTimePanel").gameObject.Child<UILabel>("Time Label");
        return lSide.Child<UIGrid>("Grid");
    }

    static void AnswerSync(CloudDocument lRemote)
    {
        // With null the answer echoes the request's own document, so cloud and local agree;
        // otherwise the given document comes back as the cloud save.
        FuzzNetStandIn.SetAnswer<SynchroniseCloudDocument>(r => r.fuzznetResponse = new SynchroniseCloudDocumentResponse { Document = lRemote ?? r.Document });
    }

    int Setting(string lKey)
    {
        int lValue;
        m_User.GetSetting(lKey, out lValue);
        return lValue;
    }

    [Fact]
    public void CloudSync_WithoutAConnection_FailsAndKeepsTheLocalSettings()
    {
        m_User.SetSettingCloud("Currency_Coins", 5);
        bool? lSynced = null;
        // No SynchroniseCloudDocument answer has been set, so the request gets none.
        m_User.CloudSyncForce(s => lSynced = s);

        EngineLoop.Step(3);

        // lSynced is a nullable bool, so false here also proves the callback ran.
        Assert.False(lSynced);
        Assert.Equal(FFCloudUser.eCloudActionRequired.None, m_User.CloudActionRequired);
        Assert.Equal(5, Setting("Currency_Coins"));
    }

    [Fact]
    public void CloudSync_ConflictSettledWithTheCloudSave_AppliesIt()
    {
        BuildUI();
        m_User.SetSettingCloud("Currency_Coins", 5);
        // Version 1, but with 40 coins against the local 5, which the User reports as a conflict.
        CloudDocument lRemote = new CloudDocument { Timestamp = 1000, Version = 1 };
        lRemote.Content["Currency_Coins"] = 40;
        AnswerSync(lRemote);
        bool? lSynced = null;
        m_User.CloudSyncForce(s => lSynced = s);
        EngineLoop.Step(3);
        Assert.Equal(FFCloudUser.eCloudActionRequired.Conflict, m_User.CloudActionRequired);

        m_User.HandleCloudAction();
        CloudConflictScreen lConflict = UISingletonScreen<CloudConflictScreen>.Instance;
        Assert.True(lConflict.IsScreenActive);
        Assert.Equal("40", lConflict.m_CloundGrid.transform.GetChild(0).Find("Amount").GetComponent<UILabel>().text);
        // Choosing the cloud save reports success to the sync callback and leaves a SyncRequired
        // action rather than applying the coins at once.
        lConflict.UseCloud_Callback();

        Assert.True(lSynced);
        Assert.Equal(FFCloudUser.eCloudActionRequired.SyncRequired, m_User.CloudActionRequired);
        m_User.HandleCloudAction();
        Assert.True(UISingletonScreen<CloudSyncRequiredScreen>.Instance.IsScreenActive);
        // The synchronising screen's job, which the required screen's dismissal starts.
        ISyncJob lJob = new SyncApplyDownloadedDataState();
        lJob.Start();
        // One Update returning false is all the job needs before the cloud's 40 coins are in the
        // settings and no action remains.
        Assert.False(lJob.Update());
        Assert.Equal(40, Setting("Currency_Coins"));
        Assert.Equal(FFCloudUser.eCloudActionRequired.None, m_User.CloudActionRequired);
    }

    [Fact]
    public void CloudSync_SaveOfANewerGame_ShowsTheUpdateScreenOncePerInterval()
    {
        BuildUI();
        // Version 2 marks a save from a newer client; no sync is forced here, yet three frames are
        // enough for the User's own sync to receive this answer.
        AnswerSync(new CloudDocument { Timestamp = 1000, Version = 2 });
        EngineLoop.Step(3);
        Assert.Equal(FFCloudUser.eCloudActionRequired.ClientUpdateRequired, m_User.CloudActionRequired);

        m_User.HandleCloudAction();
        CloudClientUpdateRequiredScreen lScreen = UISingletonScreen<CloudClientUpdateRequiredScreen>.Instance;
        Assert.True(lScreen.IsScreenActive);
        // Hiding the screen is what clears the action.
        lScreen.HideMenu();
        Assert.Equal(FFCloudUser.eCloudActionRequired.None, m_User.CloudActionRequired);

        AnswerSync(new CloudDocument { Timestamp = 2000, Version = 2 });
        // A null callback is accepted; the newer save is still version 2, but within the sixty
        // minutes the screen stays hidden and no action is left.
        m_User.CloudSyncForce(null);
        EngineLoop.Step(3);
        m_User.HandleCloudAction();
        Assert.False(lScreen.IsScreenActive);
        Assert.Equal(FFCloudUser.eCloudActionRequired.None, m_User.CloudActionRequired);
    }

    // The objects the Facebook login goes through: the game, the global config (with its Facebook
    // rewards cached), bulletins and the Facebook manager on its login manager.
    MiderelFacebookMgr BuildFacebook()
    {
        BuildUI();
        new GameObject("GameController").AddComponent<GameController>();
        // The cached configuration's single Facebook reward is 250 coins, the amount the login
        // test checks.
        m_User.SetSetting("CachedGenericConfiguration", "{\"$timestamp\":1,\"FacebookRewards\":[{\"quantity\":250,\"rewardType\":\"kRewardCoins\"}]}");
        new GameObject("HTR2GlobalConfig").AddComponent<HTR2GlobalConfig>();
        new GameObject("BulletinManager").AddComponent<BulletinManager>();
        GameObject lFacebook = new GameObject("Facebook");
        lFacebook.AddComponent<FacebookLoginManager>();
        MiderelFacebookMgr lManager = lFacebook.AddComponent<MiderelFacebookMgr>();
        // One frame so the new components start before any login begins.
        EngineLoop.Step();
        return lManager;
    }

    [Fact]
    public void FacebookLogin_ConnectsSyncsAndGrantsTheRewardOnce()
    {
        MiderelFacebookMgr lFacebook = BuildFacebook();
        FacebookStandIn.SetLoginAnswer("42", "token");
        FuzzNetStandIn.SetAnswer<ConnectFacebook>(r => r.fuzznetResponse = new ConnectFacebookResponse { DisplayName = "Ann", NewAccessToken = "fuzznet-token" });
        // The sync echoes the local save, so logging in raises no conflict.
        AnswerSync(null);
        bool? lResult = null;
        lFacebook.BeginFacebookLogin(s => lResult = s);

        EngineLoop.Step(8);
        FacebookReward lReward = UISingletonScreen<FacebookReward>.Instance;
        Assert.True(lReward.IsScreenActive);
        // The login's callback waits until the reward screen has been dealt with.
        Assert.Null(lResult);
        lReward.ApplyRewards();
        EngineLoop.Step(2);

        Assert.True(lResult);
        Assert.True(lFacebook.IsLoggedIn());
        Assert.Equal("Ann", PlayerPrefs.GetString("FacebookName"));
        Assert.Equal(250, Setting("Currency_Coins"));
        // The second login below then shows no reward screen and leaves the coins at 250.
        Assert.True(m_User.IsKeyInCloudDocument("FacebookLoggedIn"));

        lResult = null;
        lFacebook.BeginFacebookLogin(s => lResult = s);
        EngineLoop.Step(8);
        Assert.True(lResult);
        Assert.False(lReward.IsScreenActive);
        Assert.Equal(250, Setting("Currency_Coins"));
    }
}
