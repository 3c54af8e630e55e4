/*
 * Tests MessageManager as it queues NGUI message screens in a presentation space. The tests cover
 * blackout hours, minimum runs, the screen's own test, server overrides read from the cached
 * global config, and delayed shows; a separate test covers LevelTutorialActivator on the uGUI
 * UIManager. StartMessages builds everything in order: the cached config setting, then the
 * screens, the global config object, and the manager with its one "MainMenu" space and priority
 * list, then it steps one frame. Each message test then follows the same sequence: CreateMessage,
 * then MarkSpaceAsVisited, then TryShowMessage.
 */
using System.Collections.Generic;
using Game.UI;
using MessageScreens;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;

public class MessageTests
{
    readonly User m_User;
    /// <summary>
    /// Set by StartMessages so that the tests can check which screen became active.
    /// </summary>
    NewContent m_NewContent;
    RateMeScreen m_RateMe;

    public MessageTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        m_User = new GameObject("User").AddComponent<User>();
    }

    // The NGUI message screens with their panels, the UI that shows them, the saved global config and
    // the manager with one space, "MainMenu", of one message per visit.
    MessageManager StartMessages(string lConfig, params MessageManager.MessageTypeData[] lTypes)
    {
        // The config always carries a timestamp and NewContentVersion 2; lConfig is spliced in
        // before the closing brace, so it must be empty or begin with a comma.
        m_User.SetSetting("CachedGenericConfiguration", "{\"$timestamp\":1,\"NewContentVersion\":2" + lConfig + "}");
        GameObject lRoot = new GameObject("UI Root");
        m_NewContent = AddScreen<NewContent>(lRoot, "NewContent");
        m_RateMe = AddScreen<RateMeScreen>(lRoot, "RateThisApp");
        // Its Awake registers the panels; its frame work needs a level, which these tests have not.
        lRoot.Child<UI>("UI").enabled = false;
        new GameObject("HTR2GlobalConfig").AddComponent<HTR2GlobalConfig>();
        MessageManager lManager = new GameObject("MessageManager").AddComponent<MessageManager>();
        // With one message per visit, each visit shows at most one message until the server
        // override raises the limit.
        lManager.m_MsgSpaceData = new[] { new MessageManager.MessageSpaceData { m_SpaceName = "MainMenu", m_MaxMessagesPerSpace = 1 } };
        lManager.MessagePriorities = new List<MessageManager.MessageTypeData>(lTypes);
        lManager.SetTutorialComplete(true);
        EngineLoop.Step();
        return lManager;
    }

    static T AddScreen<T>(GameObject lRoot, string lPanel) where T : UIScreen
    {
        // The screen's child panel gets the name that Type uses as messagePanelName, which is how
        // the manager finds it.
        T lScreen = lRoot.Child<T>(lPanel + "Screen");
        lScreen.gameObject.Child<UIPanel>(lPanel);
        return lScreen;
    }

    static MessageManager.MessageTypeData Type(string lName, float lBlackout = 0f, float lRuns = 0f, float lDelay = 0f)
    {
        // One name serves as both the type name and the panel name, with a single enabled screen
        // entry in "MainMenu".
        MessageManager.MessageTypeData lType = new MessageManager.MessageTypeData { typeName = lName, displayBlackout = lBlackout, firstShownRuns = lRuns };
        lType.screenData.Add(new MessageManager.ScreenData { enabled = true, presentationSpaceName = "MainMenu", messagePanelName = lName, showDelay = lDelay });
        return lType;
    }

    [Fact]
    public void Blackout_MinimumRuns_AndTheScreensOwnTest_HoldMessagesBack()
    {
        // NewContent needs two runs and RateThisApp has a 24-hour blackout; at one run, only the
        // rating screen can show.
        MessageManager lManager = StartMessages("", Type("NewContent", lRuns: 2f), Type("RateThisApp", lBlackout: 24f));
        m_User.SetSetting("NumberOfRuns", 1);
        lManager.CreateMessage("NewContent");
        lManager.CreateMessage("RateThisApp");
        lManager.MarkSpaceAsVisited("MainMenu");
        Assert.True(lManager.TryShowMessage("MainMenu"));
        Assert.True(m_RateMe.IsScreenActive);
        // Choosing "rate later" starts the blackout, so the RateThisApp message created next is
        // held back on the following visit.
        m_RateMe.RateLaterCallback();

        lManager.CreateMessage("RateThisApp");
        lManager.MarkSpaceAsVisited("MainMenu");
        Assert.False(lManager.TryShowMessage("MainMenu"));

        m_User.SetSetting("NumberOfRuns", 2);
        // Raising the runs to 2 lets the NewContent message queued at the start show on the same
        // visit, without creating it again.
        Assert.True(lManager.TryShowMessage("MainMenu"));
        Assert.True(m_NewContent.IsScreenActive);
        // Closing it marks the content version as seen, so the same version is not shown again.
        m_NewContent.HideMenu();
        lManager.CreateMessage("NewContent");
        lManager.MarkSpaceAsVisited("MainMenu");
        Assert.False(lManager.TryShowMessage("MainMenu"));
    }

    [Fact]
    public void ServerOverrides_SetThePriorityOrderAndTheSpaceLimit()
    {
        // The server data raises MainMenu's limit to 2 and lists "ratethisapp" before NewContent;
        // the test expects the lower-case name to match RateThisApp and that order to override the
        // local list.
        MessageManager lManager = StartMessages(",\"MessageManagement\":{\"MessageSpaceData\":[{\"SpaceName\":\"MainMenu\",\"MaxMessagesPerSpace\":2}]," +
            "\"MessageData\":[{\"MessageType\":\"ratethisapp\",\"MinHours\":0,\"MinRuns\":0,\"FrequencyHours\":0},{\"MessageType\":\"NewContent\",\"MinHours\":0,\"MinRuns\":0,\"FrequencyHours\":0}]}",
            Type("NewContent"), Type("RateThisApp"));
        lManager.CreateMessage("NewContent");
        lManager.CreateMessage("RateThisApp");

        lManager.MarkSpaceAsVisited("MainMenu");
        Assert.True(lManager.TryShowMessage("MainMenu"));
        Assert.True(m_RateMe.IsScreenActive);
        Assert.False(m_NewContent.IsScreenActive);
        // The second show on the same visit succeeds because the limit is now 2.
        Assert.True(lManager.TryShowMessage("MainMenu"));
        Assert.True(m_NewContent.IsScreenActive);
    }

    [Fact]
    public void DelayedMessage_WithNoSpaceOnTopWhenItsDelayEnds_IsQueuedAgain()
    {
        MessageManager lManager = StartMessages("", Type("RateThisApp", lDelay: 1f));
        lManager.CreateMessage("RateThisApp");
        lManager.MarkSpaceAsVisited("MainMenu");

        // The first show succeeds by starting the one-second delay, and it uses up the visit's
        // single slot, so the next call fails.
        Assert.True(lManager.TryShowMessage("MainMenu"));
        Assert.False(lManager.TryShowMessage("MainMenu"));
        EngineLoop.Step(70);
        // After 70 frames the delay has ended but the screen is not active, and the message
        // returns to the queue, so the next visit shows it.
        Assert.False(m_RateMe.IsScreenActive);
        lManager.MarkSpaceAsVisited("MainMenu");
        Assert.True(lManager.TryShowMessage("MainMenu"));
    }

    [Fact]
    public void LevelTutorial_ClosesAfterItsDelay_OrAtOnceOnDismiss()
    {
        GameObject lRoot = new GameObject("Game_UI");
        lRoot.AddComponent<Canvas>();
        lRoot.AddComponent<RectTransform>();
        UIManager lManager = lRoot.AddComponent<UIManager>();
        TutorialPopup lPopup = lRoot.Child<TutorialPopup>("TutorialPopup");
        lPopup.Set("m_PopupText", lPopup.gameObject.AddComponent<Text>());
        lPopup.Set("m_PopupImageParent", lPopup.gameObject.Child<RectTransform>("Images").transform);
        TextAlertPopup lAlert = lRoot.Child<TextAlertPopup>("TextAlertPopup");
        lAlert.Set("m_PopupText", lAlert.gameObject.AddComponent<Text>());
        lPopup.gameObject.SetActive(false);
        lAlert.gameObject.SetActive(false);
        new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>();
        // Set returns the component, so the activator is created with a one-second dismiss time.
        LevelTutorialActivator lActivator = new GameObject("TutorialTrigger").AddComponent<LevelTutorialActivator>().Set("m_TimeUntilDismiss", 1f);

        lActivator.TurnOnTutorialPopup();
        Assert.Same(lPopup, lManager.TopPanel);
        // Seventy frames outlast the one-second timer, and the popup closes, leaving no panel on
        // top.
        EngineLoop.Step(70);
        Assert.Null(lManager.TopPanel);

        lActivator.TurnOnTutorialPopup();
        lPopup.ButtonEvent_Dismiss();
        Assert.Null(lManager.TopPanel);
        // The dismissed popup's timer is stopped, so it does not close the next panel.
        lManager.Push<TextAlertPopup>();
        EngineLoop.Step(70);
        // The alert stays on top after the same 70 frames, which shows the old timer no longer
        // acts.
        Assert.Same(lAlert, lManager.TopPanel);
    }
}
