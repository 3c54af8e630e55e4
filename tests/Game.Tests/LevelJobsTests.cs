using Game.UI;
using UnityEngine;
using Xunit;
using static RunDeathsAndBoostsTests;
using UIManager = ZenveVio.UI.UIManager;

// A level's parts as the start plays them from a fresh save: the camera shake, the flip platform, the end screen's
// Continue, the character swap, the screen effects and the toasts, each with no exception logged.
public class LevelJobsTests
{
    readonly GameLog m_Log = new GameLog();

    public LevelJobsTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        Debug.unityLogger.logHandler = m_Log;
    }

    // The hub, then the taps that open the first level's popup.
    static LevelSelectedPopup Popup()
    {
        Program.Start();
        EngineLoop.Step(600);
        TapEach("Cockpit", "NavigationMachine", "World01_Level01");
        return Assert.IsType<LevelSelectedPopup>(UIManager.Instance.TopPanel);
    }

    static void Run()
    {
        Popup();
        Commands.Tap("Play");
        Assert.True(StepUntil(() => GameController.Instance.state == GameController.State.LevelGameplay));
    }

    static string CharacterName(LevelSelectedPopup lPopup)
    {
        return ((UnityEngine.UI.Text)Build.Get(lPopup, "m_CharacterNameText")).text;
    }

    [Fact]
    public void Level_LandingOnTheFlipPlatformTurnsItOver()
    {
        Run();
        PlatformFlip lFlip = UnityEngine.Object.FindObjectOfType<PlatformFlip>();
        Transform lPivot = lFlip.transform.Find("Pivot");

        Assert.True(StepUntil(() => (int)Build.Get(lFlip, "m_FlipIndex") == 1, 600));
        EngineLoop.Step(70);
        Assert.Equal(Quaternion.Euler(180f, 0f, 0f), lPivot.localRotation);
        Assert.Empty(m_Log.m_Errors);
    }

    [Fact]
    public void EndScreen_ContinuesOnlyWhileTheNextLevelIsUnlocked()
    {
        Run();
        Assert.True(StepUntil(() => UIManager.Instance.TopPanel is EndOfLevelScreen, 1500));
        Commands.Tap("Continue");
        Assert.True(StepUntil(() => GameController.Instance.state == GameController.State.LevelGameplay));
        Assert.Equal("World01_Level02", GeneratedTrackManager.Instance.CurrentLevelField.Meta.Name);

        // Level 2 ends its sector, and the next sector is locked.
        Assert.True(StepUntil(() => UIManager.Instance.TopPanel is EndOfLevelScreen, 1500));
        Assert.Null(GameObject.Find("Continue"));
        Assert.Empty(m_Log.m_Errors);
    }

    [Fact]
    public void LevelPopup_SwapsTheCharacter_FromASaveWithTheSecondOneChosen()
    {
        PlayerPrefs.SetInt("DoodlerAstroUnlocked", 1);
        PlayerPrefs.SetInt("Outfit_Character", 1);
        LevelSelectedPopup lPopup = Popup();
        Assert.Equal("Space Doodler", CharacterName(lPopup));

        Commands.Tap("PreviousCharacter");
        EngineLoop.Step(3);
        Assert.Equal("Doodler", CharacterName(lPopup));
        Commands.Tap("NextCharacter");
        EngineLoop.Step(3);
        Assert.Equal("Space Doodler", CharacterName(lPopup));
        Assert.Empty(m_Log.m_Errors);
    }

    [Fact]
    public void ScreenEffects_ShowsEachKind()
    {
        Run();
        ScreenEffects.Instance.ShowEffect(eScreenEffects.Ink);
        ScreenEffects.Instance.ShowEffect(eScreenEffects.BossSplat, 0.5f);

        Assert.Equal(2, ScreenEffects.Instance.transform.childCount);
        Assert.Equal(-0.25f, ScreenEffects.Instance.transform.GetChild(0).position.x);
        Assert.Empty(m_Log.m_Errors);
    }

    // A progress toast fills its bar; the plain message after it (no texture) shows on the centred label.
    [Fact]
    public void Toasts_ShowOneAfterAnother()
    {
        Program.Start();
        EngineLoop.Step(600);
        Toaster lToaster = ToastManager.Instance.m_ToastInstance.m_Toast;
        ToastManager.Instance.QueueToast(ToastMessageData.CreateMessage("Jumps", null, null, null, null, 4, 3));
        ToastManager.Instance.QueueToast(ToastMessageData.CreateMessage("Done"));

        EngineLoop.Step(2);
        Assert.Equal(0.75f, lToaster.p_progressBar.value);
        Assert.True(StepUntil(() => lToaster.p_messageCenter.text == "Done", 300));
        Assert.True(lToaster.p_messageCenter.gameObject.activeSelf);
        Assert.Empty(m_Log.m_Errors);
    }

    // A label takes the reference font unless its font is one the localisation keeps.
    [Fact]
    public void Label_WakesWithTheCreatedLocalisationManager()
    {
        Program.Start();
        EngineLoop.Step(600);
        UILabel lLabel = new GameObject("Label").AddComponent<UILabel>();
        lLabel.gameObject.AddComponent<UILocalisation>();

        Assert.Same(ZenveVio.LocalisationManager.Instance.referenceFont, lLabel.bitmapFont);
        Assert.Empty(m_Log.m_Errors);
    }
}
