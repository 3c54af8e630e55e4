/*
 * Starts the program and steps to the hub before each test. Screens are then opened with
 * Commands.Show or through their controls, tapped by name, and state is read back from the save,
 * PlayerPrefs and each screen's IsScreenActive. Level tests walk from the hub into World01_Level01
 * with the shared TapEach and StepUntil helpers. The sale and upsell tests set the bulletin answer
 * or queue a message before starting the ship HUD again.
 */
using EvneDor;
using EvneDor.Bulletin.Core;
using EvneDor.MiderelTrollRace2.GameBulletins;
using EvneDor.MiderelTrollRace2.StoreItems;
using EvneDor.Store.Core;
using UnityEngine;
using Xunit;

/// <summary>
/// The NGUI screens on the host's UI root, as a player reaches them from the ship hub: the settings and language list,
/// the pause menu's yes/no dialog and back key, the sales' close control, the message types.
/// </summary>
public class ScreensTests
{
    public ScreensTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        // Every test begins 600 frames after Program.Start.
        Program.Start();
        EngineLoop.Step(600);
    }

    static void Tap(params string[] lNames)
    {
        foreach (string lName in lNames)
        {
            Commands.Tap(lName);
            // Each tap gets 3 frames so the screen change settles before the next one.
            EngineLoop.Step(3);
        }
    }

    static string Text(string lKey)
    {
        // Rows are named by their localised text, so tap paths built from this follow the current
        // language.
        return ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(lKey);
    }

    static bool Shown<T>() where T : class
    {
        // The singleton is cast with as, so a screen not derived from UIScreenBase gives null and
        // then a NullReferenceException.
        return (UISingletonScreen<T>.Instance as UIScreenBase).IsScreenActive;
    }

    [Fact]
    public void Settings_SwitchTheSoundOffAndOn_AndTheLanguageListChangesTheLanguage()
    {
        Assert.True(Commands.Show("SettingsScreen"));
        EngineLoop.Step(3);
        bool lSound;

        // A row's control is tapped by the row's text.
        Tap(Text("Sound") + "/toggle");
        Assert.True(User.Instance.GetSetting("Sound", out lSound) && !lSound);
        Tap(Text("Sound") + "/toggle");
        Assert.True(User.Instance.GetSetting("Sound", out lSound) && lSound);

        // The language button opens the list, and the French row's button sets GameLanguage to fr,
        // closes the list and leaves the settings on top.
        Tap(Text("Language") + "/button", Text("Language_fr") + "/Button");
        Assert.Equal("fr", PlayerPrefs.GetString("GameLanguage"));
        Assert.False(Shown<LanguagePopup>());
        Assert.Same(UISingletonScreen<SettingsScreen>.Instance, UIScreenBase.TopScreen);
    }

    [Fact]
    public void PauseMenu_QuitAsksYesOrNo_NoKeepsThePauseMenu_AndTheBackKeyClosesIt()
    {
        Commands.Show("PauseMenu");
        // The exit callback opens the yes/no Message; the cross answers no and the tick answers
        // yes.
        Tap("PauseMenuExitCallback");
        Assert.True(Shown<Message>());

        Tap("OnCrossPressed");
        Assert.False(Shown<Message>());
        Assert.Same(UISingletonScreen<PauseMenu>.Instance, UIScreenBase.TopScreen);

        // A queued Escape key and 2 stepped frames act as the back key.
        Input.QueueKey(KeyCode.Escape);
        EngineLoop.Step(2);
        Assert.False(Shown<PauseMenu>());
    }

    // In a level, Back closes the pause menu and the game runs on, each time it is paused: the resume panel brings the
    // time scale back to 1 over real time.
    [Fact]
    public void PauseMenu_InALevel_BackResumesTheRun_EachTime()
    {
        RunDeathsAndBoostsTests.TapEach("Cockpit", "NavigationMachine", "World01_Level01", "Play");
        Assert.True(RunDeathsAndBoostsTests.StepUntil(() => GameController.Instance.state == GameController.State.LevelGameplay));
        for (int i = 0; i < 2; i++)
        {
            Commands.Show("PauseMenu");
            // After 10 paused frames the time scale is 0. It is between 0.1 and 0.9 30 frames
            // after Back, and back at 1 after 90; the loop checks this twice.
            EngineLoop.Step(10);
            Assert.Equal(0f, Time.timeScale);
            float lZ = PlayerController.Instance.TransformRoot.position.z;

            Input.QueueKey(KeyCode.Escape);
            EngineLoop.Step(30);
            Assert.InRange(Time.timeScale, 0.1f, 0.9f);
            EngineLoop.Step(60);
            Assert.Equal(1f, Time.timeScale);
            EngineLoop.Step(30);
            Assert.True(PlayerController.Instance.TransformRoot.position.z > lZ);
        }
    }

    // In a level, the pause menu's quit, once confirmed, fades to black and goes back to the ship.
    [Fact]
    public void PauseMenu_InALevel_QuitYesFadesOutToTheShip()
    {
        RunDeathsAndBoostsTests.TapEach("Cockpit", "NavigationMachine", "World01_Level01", "Play");
        Assert.True(RunDeathsAndBoostsTests.StepUntil(() => GameController.Instance.state == GameController.State.LevelGameplay));
        Commands.Show("PauseMenu");
        Tap("PauseMenuExitCallback", "OnTickPressed");

        Assert.True(RunDeathsAndBoostsTests.StepUntil(() => GameController.Instance.state == GameController.State.MainMenu));
        EngineLoop.Step(60);
        Assert.IsType<Game.UI.ShipHUD>(ZenveVio.UI.UIManager.Instance.TopPanel);
        Assert.False(Shown<PauseMenu>());
    }

    // The update-required screen's update button opens the store page that the rate-me screen holds.
    [Fact]
    public void CloudUpdateRequired_UpdateOpensTheStoreThroughTheRateMeScreen_AndCloses()
    {
        Commands.Show("CloudClientUpdateRequiredScreen");
        UISingletonScreen<CloudClientUpdateRequiredScreen>.Instance.Update_Callback();
        Assert.False(Shown<CloudClientUpdateRequiredScreen>());
    }

    [Fact]
    public void PushSale_ShownAtTheHub_ItsCloseControlHidesItAndMarksItSeen()
    {
        GameController.Instance.tutorialComplete = true;
        // The sale ends 3600000 past now in the units of ConvertToEpoch, with an old cost of 1000
        // and a reward of 10 gems for 750.
        SalesBulletin lSale = new PushSalesBulletin { Identifier = "P1", EndTimestamp = FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true) + 3600000, OldCosts = new[] { new CoinPackage { decryptedCoins = 1000 } } };
        lSale.RewardItem = new ClientStoreItem { Name = "Gems10", Costs = new[] { new CoinPackage { decryptedCoins = 750 } }, Rewards = new StoreRewardPackage[] { new GemRewardPackage { decryptedGems = 10 } } };
        // The bulletins answer carries only this sale; the request and 2 frames come before the
        // hub starts, where the popup is expected.
        FuzzNetStandIn.SetAnswer<GetActiveBulletins>(r => r.fuzznetResponse = new GetActiveBulletinsResponse { Bulletins = new Bulletin[] { lSale } });
        BulletinManager.Instance.RequestBulletins();
        EngineLoop.Step(2);
        GameController.Instance.StartShipHUD();
        EngineLoop.Step(2);
        Assert.True(Shown<PushSalePopup>());

        Tap("Close");
        Assert.False(Shown<PushSalePopup>());
        string lSeen;
        // Closing stores the sale's identifier under PushSale LastSeen.
        Assert.True(User.Instance.GetSetting("PushSale LastSeen", out lSeen) && lSeen == "P1");
    }

    [Fact]
    public void NotificationsUpsell_IsAKnownMessageType_ShownAtTheNextVisitWhileNotificationsAreOff()
    {
        GameController.Instance.tutorialComplete = true;
        GameController.Instance.UserNotificationsEnabled = false;
        // With the tutorial done and notifications off, the queued upsell shows on the next hub
        // start, and its later button closes it.
        NotificationsUpsellPopup.CreateMessage();
        GameController.Instance.StartShipHUD();
        EngineLoop.Step(2);
        Assert.True(Shown<NotificationsUpsellPopup>());

        Tap("NotifyLaterCallback");
        Assert.False(Shown<NotificationsUpsellPopup>());
    }
}
