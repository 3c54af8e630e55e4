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
}
