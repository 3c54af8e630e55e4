/*
 * Tests run the narrative's Bolt flow units for the ship hub and the planet map against real scene
 * objects. Start writes a first-level save, runs the host's Program.Start and steps until ShipHUD
 * is the top panel. Each test makes units with Define, gives their inputs a Node through Value,
 * counts their exits through Reached and starts them with Enter. A Value node can be given a new
 * Value between entries, and a Reached node's Entered count adds up across every port it watches.
 * Field reads private fields found anywhere up a type's hierarchy.
 */
using System;
using System.Reflection;
using Bolt;
using BrivaRo.Flow;
using BrivaRo.Flow.Reward;
using BrivaRo.Flow.Ship;
using BrivaRo.Flow.UI;
using Game.UI;
using LevelManagerNamespace;
using PlanetMenu;
using ShipRooms;
using UnityEngine;
using UnityEngine.UI;
using static FlowUnitTests;
using Xunit;
using UIManager = ZenveVio.UI.UIManager;

/// <summary>
/// The narrative's flow-graph units that work on the ship hub and the planet map, run on the objects the host's start
/// builds, once the player is at the hub.
/// </summary>
public class ShipAndMapFlowUnitTests
{
    public ShipAndMapFlowUnitTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
    }

    // The inline values and reached units a graph holds are FlowUnitTests' (Node, Value, Reached, Enter).

    /// <summary>
    /// The host's start through to the ship hub, for a player whose save holds the stars and beans of the first level
    /// and the stars collected since the last visit to the ship.
    /// </summary>
    static void Start(long lStars = 0, long lBeans = 0, int lStarsSinceShip = 0)
    {
        // A temporary User writes the cloud setting and is destroyed before Program.Start; the
        // started game sees only what was saved.
        GameObject lUser = new GameObject("User");
        lUser.AddComponent<User>().SetSettingCloud("StarsCollectedSinceShip", lStarsSinceShip);
        LevelManager.Instance.BeginUpdateFromGS(null);
        LevelField.LevelUserData lLevel = LevelManager.Instance[0][0][0][0].PersistentData;
        // The raw counts are bit masks, one set bit per item: 0b111 reads as 3 stars and 0b11 as 2
        // beans, as the star-machine test asserts.
        lLevel.RawStarsCollected = lStars;
        lLevel.RawDoodleBeansCollected = lBeans;
        lLevel.SaveChanges();
        UnityEngine.Object.DestroyImmediate(lUser);
        Program.Start();
        // 600 frames are stepped, then the hub is asserted at once, so a start that takes too long
        // fails here and not inside a test.
        EngineLoop.Step(600);
        Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);
    }

    static T Room<T>(string lID) where T : ShipRoomBase
    {
        // The cast throws InvalidCastException if the room with that ID is of another type.
        return (T)ShipRoomManager.Instance.GetShipRoomByID(lID);
    }

    /// <summary>
    /// Walks from the runtime type up through its base types, because GetField with DeclaredOnly
    /// sees only the private fields each type declares itself; a name found nowhere ends with lType
    /// null and a NullReferenceException.
    /// </summary>
    static T Field<T>(object lTarget, string lField)
    {
        for (Type lType = lTarget.GetType(); ; lType = lType.BaseType)
        {
            FieldInfo lInfo = lType.GetField(lField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (lInfo != null)
            {
                return (T)lInfo.GetValue(lTarget);
            }
        }
    }

    [Fact]
    public void RoomUnits_BranchOnARealRoomsUpgradeChecks_AndReadItsLevel()
    {
        // 0b11111 is five set bits, so the player has 5 beans.
        Start(0, 0b11111);
        RoomAffordUpgrade lAfford = Define(new RoomAffordUpgrade());
        RoomReadyToUpgrade lReady = Define(new RoomReadyToUpgrade());
        RoomLevel lLevel = Define(new RoomLevel());
        // One Value node feeds the Room input of all three units, so reassigning lRoom.Value
        // switches every unit to the new room.
        Node lRoom = Value(Room<CockpitRoom>("Cockpit"), lAfford.Room, lReady.Room, lLevel.Room);
        // The two units share these counters: after both entries, lTrue counts 2.
        Node lTrue = Reached(lAfford.True, lReady.True);
        Node lFalse = Reached(lAfford.False, lReady.False);

        // The Cockpit's first level costs the 5 beans the player has.
        Enter(lAfford.Enter);
        Enter(lReady.Enter);
        Assert.Equal(2, lTrue.Entered);
        Room<CockpitRoom>("Cockpit").AttemptRoomUpgrade();
        // RoomLevel's output is read directly with GetValue, with no entry.
        Assert.Equal(1, lLevel.Level.GetValue());
        // The second costs 10, and the player has none left.
        Enter(lAfford.Enter);
        Assert.Equal(1, lFalse.Entered);

        // The Navigation room's data has no levels to upgrade to.
        lRoom.Value = Room<NavigationRoom>("Navigation");
        Enter(lReady.Enter);
        Assert.Equal(0, lLevel.Level.GetValue());
        Assert.Equal(2, lFalse.Entered);
        // Navigation is only not ready, so lFalse climbs to 2 while lTrue stays at 2.
        Assert.Equal(2, lTrue.Entered);
    }

    [Fact]
    public void CockpitUnits_ShowTheNavigationStatic_ThenTheIntroNarrativeScreens()
    {
        Start();
        CockpitRoom lCockpit = Room<CockpitRoom>("Cockpit");
        NavigationMachine lMachine = Field<NavigationMachine>(lCockpit, "m_NavigationMachine");
        // The scene's machine lists its narrative screens by their text keys.
        Type lScreenType = typeof(NavigationMachine).GetNestedType("NarrativeEnumToString", BindingFlags.NonPublic);
        Array lScreens = Array.CreateInstance(lScreenType, 1);
        object lScreen = Activator.CreateInstance(lScreenType);
        lScreenType.GetField("m_LocalisationEnumString", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lScreen, "Room_Cockpit");
        lScreens.SetValue(lScreen, 0);
        // The machine's list is swapped for one entry keyed Room_Cockpit, whose text the intro is
        // expected to show.
        lMachine.Set("m_NarrativeEnums", lScreens);
        ShowStaticNavigationScreen lStatic = Define(new ShowStaticNavigationScreen());
        NavScreenIntroNarrative lIntro = Define(new NavScreenIntroNarrative());
        // One counter watches both exits, so 2 means each unit continued once.
        Node lAfter = Reached(lStatic.Exit, lIntro.Exit);
        GameObject lStaticScreen = Field<GameObject>(lCockpit, "m_StaticScreen");

        Enter(lStatic.Enter);
        Assert.True(lStaticScreen.activeSelf);
        Assert.False(lMachine.gameObject.activeSelf);
        Assert.True(lCockpit.IsInNarrativeMode);
        Enter(lIntro.Enter);

        Assert.False(lStaticScreen.activeSelf);
        // The intro hides the static screen again and writes the text of Room_Cockpit into the
        // machine's narrative label.
        Assert.Equal("Cockpit", Field<Text>(lMachine, "m_NarrativeText").text);
        Assert.Equal(2, lAfter.Entered);
    }

    [Fact]
    public void ShowBeans_WarpsTheNurserysBeansIn_OrShowsThemAtOnce_AndContinuesStraightAway()
    {
        // 0b11 gives the player 2 beans, matching the 2 the activator is set to show.
        Start(0, 0b11);
        // A nursery as a ship scene holds it: a warp portal and the beans, each shown from a number of beans owned.
        NurseryRoom lNursery = new GameObject("Nursery").AddComponent<NurseryRoom>().Set("m_TimeBetweenWarpAndBeans", 1f);
        // With no particle effects, the warp-in shows only its portal.
        NurseryWarpIn lWarp = lNursery.gameObject.Child<NurseryWarpIn>("WarpIn").Set("m_WarpInEffects", new ParticleSystem[0]);
        GameObject lPortal = lWarp.gameObject.Child<Transform>("Portal").gameObject;
        ShipDoodleBeanActivator lBeans = lNursery.gameObject.Child<ShipDoodleBeanActivator>("Beans").Set("m_DoodleBeansToShow", 2);
        GameObject lBean = lBeans.gameObject.Child<Transform>("Bean").gameObject;
        // Portal and bean start hidden, so each assertion below shows what the unit turned on.
        lPortal.SetActive(false);
        lBean.SetActive(false);
        User.Instance.SetSettingCloud("BeansCollectedSinceShip", 2);
        ShowBeans lShow = Define(new ShowBeans());
        Node lWarpIn = Value(true, lShow.ShowWarp);
        Value(lNursery, lShow.Room);
        Node lAfter = Reached(lShow.Exit);

        Enter(lShow.Enter);
        // The exit is reached right away, before the bean shows, so the flow never waits for the
        // warp to end.
        Assert.Equal(1, lAfter.Entered);
        Assert.True(lPortal.activeSelf);
        Assert.False(lBean.activeSelf);
        EngineLoop.Step(65);
        Assert.True(lBean.activeSelf);
        int lSinceShip;
        User.Instance.GetSetting("BeansCollectedSinceShip", out lSinceShip);
        // Showing the beans resets BeansCollectedSinceShip from 2 to 0.
        Assert.Equal(0, lSinceShip);

        lBean.SetActive(false);
        lPortal.SetActive(false);
        // With ShowWarp false, the bean shows in the same call, with no frames stepped.
        lWarpIn.Value = false;
        Enter(lShow.Enter);
        Assert.True(lBean.activeSelf);
    }

    [Fact]
    public void StarMachineUnits_CountTheNewStarsIn_ThenWaitForTheUnlockedSectorsReveal()
    {
        // 3 stars, 2 beans and 2 stars since the last visit, so one of the three stars was there
        // before.
        Start(0b111, 0b11, 2);
        StarMachine lMachine = Room<NavigationRoom>("Navigation").GetRoomObjectByID("StarMachine").GetComponent<StarMachine>();
        GameObject[] lStars = Field<GameObject[]>(lMachine, "m_StaticStars");
        UpdateStarMachine lUpdate = Define(new UpdateStarMachine());
        WaitForSectorUnlock lWait = Define(new WaitForSectorUnlock());
        // The update's exit leads straight into the wait, so one Enter drives both units.
        lUpdate.Exit.ConnectToValid(lWait.Enter);
        Value(lMachine, lUpdate.StarMachine);
        Node lRevealed = Reached(lWait.Exit);
        PlayersStars lPlayersStars = Define(new PlayersStars());
        PlayersBeans lPlayersBeans = Define(new PlayersBeans());
        Assert.Equal(3, lPlayersStars.Stars.GetValue());
        Assert.Equal(2, lPlayersBeans.Beans.GetValue());
        // One of the three stars Sector 2 needs was there before the level.
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(lStars, s => s.activeSelf));

        Enter(lUpdate.Enter);
        EngineLoop.Step(3);
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(lStars, s => s.activeSelf));
        int lSinceShip;
        User.Instance.GetSetting("StarsCollectedSinceShip", out lSinceShip);
        // Counting the new stars in resets StarsCollectedSinceShip from 2 to 0.
        Assert.Equal(0, lSinceShip);

        // Fed, the machine unlocks Sector 2; its timeline then opens the planet map, which reveals the sector.
        lMachine.ShipClick();
        EngineLoop.Step(120);
        // 120 frames after the click the reveal is still pending; the wait only ends once the
        // fade-in callback has opened the map.
        Assert.Equal(0, lRevealed.Entered);
        lMachine.FadeInCallback();
        EngineLoop.Step(300);
        Assert.Equal(1, lRevealed.Entered);
        // The reveal is of sector [0][0][1], which the machine's unlock marked as unlocked.
        Assert.True(LevelManager.Instance[0][0][1].PersistentData.SectorUnlocked);
    }

    [Fact]
    public void ShipInputUnits_LockAndFreeTheHUDButtonsAndTheTapsOnRooms()
    {
        Start();
        ShipHUDInput lHUD = Define(new ShipHUDInput());
        ShipTouchControl lTouch = Define(new ShipTouchControl());
        lHUD.Exit.ConnectToValid(lTouch.Enter);
        // One node feeds AllowInput to both units, so setting it to true frees the HUD and the
        // taps together.
        Node lAllow = Value(false, lHUD.AllowInput, lTouch.AllowInput);
        Node lAfter = Reached(lTouch.Exit);
        Button lButton = UIManager.Instance.TopPanel.GetComponentInChildren<Button>();
        Camera lCamera = ShipHubController.Instance.ShipCamera;
        Vector3 lStart = lCamera.transform.position;

        Enter(lHUD.Enter);
        Assert.False(lButton.interactable);
        Commands.Tap("Cockpit");
        EngineLoop.Step(60);
        // While input is locked, tapping the Cockpit leaves the ship camera where it was.
        Assert.Equal(lStart, lCamera.transform.position);

        lAllow.Value = true;
        Enter(lHUD.Enter);
        Assert.True(lButton.interactable);
        Commands.Tap("Cockpit");
        EngineLoop.Step(60);
        Assert.NotEqual(lStart, lCamera.transform.position);
        // The touch unit's exit is reached on both entries, locked or not.
        Assert.Equal(2, lAfter.Entered);
    }

    [Fact]
    public void ShipUnits_WithNoHubOrNoCockpitRoom_StillContinue()
    {
        // Program.Start is never run, so there is no ship hub.
        new GameObject("User").AddComponent<User>();
        LevelManager.Instance.BeginUpdateFromGS(null);
        GameObject lRooms = new GameObject("ShipRoomManager");
        // The manager is filled while inactive, so its empty room list is set before any of its
        // own start-up runs.
        lRooms.SetActive(false);
        lRooms.AddComponent<ShipRoomManager>().Set("m_ShipRooms", new ShipRoomBase[0]);
        lRooms.SetActive(true);
        ShipTouchControl lTouch = Define(new ShipTouchControl());
        ShowStaticNavigationScreen lStatic = Define(new ShowStaticNavigationScreen());
        NavScreenIntroNarrative lIntro = Define(new NavScreenIntroNarrative());
        Node lAfter = Reached(lTouch.Exit, lStatic.Exit, lIntro.Exit);

        Enter(lTouch.Enter);
        Enter(lStatic.Enter);
        Enter(lIntro.Enter);

        // Every unit reached its exit, though no hub or cockpit room exists.
        Assert.Equal(3, lAfter.Entered);
    }

    [Fact]
    public void ShowPlanetUnlockedPopup_ShowsThePlanetsTotals_AndContinuesWhenClosed()
    {
        Start();
        ShowPlanetUnlockedPopup lShow = Define(new ShowPlanetUnlockedPopup());
        // Planet 1 is the second planet, shown as "World 2".
        Value(1, lShow.Planet);
        Node lAfter = Reached(lShow.Exit);

        Enter(lShow.Enter);
        PlanetUnlockedPopup lPopup = Assert.IsType<PlanetUnlockedPopup>(UIManager.Instance.TopPanel);
        Assert.Equal("World 2", Field<Text>(lPopup, "m_PlanetNameText").text);
        Assert.Equal("x" + LevelManager.Instance[0][1].StarsOnPlanet, Field<Text>(lPopup, "m_StarCountText").text);
        // The popup holds the flow: the exit is not reached until its OK button is pressed.
        Assert.Equal(0, lAfter.Entered);

        lPopup.ButtonEvent_OkButton();
        Assert.Equal(1, lAfter.Entered);
        Assert.IsType<ShipHUD>(UIManager.Instance.TopPanel);
    }

    [Fact]
    public void PlanetUnits_FocusTheMap_MoveItToAPlanet_HoldSwipes_AndWaitForItsLevelToBeTapped()
    {
        Start();
        FocusOnSector lFocus = Define(new FocusOnSector());
        PlanetSwipeMovement lLock = Define(new PlanetSwipeMovement());
        TransitionToPlanet lTransition = Define(new TransitionToPlanet());
        WaitForCounterPress lWait = Define(new WaitForCounterPress());
        PlanetSwipeMovement lFree = Define(new PlanetSwipeMovement());
        // Chain: lock swipes, move to the planet, wait for a level tap, then free swipes; only
        // lFocus and lLock are entered by hand.
        lLock.Exit.ConnectToValid(lTransition.In);
        lTransition.Out.ConnectToValid(lWait.Enter);
        lWait.Exit.ConnectToValid(lFree.Enter);
        Value(1, lFocus.Planet);
        // Only lFree gets AllowInput; lLock keeps its default, and the swipe below shows that
        // swipes are held.
        Value(true, lFree.AllowInput);
        Node lFreed = Reached(lFree.Exit);

        Enter(lFocus.In);
        NavigationHUD lHUD = Assert.IsType<NavigationHUD>(UIManager.Instance.TopPanel);
        // The scene's cover over the map's controls is hidden until a sector unlock shows it.
        Field<GameObject>(lHUD, "m_DisabledControlsPanel").SetActive(false);
        Assert.Equal("World 2", Field<Text>(lHUD, "m_PlanetName").text);
        Enter(lLock.Enter);
        EngineLoop.Step(70);
        Camera lCamera = PlanetMenuController.Instance.PlanetMenuCamera;
        Vector3 lAtPlanet = lCamera.transform.position;
        // TransitionToPlanet is given no planet and moves the map to World 1.
        Assert.Equal("World 1", Field<Text>(lHUD, "m_PlanetName").text);
        Commands.Swipe("down");
        EngineLoop.Step(70);
        Assert.Equal(lAtPlanet, lCamera.transform.position);

        // Tapping the first level by its Meta name opens its popup, which ends the wait and runs
        // lFree.
        Commands.Tap(LevelManager.Instance[0][0][0][0].Meta.Name);
        EngineLoop.Step(3);
        Assert.IsType<LevelSelectedPopup>(UIManager.Instance.TopPanel);
        Assert.Equal(1, lFreed.Entered);
        UIManager.Instance.Pop();
        // The stand-in's frame order hides a touch's first and last phase from the swipe interpreter, which so stays
        // mid-press after a swipe until reset (as leaving the map does).
        SingletonMonoBehaviour<SwipeInterpreter>.Instance.Reset();
        Commands.Swipe("down");
        EngineLoop.Step(70);
        // Once the interpreter is reset, the same swipe down moves the map on to World 2.
        Assert.Equal("World 2", Field<Text>(lHUD, "m_PlanetName").text);
    }
}
