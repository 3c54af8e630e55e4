using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Game.UI;
using GameSparks.Core;
using LevelManagerNamespace;
using ShipRooms;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;

/// <summary>
/// The ship hub (Game_Ship) under Game's UI stack, with the level tree and the ship-room data loaded as the landing
/// scene leaves them. The rooms take the IDs the room data holds (Cockpit: two levels costing 5 and 10 beans;
/// Navigation: none).
/// </summary>
public class ShipHubTests
{
    /// <summary>
    /// Room&lt;T&gt; resolves these strings through RoomIDTable, so each must match an entry in the
    /// loaded room data for the room to get its levels and costs.
    /// </summary>
    const string kCockpit = "6e93f56e-cce5-47cd-ef23-717ed219a2b8";
    const string kNavigation = "bc95603d-4a1f-fc54-6d0c-4a45e2c26436";
    readonly User m_User;
    readonly UIManager m_UI;
    readonly GameObject m_Input;

    public ShipHubTests()
    {
        // Both resets come before any object is made, so state from an earlier test does not carry
        // into this one.
        EngineLoop.Reset();
        GameSparksStandIn.Reset();
        m_User = new GameObject("User").AddComponent<User>();
        // Both managers load before any helper indexes levels or looks up rooms, since Level() and
        // GetRoomByID read what they load.
        LevelManager.Instance.BeginUpdateFromGS(null);
        ShipRoomDataManager.Instance.BeginUpdateFromGS(null);
        // Game_UI's input surface comes before the ship, as the scenes load.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        m_Input = new GameObject("InputManager");
        m_Input.AddComponent<InputManager>();

        GameObject lRoot = new GameObject("Game_UI");
        m_UI = lRoot.AddComponent<UIManager>();
        // The HUD's button is its own child, so GetComponentInChildren<Button> on the HUD finds
        // the AddCoins button.
        Panel<ShipHUD>(lRoot).Set("m_CoinsText", Text()).Set("m_BlueCoinsText", Text()).gameObject.Child<Button>("AddCoins");
        CostBar lCostBar = lRoot.Child<CostBar>("CostBar").Set("m_BarFill", lRoot.Child<Image>("Fill")).Set("m_QuantityText", Text());
        Panel<RoomUpgradePopup>(lRoot).Set("m_RoomNameText", Text()).Set("m_CostBar", lCostBar);
        Panel<UpgradeResultPopup>(lRoot).Set("m_PopupText", Text());
        Panel<TextAlertPopup>(lRoot).Set("m_PopupText", Text());
        Panel<ReplicatorPopup>(lRoot).Set("m_PopupObject", new GameObject("Popup")).Set("m_ItemNameText", Text()).Set("m_CostText", Text())
            .Set("m_ObjectToBuyIconParent", new GameObject("Icon").transform).Set("m_CostIconParent", new GameObject("CostIcon").transform);
        GameObject lCamera = new GameObject("Main Camera");
        lCamera.AddComponent<MainCamera>().Set("m_Camera", lCamera.AddComponent<Camera>());
    }

    #region Helpers

    static T Panel<T>(GameObject lRoot) where T : ZenveVio.UI.UIPanel
    {
        T lPanel = lRoot.Child<T>(typeof(T).Name);
        // Every panel starts inactive, so TopPanel stays null until the code under test pushes
        // one.
        lPanel.gameObject.SetActive(false);
        return lPanel;
    }

    static Text Text()
    {
        return new GameObject("Text").AddComponent<Text>();
    }

    static LevelField.LevelUserData Level(int lSector, int lLevel)
    {
        // Only the first world and area are used; sector and level indices count from 0.
        return LevelManager.Instance[0][0][lSector][lLevel].PersistentData;
    }

    // The Game scene's controller, which reads the player's stars and beans as it wakes.
    static GameController Game(long lStars = 0, long lBeans = 0)
    {
        // The raw values hold one bit per collected item: 0b11111 gives the 5 beans asserted once
        // the hub wakes. They are set before the controller is added because it reads them as it
        // wakes.
        Level(0, 0).RawStarsCollected = lStars;
        Level(0, 0).RawDoodleBeansCollected = lBeans;
        GameController lGame = new GameObject("GameController").AddComponent<GameController>();
        // Disabled once awake, so it does not tick during the stepped frames while its Instance
        // stays reachable.
        lGame.enabled = false;
        return lGame;
    }

