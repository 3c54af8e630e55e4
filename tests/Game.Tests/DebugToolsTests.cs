using UnityEngine;
using Xunit;
using static RunDeathsAndBoostsTests;

/// <summary>
/// The debug tools from the start: the MoonBug console's entries, the camera filter test, the download screen, and
/// the camera's cull controller.
/// </summary>
public class DebugToolsTests
{
    public DebugToolsTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    // The console opens on the entries the game added; the camera filter test shows its panel, whose Next button (in a
    // level, where the main camera draws) enables the first filter.
    [Fact]
    public void Start_TheDebugConsolePressesTheCameraFilterTest()
    {
        string lLog = ToolsTests.Logged(() =>
        {
            Program.Start();
            EngineLoop.Step(600);
            string lListing = MoonBugConsole.Open();
            Assert.Contains("[Camera Filter Test: OFF]", lListing);
            Assert.Contains("[Camera Filter Test: ON]", MoonBugConsole.Press("camera filter"));
            Assert.True(UI.Instance.GetPanel("CameraFXDebug").gameObject.activeSelf);

            TapEach("Cockpit", "NavigationMachine", "World01_Level01", "Play");
            Commands.Tap("NextFilter");
            Assert.True(Camera.main.GetComponent<CameraFilterPack_AAA_SuperHexagon>().enabled);
            Assert.False(Camera.main.GetComponent<CameraFilterPack_AAA_WaterDrop>().enabled);
        });
        Assert.DoesNotContain("[Exception]", lLog);
        Assert.DoesNotContain("[Error]", lLog);
    }

    // Shown (as `show DownloadScreen` shows it), the screen offers its skip button after 5 s and a hint after 7 s.
    [Fact]
    public void Start_TheDownloadScreenShowsItsSkipButtonAndAHint()
    {
        Program.Start();
        EngineLoop.Step(600);
        DownloadScreen lScreen = UISingletonScreen<DownloadScreen>.Instance;
        lScreen.ShowMenu();
        EngineLoop.Step(5 * 60 + 2);
        Assert.True(lScreen.m_SkipButtonRoot.activeSelf);
        EngineLoop.Step(2 * 60);
        Assert.EndsWith(".", lScreen.transform.Find("Hint").GetComponent<UILabel>().text);
    }

    // The cull controller widens the view for the cull (OnPreCull) and puts it back before drawing
    // (OnWillRenderObject, its object having a renderer), so no render finds the view still widened.
    [Fact]
    public void CameraCullController_PutsTheViewBackBeforeEachDraw()
    {
        Camera lCamera = new GameObject("Main Camera").AddComponent<Camera>();
        lCamera.gameObject.AddComponent<MeshRenderer>();
        Component lCull = lCamera.gameObject.AddComponent(typeof(MainCamera).Assembly.GetType("CameraCullController"));
        Build.Set(lCull, "m_EnableOverdraw", true);

        Assert.DoesNotContain("FOV hasn't been reset", ToolsTests.Logged(() => EngineLoop.Step(3)));
        Assert.Equal(60f, lCamera.fieldOfView);
    }
}
