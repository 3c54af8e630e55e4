/*
 * Exercises the message manager inside the game scene: a space named MainMenu that shows at most
 * one message per visit, and screens whose panels share the message type names. The game
 * controller's StartShipHUD call stands for each visit. StartMessages builds the scene and the
 * manager and steps once so the components wake. Tests then create messages, call StartShipHUD and
 * read which screen became active. The run counter and the interstitial adverts are checked the
 * same way, through the user's saved settings and the ad sectors' availability.
 */
using System;
using System.Collections.Generic;
using EvneDor;
using EvneDor.StaticDataAPI.Core;
using Game.UI;
using MessageScreens;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The message system joined to the game: the ship hub is the space "MainMenu" (each return a visit), a run start
/// counts a run, and the messages that gate themselves (update, interstitial).
/// </summary>
public class MessageVisitsAndRunsTests : IDisposable
{
    /// <summary>
    /// Set by StartMessages; the run-count test does not call it and leaves these fields null.
    /// </summary>
    GameController m_Game;
    NewContent m_NewContent;
    UpdateAvailablePopup m_Update;
    MainMenuInterstitialMessage m_Interstitial;

    public MessageVisitsAndRunsTests()
    {
        // Each test gets a new instance, so the loop, the scripted network answers and the advert
        // fills are reset before every test.
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        Advertisement.TestReset();
    }

    public void Dispose()
    {
        // Internet reachability is static, and the interstitial test turns it on, so it is put
        // back to unreachable here to keep it from carrying into later tests.
        Application.internetReachability = NetworkReachability.NotReachable;
        Advertisement.TestReset();
    }

    // The scene's message manager with one space, "MainMenu", of one message per visit.
    static MessageManager Manager(params string[] lTypes)
    {
        MessageManager lManager = new GameObject("MessageManager").AddComponent<MessageManager>();
        // A MaxMessagesPerSpace of 1 limits each MainMenu visit to a single message.
        lManager.m_MsgSpaceData = new[] { new MessageManager.MessageSpaceData { m_SpaceName = "MainMenu", m_MaxMessagesPerSpace = 1 } };
        lManager.MessagePriorities = new List<MessageManager.MessageTypeData>();
        // The order of the names is the order of MessagePriorities. Each type's screen data points
        // at a panel of the same name, so callers must pass the names that Screen gives the
        // panels.
        foreach (string lName in lTypes)
        {
            MessageManager.MessageTypeData lType = new MessageManager.MessageTypeData { typeName = lName };
            lType.screenData.Add(new MessageManager.ScreenData { enabled = true, presentationSpaceName = "MainMenu", messagePanelName = lName });
            lManager.MessagePriorities.Add(lType);
        }
        return lManager;
    }

    // The game (not started), the NGUI message screens with their panels, the configs, the ship hub's panel and the
    // message manager.
    MessageManager StartMessages(params string[] lTypes)
    {
        User lUser = new GameObject("User").AddComponent<User>();
        // Seeds the user's cached generic configuration before the game controller and configs are
        // created, so the value is already there when they wake.
        lUser.SetSetting("CachedGenericConfiguration", "{\"$timestamp\":1,\"NewContentVersion\":2}");
        m_Game = new GameObject("GameController").AddComponent<GameController>();
        // Disabled so the game does not start on its own; tests drive its states by calling its
        // methods.
        m_Game.enabled = false;
        GameObject lRoot = new GameObject("UI Root");
        m_NewContent = Screen<NewContent>(lRoot, "NewContent");
        m_Update = Screen<UpdateAvailablePopup>(lRoot, "UpdateAvailable");
        m_Interstitial = Screen<MainMenuInterstitialMessage>(lRoot, "Interstitial");
        // The UI component under the root is kept disabled.
        lRoot.Child<UI>("UI").enabled = false;
        new GameObject("HTR2GlobalConfig").AddComponent<HTR2GlobalConfig>();
        new GameObject("HTR2StaticConfig").AddComponent<HTR2StaticConfig>();

        GameObject lCanvas = new GameObject("Game_UI");
        lCanvas.AddComponent<RectTransform>();
        lCanvas.AddComponent<Canvas>();
        lCanvas.AddComponent<ZenveVio.UI.UIManager>();
        ShipHUD lHUD = lCanvas.Child<ShipHUD>("ShipHUD");
        lHUD.gameObject.AddComponent<RectTransform>();
        lHUD.Set("m_CoinsText", lHUD.gameObject.Child<Text>("Coins")).Set("m_BlueCoinsText", lHUD.gameObject.Child<Text>("BlueCoins"));
        // The ship HUD starts inactive, with its coin labels already assigned.
        lHUD.gameObject.SetActive(false);
        new GameObject("MainCamera").AddComponent<MainCamera>();

        MessageManager lManager = Manager(lTypes);
        // One step lets the new components wake and start before a test creates messages.
        EngineLoop.Step();
        return lManager;
    }