    int Setting(string lKey)
    {
        int lValue;
        m_User.GetSetting(lKey, out lValue);
        return lValue;
    }

    // A room as the ship scene holds it: on the "Ship" layer, with its collider, notification and upgrade machine.
    static T Room<T>(string lGuid) where T : ShipRoomBase
    {
        GameObject lObject = new GameObject(typeof(T).Name);
        lObject.layer = LayerMask.NameToLayer("Ship");
        T lRoom = lObject.AddComponent<T>();
        // The focus zoom of 20 puts a focused camera 20 units in front of the room, so a room at z
        // 0 gives a camera z of -20. The name key reads "Cockpit" in the asserted texts, and every
        // room made here gets it.
        lRoom.Set("m_ID", RoomIDTable.RoomID(lGuid)).Set("m_RoomName", "Room_Cockpit").Set("m_RoomCollider", lObject.GetComponent<BoxCollider>())
            .Set("m_UpgradeNotification", lObject.Child<Transform>("RoomNotification").gameObject).Set("m_FocusOnRoomZoom", (ObscuredFloat)20f);
        // The machine unlocks at level 0, so it is there from the start.
        UpgradeMachine lMachine = RoomObject<UpgradeMachine>(lRoom, "UpgradeMachine", 0);
        lRoom.Set("m_UpgradeMachine", lMachine.Set("m_UpgradeNotification", lMachine.gameObject.Child<Transform>("Notification").gameObject));
        return lRoom;
    }

    // An object in a room, shown from its unlock level (and later, when kept), with its children made before it wakes.
    static T RoomObject<T>(Component lRoom, string lID, int lUnlockLevel, bool lKeep = true, params string[] lChildren) where T : InRoomObject
    {
        GameObject lObject = new GameObject(lID);
        lObject.layer = LayerMask.NameToLayer("Ship");
        // Passing false keeps the local position at zero, so the object sits on its room.
        lObject.transform.SetParent(lRoom.transform, false);
        lObject.AddComponent<BoxCollider>();
        foreach (string lChild in lChildren)
        {
            lObject.Child<Transform>(lChild);
        }
        // When lKeep is false, the object is hidden again from the level after its unlock level;
        // the upgrade test's Crate depends on this.
        return lObject.AddComponent<T>().Set("m_ObjectID", lID).Set("m_UnlockLevel", (ObscuredInt)lUnlockLevel).Set("m_KeepInFutureUpgrades", lKeep);
    }

