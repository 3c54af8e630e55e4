using Game.UI;
using UnityEngine;
using Xunit;
using UIManager = ZenveVio.UI.UIManager;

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

    // A level from the hub as a player reaches it: the cockpit's navigation machine opens the map, a level's counter
    // its popup, Play loads it; the runner hops the rows to the finish, and the end screen goes back to the ship.
    [Fact]
    public void Start_PlaysALevelToTheFinish_AndGoesBackToTheShip()
    {
        Program.Start();
        EngineLoop.Step(600);
        foreach (string lName in new[] { "Cockpit", "NavigationMachine", "World01_Level01", "Play" })
        {
            Commands.Tap(lName);
            EngineLoop.Step(120);
        }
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
    }
}
