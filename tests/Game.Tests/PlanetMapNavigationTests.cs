using System;
using System.Reflection;
using Game.UI;
using LevelManagerNamespace;
using PlanetMenu;
using ShipRooms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using UIManager = ZenveVio.UI.UIManager;

/// <summary>
/// The planet map as the player reaches it from the host's start: swipes between planets and sectors, the sector
/// reveal after the star machine, level select up to the level's start, and the map's HUD.
/// </summary>
public class PlanetMapNavigationTests
{
    public PlanetMapNavigationTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    /// <summary>
    /// The host's start through to the ship hub, for a player whose save holds the stars of the first level (the
    /// first lCompleteLevels levels complete) and what lSave adds to it.
    /// </summary>
    static void Start(long lStars, int lCompleteLevels, Action<User> lSave = null)
    {
        User lUser = new GameObject("User").AddComponent<User>();
        LevelManager.Instance.BeginUpdateFromGS(null);
        for (LevelField lLevel = LevelManager.Instance[0][0][0][0]; lCompleteLevels-- > 0; lLevel = lLevel.Next, lStars = 0)
        {
            lLevel.PersistentData.RawStarsCollected = lStars;
            lLevel.PersistentData.LevelComplete = true;
        }
        if (lSave != null)
        {
            lSave(lUser);
        }
        Object.DestroyImmediate(lUser.gameObject);
        Program.Start();
        EngineLoop.Step(600);
    }

    // The map opened from the cockpit's navigation machine (the first tap zooms into the cockpit).
    static NavigationHUD Map()
    {
        Commands.Tap("NavigationMachine");
        EngineLoop.Step(120);
        Commands.Tap("NavigationMachine");
        EngineLoop.Step(3);
        NavigationHUD lHUD = Assert.IsType<NavigationHUD>(UIManager.Instance.TopPanel);
        // The scene's cover over the map's controls is hidden until a sector unlock shows it.
        Field<GameObject>(lHUD, "m_DisabledControlsPanel").SetActive(false);
        return lHUD;
    }

    static T Field<T>(object lTarget, string lField)
    {
        return (T)lTarget.GetType().GetField(lField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lTarget);
    }

    static string Text(object lPanel, string lField)
    {
        return Field<Text>(lPanel, lField).text;
    }

    static bool Shown(object lPanel, string lField)
    {
        return Field<GameObject>(lPanel, lField).activeSelf;
    }

    static SectorInstance Sector(int lPlanet, int lSector)
    {
        return PlanetMenuController.Instance.GetComponentsInChildren<PlanetInstance>()[lPlanet].GetSector(lSector);
    }

    // Whether the map camera, at rest, points at the sector.
    static bool Sees(SectorInstance lSector)
    {
        Transform lCamera = PlanetMenuController.Instance.PlanetMenuCamera.transform;
        return Vector3.Angle(lCamera.forward, lSector.transform.position - lCamera.position) < 1f;
    }

    static void Swipe(string lDirection)
    {
        Commands.Swipe(lDirection);
        EngineLoop.Step(70);
    }

    [Fact]
    public void PlanetMap_ShowsEarnedStars_SwipesMoveBetweenSectorsAndPlanets_AndTheHUDShowsTheStarsASectorStillNeeds()
    {
        Start(0b1, 1);
        NavigationHUD lHUD = Map();
        Assert.True(Sees(Sector(0, 0)));
        // The first level's counter lights its earned star; the locked sector's counters show only the locked token.
        CounterPrefab lFirst = Sector(0, 0).GetComponentsInChildren<CounterPrefab>()[0];
        Assert.Equal(new[] { "ActiveStarMesh", "InactiveStarMesh", "InactiveStarMesh" }, Array.ConvertAll(lFirst.GetComponentsInChildren<MeshFilter>(), f => f.sharedMesh.name));
        foreach (CounterPrefab lLocked in Sector(0, 1).GetComponentsInChildren<CounterPrefab>())
        {
            Assert.Equal(new[] { false, true, false }, new[] { Shown(lLocked, "m_ActiveToken"), Shown(lLocked, "m_InactiveToken"), Shown(lLocked, "m_CompleteToken") });
        }

        Swipe("left");
        Assert.True(Sees(Sector(0, 1)));
        Assert.Equal("Sector 2", Text(lHUD, "m_SectorName"));
        Assert.Equal("2", Text(lHUD, "m_SectorUnlockText"));
        Assert.True(Shown(lHUD, "m_SectorUnlockedPanel"));
        Assert.False(Shown(lHUD, "m_ShipButtonPromptIcon"));

        // A new planet opens on its first sector; past the last planet nothing moves.
        Swipe("down");
        Swipe("down");
        Assert.True(Sees(Sector(1, 0)));
        Assert.Equal("World 2", Text(lHUD, "m_PlanetName"));
        Swipe("up");
        Assert.True(Sees(Sector(0, 0)));
        Assert.Equal("Sector 1", Text(lHUD, "m_SectorName"));
    }

