using System.Collections.Generic;
using BrivaRo.Store;
using EvneDor;
using EvneDor.MiderelTrollRace2.LeaderboardOverride;
using Game.UI;
using UnityEngine;
using Xunit;
using UIManager = ZenveVio.UI.UIManager;
using static RunDeathsAndBoostsTests;

/// <summary>
/// The services the start joins: the store's purchase provider, a cloud sync's end, the notification manager, the
/// settings popup's volume sliders, focus with pause and the analytics from scene 0, the platform leaderboards.
/// </summary>
public class ServicesTests
{
    public ServicesTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    static void Started()
    {
        Program.Start();
        EngineLoop.Step(600);
    }

    // The store fronts come from the shipped store data when no server answers; with them the store prepares the
    // provider, which then answers a restore (on Android: nothing to restore).
    [Fact]
    public void Start_PreparesTheStoreFromTheCachedStoreFronts_SoARestoreAnswers()
    {
        Started();
        bool? lRestored = null;

        IAPManager.Provider.RestorePurchases(lResult => lRestored = lResult);

        Assert.True(lRestored);
    }

    // A sync from the hub ends back at the ship without loading its scenes again: one hub, and the map still opens.
    [Fact]
    public void CloudSync_EndingAtTheHub_KeepsOneShip_AndTheMapStillOpens()
    {
        Started();

        UISingletonScreen<CloudSyncRequiredScreen>.Instance.DismissedCallback();
        EngineLoop.Step(120);
        Assert.Equal(GameController.State.MainMenu, GameController.Instance.state);
        Assert.Single(Object.FindObjectsOfType<ShipHubController>());

        Commands.Tap("Cockpit");
        EngineLoop.Step(120);
        Commands.Tap("NavigationMachine");
        EngineLoop.Step(120);
        Assert.IsType<NavigationHUD>(UIManager.Instance.TopPanel);
    }

    // When the connection comes up the game registers with the scene's notification manager; a pause then schedules
    // the reminders through the Android platform.
    [Fact]
    public void ConnectionUp_RegistersForNotifications_AndAPauseSchedulesTheReminders()
    {
        Started();

        FuzzNetStandIn.SetConnected(true);
        EngineLoop.Step(3);
        Assert.True(SingletonMonoBehaviour<MiderelNotificationMgr>.Instance.IsRegistered);
        Commands.Pause(true);
        Assert.NotEqual("[]", PlayerPrefs.GetString("com.brivaro.localnotifications.notifications"));
    }

    // In a level, the pause menu's settings popup: a moved slider sets the volume, confirming saves it.
    [Fact]
    public void SettingsPopup_TheMusicSliderMoved_ChangesTheVolume_AndConfirmSavesIt()
    {
        Started();
        TapEach("Cockpit", "NavigationMachine", "World01_Level01", "Play");
        EngineLoop.Step(300);
        foreach (string lName in new[] { "Pause", "Settings" })
        {
            Commands.Tap(lName);
            EngineLoop.Step(3);
        }

        Commands.Slide("MusicSlider", 0.5f);
        Assert.Equal(0.5f, AudioControllerNew.Instance.VolumeMusic);
        Commands.Tap("ConfirmButton");
        EngineLoop.Step(3);
        float lSaved;
        Assert.True(User.Instance.GetSetting("AudioController_VolumeMusic", out lSaved));
        Assert.Equal(0.5f, lSaved);
    }

    // The landing scene's first steps reach the analytics; a pause loses the focus first, which logs the minimise.
    [Fact]
    public void Start_SendsTheLandingStepsToAnalytics_AndAPauseLogsTheMinimise()
    {
        Started();

        Commands.Pause(true);

        List<string> lEvents = KHD.FlurryAnalytics.Instance.RecordedEvents.ConvertAll(e => e.Key + e.Value.GetValueOrDefault("Step_"));
        Assert.Equal(new[] { "Early Access_011: Boot", "Early Access_012: Connect", "Early Access_013: Loading" }, lEvents.GetRange(0, 3));
        Assert.Equal("OnMinimise", lEvents[lEvents.Count - 1]);
    }
}