    // The hub, its camera and the room manager holding the rooms, woken with their fields set.
    static Camera Hub(params ShipRoomBase[] lRooms)
    {
        GameObject lCamera = new GameObject("ShipCamera");
        // The camera, hub and manager start inactive so the Set calls land before Awake.
        // Activating them then wakes them in this order.
        lCamera.SetActive(false);
        lCamera.AddComponent<ShipTouchControls>().Set("m_TransitionCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        GameObject lHub = new GameObject("ShipHubController");
        lHub.SetActive(false);
        // The initial zoom of -60 is the resting camera z, so "no movement" is checked as (0, 0,
        // -60).
        lHub.AddComponent<ShipHubController>().Set("m_ShipCamera", lCamera.GetComponent<Camera>()).Set("m_InitialZoom", -60f);
        GameObject lManager = new GameObject("ShipRoomManager");
        lManager.SetActive(false);
        lManager.AddComponent<ShipRoomManager>().Set("m_ZoomSpeedMultiplier", 60f).Set("m_ShipRooms", lRooms);
        lCamera.SetActive(true);
        lHub.SetActive(true);
        lManager.SetActive(true);
        // One step runs Start on everything woken above.
        EngineLoop.Step();
        return lCamera.GetComponent<Camera>();
    }

    static void SetField(object lTarget, string lField, object lValue)
    {
        // Only private instance fields are found. An unknown name makes GetField return null, and
        // the SetValue call then throws.
        lTarget.GetType().GetField(lField, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lTarget, lValue);
    }

    static T Get<T>(object lTarget, string lField)
    {
        return (T)lTarget.GetType().GetField(lField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lTarget);
    }

    static T Criteria<T>(params UpgradeCriteria[] lCriteria) where T : UpgradeCriteriaList
    {
        // T picks how the list combines its criteria: UpgradeCriteriaOr or UpgradeCriteriaAnd.
        return ScriptableObject.CreateInstance<T>().Set("m_UpgradeCriteria", lCriteria);
    }

    #endregion

    [Fact]
    public void Tap_OnARoomWhileTheShipHUDIsOnTop_FliesTheCameraToIt_ThenZoomedInATapReachesItsMachine()
    {
        Game();
        // The HUD shows this as soon as it is the top panel.
        m_User.SetSettingCloud("Currency_Coins", 250);
        EngineRoom lRoom = Room<EngineRoom>(kCockpit);
        lRoom.transform.position = new Vector3(10f, 5f, 0f);
        lRoom.GetComponent<BoxCollider>().size = new Vector3(8f, 8f, 8f);
        Camera lCamera = Hub(lRoom);
        SingletonMonoBehaviour<GameController>.Instance.StartShipHUD();
        ShipHUD lHUD = (ShipHUD)m_UI.TopPanel;
        Assert.Equal("250", Get<Text>(lHUD, "m_CoinsText").text);

        // Under another panel the ship takes no taps.
        m_UI.Push<UpgradeResultPopup>();
        EventSystem.Tap(m_Input, lCamera.WorldToScreenPoint(lRoom.transform.position));
        EngineLoop.Step(3);
        // The camera is still at the resting position, so the tap never reached the ship.
        Assert.Equal(new Vector3(0f, 0f, -60f), lCamera.transform.position);
        m_UI.Pop();

        EventSystem.Tap(m_Input, lCamera.WorldToScreenPoint(lRoom.transform.position));
        EngineLoop.Step(3);
        // The HUD button stays off while the camera is flying.
        Assert.False(lHUD.GetComponentInChildren<Button>().interactable);
        EngineLoop.Step(60);
        // Once focused, the camera has the room's x and y and a z of -20. The room collider is
        // off, so the next tap reaches the machine inside.
        Assert.Equal(new Vector3(10f, 5f, -20f), lCamera.transform.position);
        Assert.True(lHUD.GetComponentInChildren<Button>().interactable);
        Assert.False(lRoom.GetComponent<BoxCollider>().enabled);

        EventSystem.Tap(m_Input, lCamera.WorldToScreenPoint(lRoom.GetComponentInChildren<UpgradeMachine>().transform.position));
        EngineLoop.Step(3);
        Assert.IsType<RoomUpgradePopup>(m_UI.TopPanel);
    }

    [Fact]
    public void Drag_PansTheCameraAndItCoastsToAStop_AndAPinchZoomsIn()
    {
        Game();
        Camera lCamera = Hub();
        Vector2 lCentre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

        // The finger moves 80 to the right and the camera moves left, so x goes below 0.
        EventSystem.Drag(m_Input, lCentre, lCentre + new Vector2(80f, 0f));
        EngineLoop.Step(6);
        float lReleasedX = lCamera.transform.position.x;
        Assert.True(lReleasedX < 0f);
        // After release the camera keeps coasting, so two more frames take it further left.
        EngineLoop.Step(2);
        Assert.True(lCamera.transform.position.x < lReleasedX);
        EngineLoop.Step(300);
        float lStoppedX = lCamera.transform.position.x;
        EngineLoop.Step();
        // One more frame leaves x unchanged, and the pan never passes -20.
        Assert.Equal(lStoppedX, lCamera.transform.position.x);
        Assert.True(lStoppedX >= -20f);

        // Two fingers spreading to three times their distance bring the camera three times closer.
        EventSystem.Drag(m_Input, lCentre - new Vector2(50f, 0f), lCentre - new Vector2(150f, 0f));
        EventSystem.Drag(m_Input, lCentre + new Vector2(50f, 0f), lCentre + new Vector2(150f, 0f));
        // The fingers start 100 apart and end 300 apart, a factor of 3. The z of -60 becomes -20,
        // and x stays where the pan stopped.
        EngineLoop.Step(7);
        Assert.Equal(-20f, lCamera.transform.position.z, 3);
        Assert.Equal(lStoppedX, lCamera.transform.position.x, 3);
    }

    [Fact]
    public void UpgradeMachine_BuysTheNextLevelWithBeans_SavesIt_ShowsItsObjects_AndRefusesTheOneItCannotAfford()
    {
        // Seven bits set means seven beans. Level 1 costs 5, leaving 2, which is short of level
        // 2's cost of 10.
        Game(0, 0b1111111);
        EngineRoom lRoom = Room<EngineRoom>(kCockpit);
        InRoomObject lOld = RoomObject<InRoomObject>(lRoom, "Crate", 0, false);
        InRoomObject lNew = RoomObject<InRoomObject>(lRoom, "Console", 1);
        Camera lCamera = Hub(lRoom);
        // The Console unlocks at level 1, so it is hidden at level 0.
        Assert.False(lNew.gameObject.activeSelf);

        lRoom.GetComponentInChildren<UpgradeMachine>().ShipClick();
        RoomUpgradePopup lPopup = Assert.IsType<RoomUpgradePopup>(m_UI.TopPanel);
        Assert.Equal("Upgrade the Cockpit to level 1?", Get<Text>(lPopup, "m_RoomNameText").text);
        lPopup.ButtonEvent_OkButton();

        // The new level is saved as a user setting, and the beans are spent.
        Assert.Equal(1, Setting("RoomCockpitCurrentLevel"));
        Assert.Equal(2, m_User.PlayersCurrentDoodleBeans);
        Assert.True(lNew.gameObject.activeSelf);
        // The Crate was not kept, so level 1 hides it.
        Assert.False(lOld.gameObject.activeSelf);
        UpgradeResultPopup lResult = Assert.IsType<UpgradeResultPopup>(m_UI.TopPanel);
        Assert.Equal("The Cockpit is now level 1!", Get<Text>(lResult, "m_PopupText").text);
        // The camera is locked while the result popup is up and is freed when the popup closes.
        Assert.False(lCamera.GetComponent<ShipTouchControls>().AllowCameraMovement);
        lResult.ButtonEvent_OkButton();
        Assert.True(lCamera.GetComponent<ShipTouchControls>().AllowCameraMovement);

        // Level 2 costs 10 beans and the player has 2 left.
        lRoom.GetComponentInChildren<UpgradeMachine>().ShipClick();
        ((RoomUpgradePopup)m_UI.TopPanel).ButtonEvent_OkButton();
        // The cost check fails after OK, so the saved level stays at 1.
        Assert.Equal("You need more Doodle Beans for this upgrade.", Get<Text>(m_UI.TopPanel, "m_PopupText").text);
        Assert.Equal(1, Setting("RoomCockpitCurrentLevel"));
    }

    [Fact]
    public void UpgradeCriteria_AndOrListsOfStarsBeansAndRoomLevels_GateTheUpgradeBeforeItsCost()
    {
        // 0b11 is two stars.
        Game(0b11);
        EngineRoom lCockpit = Room<EngineRoom>(kCockpit);
        Hub(lCockpit, Room<NavigationRoom>(kNavigation));
        StarsCollected lThreeStars = ScriptableObject.CreateInstance<StarsCollected>().Set("m_StarsRequired", 3);
        // The bean criterion keeps its default requirement, which zero beans already meet, so the
        // Or list passes at first.
        DoodleBeansCollected lBeans = ScriptableObject.CreateInstance<DoodleBeansCollected>();
        StarsCollected lTwoStars = ScriptableObject.CreateInstance<StarsCollected>().Set("m_StarsRequired", 2);
        RoomIDField lNavigation = new RoomIDField();
        SetField(lNavigation, "m_Guid", kNavigation);
        RoomUpgraded lNavigationLevel = ScriptableObject.CreateInstance<RoomUpgraded>().Set("m_RoomToCheck", lNavigation).Set("m_MinimumLevel", 1);
        // This replaces the Cockpit's level-0 criteria. It is ready only when (3 stars or enough
        // beans) and (2 stars and Navigation at the minimum level or above).
        SetField(ShipRoomDataManager.Instance.GetRoomByID(lCockpit.ID).LevelData[0].UpgradeCost, "m_UpgradeCriteriaLists",
            new UpgradeCriteriaList[] { Criteria<UpgradeCriteriaOr>(lThreeStars, lBeans), Criteria<UpgradeCriteriaAnd>(lTwoStars, lNavigationLevel) });

        // The Navigation room is at level 0, below the 1 asked for.
        Assert.False(lCockpit.ReadyToUpgrade());
        lNavigationLevel.Set("m_MinimumLevel", 0);
        Assert.True(lCockpit.ReadyToUpgrade());
        // The upgrade is ready but not affordable: no beans against a cost of 5.
        Assert.False(lCockpit.AffordUpgrade());
        // Neither 3 stars nor 1 bean collected.
        lBeans.Set("m_DoodleBeansRequired", 1);
        Assert.False(lCockpit.ReadyToUpgrade());

        // A locked upgrade says so, though the player is short of beans too.
        lCockpit.AttemptRoomUpgrade();
        // Readiness is checked before cost, so the locked message wins over the bean shortage.
        Assert.Equal("This upgrade is not available yet.", Get<Text>(m_UI.TopPanel, "m_PopupText").text);
        Assert.Equal(0, lCockpit.CurrentLevel);
    }

    [Fact]
    public void FirstUpgrade_PlaysTheUnlockTimeline_AMaxedRoomIsNeitherReadyNorAffordable_AndARoomWithoutDataIsLeftOut()
    {
        // Five bits set gives exactly level 1's cost of 5 beans.
        Game(0, 0b11111);
        EngineRoom lCockpit = Room<EngineRoom>(kCockpit);
        PlayableDirector lUnlock = lCockpit.gameObject.Child<PlayableDirector>("UnlockFlow");
        lUnlock.duration = 2;
        lCockpit.Set("m_RoomUnlockFlow", lUnlock);
        NavigationRoom lNavigation = Room<NavigationRoom>(kNavigation);
        // A fresh RoomID matches no room data, and the hub still wakes with this room among its
        // rooms.
        EngineRoom lUnknown = Room<EngineRoom>(kCockpit).Set("m_ID", ScriptableObject.CreateInstance<RoomID>());
        Hub(lCockpit, lNavigation, lUnknown);
        Assert.Equal(5, m_User.PlayersCurrentDoodleBeans);

        lCockpit.AttemptRoomUpgrade();
        Assert.Equal(1, lCockpit.CurrentLevel);
        Assert.Equal(PlayState.Playing, lUnlock.state);
        // The first upgrade plays the unlock flow instead of pushing the result popup.
        Assert.Null(m_UI.TopPanel);

        // The Navigation room's data has no levels: it starts at its top level.
        Assert.False(lNavigation.ReadyToUpgrade());
        Assert.False(lNavigation.AffordUpgrade());
        // With nothing to upgrade to, the room's machine is hidden.
        Assert.False(lNavigation.GetComponentInChildren<UpgradeMachine>(true).gameObject.activeSelf);
    }

    [Fact]
    public void CockpitIntro_StepsThroughTheNarrativeScreens_OnItsOwnOrByTaps_ThenBackToLevelSelect()
    {
        Game();
        // Static shows for 0.5 s between screens, and a screen moves on by itself after 2 s.
        CockpitRoom lCockpit = Room<CockpitRoom>(kCockpit).Set("m_TimeBetweenScreens", 0.5f).Set("m_TimeUntilNarrativeSkip", 2f);
        GameObject lStatic = lCockpit.gameObject.Child<Transform>("StaticScreen").gameObject;
        NavigationMachine lMachine = RoomObject<NavigationMachine>(lCockpit, "NavigationMachine", 0);
        Text lNarrative = lMachine.gameObject.Child<Text>("NarrativeText");
        Text lLevelSelect = lMachine.gameObject.Child<Text>("LevelSelectText");
        GameObject lNarrativeScreen = lMachine.gameObject.Child<Transform>("NarrativeScreen").gameObject;
        // The type is private and nested, so it is built by reflection. Each entry's key picks its
        // screen's text.
        Type lEnumType = typeof(NavigationMachine).GetNestedType("NarrativeEnumToString", BindingFlags.NonPublic);
        Array lScreens = Array.CreateInstance(lEnumType, 3);
        for (int i = 0; i < 3; i++)
        {
            object lScreen = Activator.CreateInstance(lEnumType);
            // The keys read as Cockpit, Navigation, Cockpit, in that order.
            SetField(lScreen, "m_LocalisationEnumString", i == 1 ? "Room_Navigation" : "Room_Cockpit");
            lScreens.SetValue(lScreen, i);
        }
        lMachine.Set("m_ParentRoom", lCockpit).Set("m_NarrativeText", lNarrative).Set("m_LevelSelectText", lLevelSelect).Set("m_NarrativeEnums", lScreens)
            .Set("m_NavigationMachineState1", lMachine.gameObject.Child<Transform>("State1").gameObject)
            .Set("m_NavigationScreen", lMachine.gameObject.Child<Transform>("NavigationScreen").gameObject).Set("m_NarrativeScreen", lNarrativeScreen);
        lCockpit.Set("m_StaticScreen", lStatic).Set("m_NavigationMachine", lMachine);
        Hub(lCockpit);
        // Outside narrative mode the level-select text shows.
        Assert.True(lLevelSelect.gameObject.activeSelf);

        // The intro's flow: the static screen, then the narrative.
        lCockpit.ShowStaticScreen();
        lCockpit.StartIntroNarrative();
        Assert.Equal("Cockpit", lNarrative.text);
        Assert.True(lNarrativeScreen.activeSelf);
        // Left alone, the first screen moves on after 2 s, through half a second of static.
        EngineLoop.Step(125);
        // Just past 2 s, the static screen is up between narrative screens.
        Assert.True(lStatic.activeSelf);
        EngineLoop.Step(35);
        Assert.Equal("Navigation", lNarrative.text);

        // In narrative mode a tap on the machine moves on instead of opening level select.
        lMachine.ShipClick();
        // 35 frames covers the half second of static.
        EngineLoop.Step(35);
        Assert.Equal("Cockpit", lNarrative.text);
        lMachine.ShipClick();
        EngineLoop.Step(35);
        // A tap on the last screen ends narrative mode and brings back level select.
        Assert.False(lCockpit.IsInNarrativeMode);
        Assert.True(lLevelSelect.gameObject.activeSelf);
        Assert.False(lNarrativeScreen.activeSelf);
        Assert.Null(m_UI.TopPanel);
    }

    // The star machine in the Navigation room: three progress stars, its counter animations, notification and flow.
    StarMachine StarMachine(out NavigationRoom lRoom)
    {
        lRoom = Room<NavigationRoom>(kNavigation);
        StarMachine lMachine = RoomObject<StarMachine>(lRoom, "StarMachine", 0, true);
        GameObject lCounter = new GameObject("StarCounterSequence");
        lCounter.Child<Animation>("Count");
        // A follow point at (25, 3, 0) with an animation zoom of 15 puts the camera at (25, 3,
        // -15).
        GameObject lFollow = lMachine.gameObject.Child<Transform>("CameraFollow").gameObject;
        PlayableDirector lFlow = lMachine.gameObject.Child<PlayableDirector>("SectorUnlockFlow");
        // A duration of 5 keeps the flow playing when the test checks its state.
        lFlow.duration = 5;
        lFollow.transform.position = new Vector3(25f, 3f, 0f);
        return lMachine.Set("m_StarCounterSequencePrefab", lCounter).Set("m_StarCounterAnimParent", lMachine.transform)
            .Set("m_NotificationEffect", lMachine.gameObject.Child<Transform>("Notification").gameObject)
            .Set("m_StaticStars", new[] { new GameObject("Star0"), new GameObject("Star1"), new GameObject("Star2") })
            .Set("m_CameraFollowTransform", lFollow.transform).Set("m_AnimationCameraZoom", 15f)
            .Set("m_SectorUnlockFlow", lFlow);
    }

    static bool[] Lit(StarMachine lMachine)
    {
        return Array.ConvertAll(Get<GameObject[]>(lMachine, "m_StaticStars"), s => s.activeSelf);
    }

    [Fact]
    public void StarMachine_FullOfStars_UnlocksThePendingSector_AndFliesTheCameraToItsFlow()
    {
        // Three stars are enough to unlock the pending sector.
        Game(0b111);
        NavigationRoom lRoom;
        StarMachine lMachine = StarMachine(out lRoom);
        Camera lCamera = Hub(lRoom);
        Assert.Equal(new[] { false, false, true }, Lit(lMachine));
        Assert.True(lMachine.transform.Find("Notification").gameObject.activeSelf);

        lMachine.ShipClick();
        // The tap unlocks sector 1 and clears the notification.
        Assert.True(LevelManager.Instance[0][0][1].PersistentData.SectorUnlocked);
        Assert.False(lMachine.transform.Find("Notification").gameObject.activeSelf);
        EngineLoop.Step(60);
        Assert.Equal(new Vector3(25f, 3f, -15f), lCamera.transform.position);
        Assert.Equal(PlayState.Playing, lMachine.GetComponentInChildren<PlayableDirector>().state);
        // Once the stars are spent on the sector, every static star goes dark, and the camera
        // stays locked while the flow plays.
        Assert.Equal(new[] { false, false, false }, Lit(lMachine));
        Assert.False(lCamera.GetComponent<ShipTouchControls>().AllowCameraMovement);
    }

    [Fact]
    public void StarMachine_LeavesOutStarsCollectedSinceTheShip_AndWithNothingToUnlockIgnoresTaps()
    {
        Game(0b111);
        m_User.SetSettingCloud("StarsCollectedSinceShip", 1);
        // Sector 1 is already open, so the machine has nothing pending.
        LevelManager.Instance[0][0][1].PersistentData.SectorUnlocked = true;
        NavigationRoom lRoom;
        StarMachine lMachine = StarMachine(out lRoom);
        Camera lCamera = Hub(lRoom);
        // Sector 2 (3 stars) is open and the star collected since the ship is held back for the flow to count in.
        Assert.Equal(new[] { false, false, false }, Lit(lMachine));
        // The flow counts stars in: two of the three towards the next sector.
        lMachine.PlayStarCollectAnim(2f, 3f);
        Assert.Equal(new[] { false, true, false }, Lit(lMachine));

        lMachine.ShipClick();
        EngineLoop.Step(60);
        // With nothing to unlock, the tap leaves the camera at rest.
        Assert.Equal(new Vector3(0f, 0f, -60f), lCamera.transform.position);
    }

    [Fact]
    public void NurseryUpgrade_WarpsIn_ThenShowsTheBeansThePlayerHas_AndResetsTheBeansSinceTheShip()
    {
        Game(0, 0b1111111);
        // The upgrade resets this to 0.
        m_User.SetSettingCloud("BeansCollectedSinceShip", 4);
        NurseryRoom lNursery = Room<NurseryRoom>(kCockpit).Set("m_TimeBetweenWarpAndBeans", 1f);
        NurseryWarpIn lWarp = RoomObject<NurseryWarpIn>(lNursery, "WarpIn", 0, true, "Portal");
        lWarp.Set("m_WarpInEffects", new[] { lWarp.gameObject.Child<ParticleSystem>("Sparkles") });
        ShipDoodleBeanActivator lFew = RoomObject<ShipDoodleBeanActivator>(lNursery, "FewBeans", 0, true, "Bean").Set("m_DoodleBeansToShow", 2);
        ShipDoodleBeanActivator lMany = RoomObject<ShipDoodleBeanActivator>(lNursery, "ManyBeans", 0, true, "Bean").Set("m_DoodleBeansToShow", 10);
        Hub(lNursery);

        lNursery.AttemptRoomUpgrade();
        ((UpgradeResultPopup)m_UI.TopPanel).ButtonEvent_OkButton();
        // Closing the result popup starts the warp-in: the portal is on and the effects play,
        // while the beans stay hidden for the 1 s delay.
        Assert.True(lWarp.transform.Find("Portal").gameObject.activeSelf);
        Assert.True(lWarp.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.False(lFew.transform.Find("Bean").gameObject.activeSelf);

        // Past the 1 s delay, the bean activators update.
        EngineLoop.Step(65);
        // 2 beans are left after the 5-bean upgrade.
        Assert.True(lFew.transform.Find("Bean").gameObject.activeSelf);
        // ManyBeans needs 10, more than the 2 held.
        Assert.False(lMany.transform.Find("Bean").gameObject.activeSelf);
        Assert.Equal(0, Setting("BeansCollectedSinceShip"));
    }
}