    [Fact]
    public void SectorReveal_FromTheStarMachine_UnlocksTheSectorBehindItsLockThenGivesTheControlsBack()
    {
        Start(0b111, 2);
        // The finished sector's reward first.
        Commands.Tap("OkButton");
        Commands.Tap("Navigation");
        EngineLoop.Step(120);
        Commands.Tap("StarMachine");
        EngineLoop.Step(120);
        // The star machine's timeline ends by opening the map with the reveal.
        ShipRoomManager.Instance.GetShipRoomByID("Navigation").GetRoomObjectByID("StarMachine").GetComponent<StarMachine>().FadeInCallback();
        NavigationHUD lHUD = Assert.IsType<NavigationHUD>(UIManager.Instance.TopPanel);
        SectorInstance lSector = Sector(0, 1);
        Assert.True(Shown(lHUD, "m_DisabledControlsPanel"));
        Assert.True(lSector.LockParent.activeSelf);
        Assert.False(lSector.SectorCounters[0].IsActiveLevel);
        Assert.Equal("Sector 2", Text(lHUD, "m_SectorName"));
        Swipe("right");
        Assert.Equal("Sector 2", Text(lHUD, "m_SectorName"));

        EngineLoop.Step(170);
        Assert.False(lSector.LockParent.activeSelf);
        Assert.True(lSector.SectorCounters[0].IsActiveLevel);
        Assert.False(Shown(lHUD, "m_DisabledControlsPanel"));
        Assert.True(Sees(lSector));
        Swipe("right");
        Assert.Equal("Sector 1", Text(lHUD, "m_SectorName"));
    }

    [Fact]
    public void LevelSelect_ShowsTheLevel_SwapsTheCharacter_SwitchesABoostOn_AndPlayFadesToTheLevelsStart()
    {
        Start(0b101, 1, u => { u.SetSetting("ShieldLocked", false); u.SetSetting("ShieldQuantity", 1); u.SetSetting("CowboyUnlocked", true); });
        CharacterManager.CharacterData lCowboy = JsonUtility.FromJson<CharacterManager.CharacterData>("{\"m_Name\":\"Cowboy\",\"m_LocalisedName\":\"DoodlerCowboy\",\"m_DefaultOutfit\":\"Default\"}");
        CharacterManager.Instance.Set("m_CharacterList", new[] { Prefabs.Character, lCowboy });
        LevelField lLevel = LevelManager.Instance[0][0][0][0];
        Map();
        Commands.Tap(lLevel.Meta.Name);
        EngineLoop.Step(3);
        LevelSelectedPopup lPopup = Assert.IsType<LevelSelectedPopup>(UIManager.Instance.TopPanel);
        Sprite lShieldOn = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        lPopup.Set("m_ShieldActive", lShieldOn);
        Assert.Equal("Level 1", Text(lPopup, "m_LevelName"));
        Assert.Equal("2/3", Text(lPopup, "m_StarsCountText"));
        Assert.Equal("Doodler", Text(lPopup, "m_CharacterNameText"));
        Assert.False(Field<Image>(lPopup, "m_CoinMagnetButton").GetComponent<Button>().interactable);

        lPopup.ButtonEvent_SwapCharacter(true);
        Assert.Equal(lCowboy.DisplayName, Text(lPopup, "m_CharacterNameText"));

        // Switching a boost on goes through its popup; the boost's button shows it once the level popup is back on top.
        Commands.Tap("ShieldBoost");
        EngineLoop.Step(3);
        Assert.Equal("x1", Text(Assert.IsType<BoostActivationPopup>(UIManager.Instance.TopPanel), "m_BoostQuantity"));
        Commands.Tap("ActivateBoost");
        EngineLoop.Step(3);
        Assert.Same(lPopup, UIManager.Instance.TopPanel);
        Assert.True(BoostManager.Instance.Shield.BoostActive);
        Assert.Same(lShieldOn, Field<Image>(lPopup, "m_ShieldButton").sprite);

        Commands.Tap("Play");
        EngineLoop.Step(3);
        Assert.Same(lLevel, GeneratedTrackManager.Instance.CurrentLevelField);
        Assert.Equal(Color.white, UIManager.Instance.FadeColour);
        // The level's start takes over (and the first start is recorded) once the screen is white, a second later.
        bool lStarted;
        EngineLoop.Step(54);
        User.Instance.GetSetting("EarlyAccess01_Level1Started", out lStarted);
        Assert.False(lStarted);
        EngineLoop.Step(10);
        User.Instance.GetSetting("EarlyAccess01_Level1Started", out lStarted);
        Assert.True(lStarted);
    }

