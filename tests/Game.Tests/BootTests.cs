using Game.UI;
using UnityEngine;
using Xunit;
using UIManager = ZenveVio.UI.UIManager;
using static RunDeathsAndBoostsTests;

public class BootTests
{
    public BootTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    // The start as the host runs it: scene 0's LandingSceneController loads the static data, scene 1's GameController
    // loads through to the main menu, which is the ship hub.
    [Fact]
    public void Start_ReachesTheShipHub()
    {
        Program.Start();
        EngineLoop.Step(600);

        Assert.Equal(GameController.State.MainMenu, GameController.Instance.state);
        Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);
    }

    // The map as a player swipes it (the builders' update order lets the swipe interpreter see each touch begin and
    // end): a left swipe moves to the planet's next sector, a right one back.
    [Fact]
    public void Start_TheMapTakesOneSwipeAfterAnother()
    {
        Program.Start();
        EngineLoop.Step(600);
        Commands.Tap("Cockpit");
        EngineLoop.Step(120);
        Commands.Tap("NavigationMachine");
        EngineLoop.Step(120);
        PlanetMenu.PlanetMenuController lMap = Object.FindObjectOfType<PlanetMenu.PlanetMenuController>();

        Commands.Swipe("left");
        EngineLoop.Step(60);
        Assert.Equal(1, (int)Build.Get(lMap, "m_CurrentSector"));
        Commands.Swipe("right");
        EngineLoop.Step(60);
        Assert.Equal(0, (int)Build.Get(lMap, "m_CurrentSector"));
    }

    // A level from the hub as a player reaches it: the cockpit's navigation machine opens the map, a level's counter
    // its popup, Play loads it; the runner hops the rows to the finish, collecting the Doodle Beans over them, and the
    // end screen goes back to the ship, where the beans pay for the Cockpit's first upgrade.
    [Fact]
    public void Start_PlaysALevelToTheFinish_AndItsBeansPayForTheCockpitsFirstUpgrade()
    {
        Program.Start();
        EngineLoop.Step(600);
        TapEach("Cockpit", "NavigationMachine", "World01_Level01", "Play");
        EngineLoop.Step(300);
        Assert.Equal(GameController.State.LevelGameplay, GameController.Instance.state);
        Assert.Equal(PlayerController.eState.Running, PlayerController.Instance.PlayerState);

        EngineLoop.Step(1200);
        Assert.Equal(GameController.State.Result, GameController.Instance.state);
        Assert.True(GeneratedTrackManager.Instance.CurrentLevelField.PersistentData.LevelComplete);
        Commands.Tap("BackToShip");
        EngineLoop.Step(200);
        Assert.Equal(GameController.State.MainMenu, GameController.Instance.state);
        Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);

        Assert.Equal(5, User.Instance.PlayersCurrentDoodleBeans);
        TapEach("Cockpit", "Cockpit/UpgradeMachine", "OkButton");
        Assert.Equal("The Cockpit is now level 1!", ((UnityEngine.UI.Text)Build.Get(Assert.IsType<UpgradeResultPopup>(UIManager.Instance.TopPanel), "m_PopupText")).text);
        Assert.Equal(0, User.Instance.PlayersCurrentDoodleBeans);
    }
}