    /// <summary>
    /// Each screen sits on a child of the root named after the panel, with a UIPanel child of the
    /// same name beneath it.
    /// </summary>
    static T Screen<T>(GameObject lRoot, string lPanel) where T : UIScreen
    {
        T lScreen = lRoot.Child<T>(lPanel);
        lScreen.gameObject.Child<UIPanel>(lPanel);
        return lScreen;
    }

    [Fact]
    public void EachReturnToTheShipHub_IsAVisitToTheMainMenu_ThatShowsTheNextReadyMessage()
    {
        // UpdateAvailable is listed first, so it outranks NewContent whenever both are ready.
        StartMessages("UpdateAvailable", "NewContent");
        m_Update.CreateMessage();
        m_NewContent.CreateMessage();

        // The update popup ranks first but waits: the server asks for no newer version than 1.0.5.
        m_Game.StartShipHUD();
        // The update popup is not ready yet, so this visit falls through to the new-content
        // message.
        Assert.True(m_NewContent.IsScreenActive);
        Assert.False(m_Update.IsScreenActive);
        m_NewContent.HideMenu();

        FuzzNetStandIn.SetAnswer<GetStaticDocumentRequest>(r => r.fuzznetResponse = new GetStaticDocumentResponse
        {
            DocumentText = "{\"$RequiredClientVersionAndroid\":\"1.0.10\",\"$UpdatePathAndroid\":\"\",\"$Localisation\":{}}"
        });
        HTR2StaticConfig.Instance.UpdateStaticConfig();
        // Two steps let the static config request be answered and applied before the next visit.
        EngineLoop.Step(2);
        m_Game.StartShipHUD();
        // With the server now requiring a newer client, the update popup is ready and, because it
        // ranks first, takes this visit.
        Assert.True(m_Update.IsScreenActive);
    }

    [Fact]
    public void ARunStart_CountsTowardsMinimumRuns_OnlyOnceThePurchaseTutorialIsDone()
    {
        // RunTests.Game builds the scene with its UI Root. The manager here has no message types
        // and only needs to exist.
        GameController lGame = RunTests.Game();
        new GameObject("HTR2GlobalConfig").AddComponent<HTR2GlobalConfig>();
        Manager();
        // A tutorial with one step and no completion flag keeps the purchase tutorial unfinished
        // for the first run.
        GameObject.Find("UI Root").Child<PurchaseTutorial>("PurchaseTutorial").Set("m_Steps", new[] { new PurchaseTutorial.TutorialStep() });
        EngineLoop.Step();
        RunTests.Play();
        EngineLoop.Step(5);
        int lRuns;
        // The first run, made with the tutorial unfinished, wrote no run count at all.
        Assert.False(User.Instance.GetSetting("NumberOfRuns", out lRuns));

        // Restarted after a death, with the purchase tutorial done.
        User.Instance.SetSetting("PurchaseTutorialComplete", true);
        lGame.Death();
        lGame.GameIntro();
        // Only the run started after the flag was set counts, so the total is 1, not 2.
        Assert.True(User.Instance.GetSetting("NumberOfRuns", out lRuns));
        Assert.Equal(1, lRuns);
    }

    [Fact]
    public void BootInterstitial_PlaysOnTheFirstVisitWithAFill_TheLifeLostOneOnlyAfterAResultScreen()
    {
        // Reachability is turned on for this test only; Dispose puts it back.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        StartMessages("Interstitial");
        new GameObject("PerformanceDetector").AddComponent<PerformanceDetector>();
        new GameObject("Music").AddComponent<MusicBehaviour>();
        new GameObject("ServiceLocator").AddComponent<BrivaRo.DesignPatterns.ServiceLocators.ServiceLocator>();
        MiderelAdverts lAdverts = new GameObject("MiderelAdverts").AddComponent<MiderelAdverts>();
        EngineLoop.Step(3);
        // Both interstitial placements get a fill that reports a finished view.
        Advertisement.TestFill("BootupInterstitial", ShowResult.Finished);
        Advertisement.TestFill("LifeLostInterstitial", ShowResult.Finished);
        Assert.True(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.BOOT_INTERSTITIAL));

        m_Game.StartShipHUD();
        // The first visit plays the boot interstitial, using up its fill, and shows no
        // interstitial message screen.
        Assert.False(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.BOOT_INTERSTITIAL));
        Assert.False(m_Interstitial.IsScreenActive);

        MainMenuInterstitialMessage.CreateMessage();
        m_Game.StartShipHUD();
        // A visit with a message created but no result screen before it leaves the life-lost fill
        // unplayed.
        Assert.True(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.LIFELOST_INTERSTITIAL));

        // Leaving the result screen queues it for the next visit.
        m_Game.Result();
        m_Game.Death();
        m_Game.StartShipHUD();
        // After a result screen and a death, the next visit plays the life-lost interstitial, and
        // its fill is gone.
        Assert.False(lAdverts.IsAdSectorAvailable(MiderelAdverts.AdSector.LIFELOST_INTERSTITIAL));
    }
}