    [Fact]
    public void LevelSelect_BackingOut_SwitchesTheChosenBoostOffAndGivesItBack()
    {
        Start(0b1, 1, u => { u.SetSetting("ShieldLocked", false); u.SetSetting("ShieldQuantity", 1); });
        Map();
        Commands.Tap(LevelManager.Instance[0][0][0][0].Meta.Name);
        EngineLoop.Step(3);
        Commands.Tap("ShieldBoost");
        EngineLoop.Step(3);
        Commands.Tap("ActivateBoost");
        EngineLoop.Step(3);
        Assert.Equal(0, BoostManager.Instance.Shield.GetBoostQuantity());

        Commands.Tap("HidePopup");
        EngineLoop.Step(3);
        Assert.IsType<NavigationHUD>(UIManager.Instance.TopPanel);
        Assert.False(BoostManager.Instance.Shield.BoostActive);
        Assert.Equal(1, BoostManager.Instance.Shield.GetBoostQuantity());
    }

    [Fact]
    public void NavigationHUD_PromptsTheShipWhenASectorCanBeUnlocked_AndBackToShipLeavesTheMap()
    {
        Start(0b111, 1);
        NavigationHUD lHUD = Map();
        Assert.True(Shown(lHUD, "m_SectorUnlockedTick"));

        Swipe("left");
        Assert.Equal("0", Text(lHUD, "m_SectorUnlockText"));
        Assert.True(Shown(lHUD, "m_SectorUnlockReadyIcon"));
        Assert.True(Shown(lHUD, "m_ShipButtonPromptIcon"));
        Assert.False(Shown(lHUD, "m_SectorUnlockedPanel"));
        Assert.False(Shown(lHUD, "m_SectorUnlockedTick"));

        Commands.Tap("BackToShip");
        EngineLoop.Step(3);
        Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);
        Assert.True(ShipHubController.Instance.ShipCamera.gameObject.activeSelf);
        Assert.False(PlanetMenuController.Instance.PlanetMenuCamera.gameObject.activeSelf);
        Assert.False(SwipeInterpreter.Instance.SwipeActive);
    }

    [Fact]
    public void CorruptSavedSector_IsReadAsNew_SoTheHubAndTheMapStillWork()
    {
        Start(0b111, 1, u => u.SetSetting("Planet:" + LevelManager.Instance[0][0].GUID + "Sector:1", "{corrupt"));

        Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);
        Assert.Equal(1, ShipHubController.Instance.SectorsToUnlockCount);
        Map();
        Assert.True(Sector(0, 1).LockParent.activeSelf);
    }
}
