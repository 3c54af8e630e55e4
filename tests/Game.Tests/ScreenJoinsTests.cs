using System;
using System.Collections.Generic;
using EvneDor;
using EvneDor.CloudDocument.Core;
using EvneDor.Facebook.SignIn;
using EvneDor.GenericConfiguration.Core;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static RunDeathsAndBoostsTests;

/// <summary>
/// What the start's scenes join to the screens a player reaches: the cloud screens' buttons, the Facebook
/// reward over the upsell, the settings' Debug row and the camera it debugs, the boot interstitial's screen.
/// </summary>
public class ScreenJoinsTests : IDisposable
{
    public ScreenJoinsTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        FacebookStandIn.Reset();
        Advertisement.TestReset();
    }

    public void Dispose()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Advertisement.TestReset();
    }

    static void Started()
    {
        Program.Start();
        EngineLoop.Step(600);
    }

    static void Tap(string lName)
    {
        Commands.Tap(lName);
        EngineLoop.Step(3);
    }

    static bool Shown<T>() where T : class
    {
        return (UISingletonScreen<T>.Instance as UIScreenBase).IsScreenActive;
    }

    // The server holds another save (of layout lVersion) than the one the start makes: the settings screen shows the
    // conflict, and the cloud's copy is picked.
    static void CloudSaveChosen(int lVersion)
    {
        CloudDocument lRemote = new CloudDocument { Timestamp = 1000, Version = lVersion };
        lRemote.Content["Currency_Coins"] = 40;
        FuzzNetStandIn.SetAnswer<SynchroniseCloudDocument>(r => r.fuzznetResponse = new SynchroniseCloudDocumentResponse { Document = lRemote });
        Started();
        Commands.Show("SettingsScreen");
        EngineLoop.Step(3);
        Assert.True(Shown<CloudConflictScreen>());
        Tap("UseCloud_Callback");
        Assert.False(Shown<CloudConflictScreen>());
    }

    [Fact]
    public void CloudConflict_TheCloudSaveChosen_TheSyncScreensButtonAppliesIt()
    {
        CloudSaveChosen(1);
        Assert.True(Shown<CloudSyncRequiredScreen>());

        Tap("DismissedCallback");
        EngineLoop.Step(200);
        Assert.False(Shown<CloudSyncRequiredScreen>());
        Assert.Equal(40, Setting("Currency_Coins"));
    }

    [Fact]
    public void CloudConflict_ANewerGamesSaveChosen_TheUpdateScreensButtonClosesIt()
    {
        CloudSaveChosen(2);
        Assert.True(Shown<CloudClientUpdateRequiredScreen>());

        Tap("Update_Callback");
        Assert.False(Shown<CloudClientUpdateRequiredScreen>());
        Assert.Equal(FFCloudUser.eCloudActionRequired.None, User.Instance.CloudActionRequired);
    }

    // The server's config offers 100 coins for a login; the upsell's login succeeds, the reward screen shows over it
    // and its button gives the coins, then the upsell closes.
    [Fact]
    public void FacebookUpsell_ALogin_TheRewardScreensButtonGivesTheReward()
    {
        Started();
        Dictionary<string, object> lReward = new Dictionary<string, object> { { "quantity", 100L }, { "rewardType", "kRewardCoins" } };
        FuzzNetStandIn.SetAnswer<GetGenericConfiguration>(r => r.fuzznetResponse = new GetGenericConfigurationResponse
        {
            Elements = new Dictionary<string, object> { { "$timestamp", 2L }, { "FacebookRewards", new List<object> { lReward } } }
        });
        HTR2GlobalConfig.Instance.UpdateGlobalConfig();
        FacebookStandIn.SetLoginAnswer("42", "token");
        FuzzNetStandIn.SetAnswer<ConnectFacebook>(r => r.fuzznetResponse = new ConnectFacebookResponse { DisplayName = "Bo", NewAccessToken = "fuzznet-token" });
        FuzzNetStandIn.SetAnswer<SynchroniseCloudDocument>(r => r.fuzznetResponse = new SynchroniseCloudDocumentResponse { Document = r.Document });
        Commands.Show("FacebookUpsellPopup");
        Tap("Login");
        EngineLoop.Step(60);
        Assert.True(Shown<FacebookReward>());

        Tap("ApplyRewards");
        Assert.Equal(100, Setting("Currency_Coins"));
        Assert.True(UISingletonScreen<FacebookReward>.Instance.RewardReceived);
        Assert.Null(UIScreenBase.TopScreen);
    }

    // The settings' Debug row opens the console; its Rendering entry sets the mode that the main camera draws with
    // (in a level, where it is on).
    [Fact]
    public void SettingsDebugRow_OpensTheConsole_WhoseRenderingEntrySetsTheMainCamerasMode()
    {
        Started();
        Commands.Show("SettingsScreen");
        EngineLoop.Step(3);
        Assert.False(MoonBug.Visible);
        Tap(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation("Debug") + "/button");
        Assert.True(MoonBug.Visible);

        MoonBugConsole.Press("Rendering");
        TapEach("Cockpit", "NavigationMachine", "World01_Level01", "Play");
        Assert.Equal("Hidden/FFRendering/Debug/Decal", ((Shader)Build.Get(Camera.main, "m_ReplacementShader")).name);
    }
}
