/*
 * Tests the narrative's flow-graph units one at a time by wiring their ports by hand. Node is a
 * helper unit that either supplies a value on its Out port or counts how often control reaches its
 * In port; Value and Reached attach such nodes to a unit's inputs and outputs, and Enter runs a
 * fresh flow into a control input. Assertions then read the counters on reached nodes, the values
 * units expose through GetValue, or the User settings, UI panels, camera and analytics the units
 * touched. Every test starts from a reset engine loop and backends and a new User.
 */
using System;
using Bolt;
using BrivaRo.Flow;
using BrivaRo.Flow.Metrics;
using BrivaRo.Flow.Reward;
using BrivaRo.Flow.Ship;
using BrivaRo.Flow.UI;
using Game.UI;
using LevelManagerNamespace;
using ShipRooms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;
using ZenveVio.Flow;

/// <summary>
/// The narrative's flow-graph units, wired the way a graph asset would wire them.
/// </summary>
public class FlowUnitTests
{
    /// <summary>
    /// The settings store that units such as the star and bean checks read.
    /// </summary>
    readonly User m_User;

    public FlowUnitTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        m_User = new GameObject("User").AddComponent<User>();
    }

    // What a graph holds around the units under test: an inline value, and a unit that control reaches.
    internal sealed class Node : Unit
    {
        /// <summary>
        /// Read afresh on every pull of Out, so a test can change it between entries, as the
        /// SetMinProgress steps do with 1.5 then 2.5.
        /// </summary>
        public object Value;
        /// <summary>
        /// Counts each time control enters In; nothing continues past it.
        /// </summary>
        public int Entered;
        public ControlInput In { get; private set; }
        public ValueOutput Out { get; private set; }

        protected override void Definition()
        {
            In = ControlInput("In", lFlow => Entered++);
            Out = ValueOutput<object>("Out", lRecursion => Value);
        }
    }

    /// <summary>
    /// Define runs the unit's Definition, which creates its ports, so it must come before any port
    /// property is read or connected.
    /// </summary>
    internal static T Define<T>(T lUnit) where T : Unit
    {
        lUnit.Define();
        return lUnit;
    }

    /// <summary>
    /// One node can feed several inputs, as a single message feeds all three popup units.
    /// </summary>
    internal static Node Value(object lValue, params ValueInput[] lInputs)
    {
        Node lNode = Define(new Node { Value = lValue });
        foreach (ValueInput lInput in lInputs)
        {
            lNode.Out.ConnectToValid(lInput);
        }
        return lNode;
    }

    /// <summary>
    /// Several outputs can lead to one node, so its Entered is their sum: two units' False ports
    /// give 2.
    /// </summary>
    internal static Node Reached(params ControlOutput[] lOutputs)
    {
        Node lNode = Define(new Node());
        foreach (ControlOutput lOutput in lOutputs)
        {
            lOutput.ConnectToValid(lNode.In);
        }
        return lNode;
    }

    internal static void Enter(ControlInput lInput)
    {
        // Each entry gets a new Flow, so no flow state carries over from an earlier Enter.
        Bolt.Flow.New().Run(lInput);
    }

    static T Asset<T>(string lID) where T : ScriptableObject
    {
        // Two assets made with the same ID are still different objects, which the checkpoint test
        // relies on.
        return ScriptableObject.CreateInstance<T>().Set("m_ID", lID);
    }

    [Fact]
    public void Checkpoint_SavesProgress_AndResumeRestartsAtTheHighestCheckpointReached()
    {
        CheckpointGroup lGroup = Asset<CheckpointGroup>("Intro");
        FlowMachine lMachine = new GameObject("Narrative").AddComponent<FlowMachine>();
        SuperUnit lChapter = new SuperUnit();
        lMachine.nest.graph.elements.Add(lChapter);
        Checkpoint[] lChecks = new Checkpoint[3];
        Node[] lResumed = new Node[3];
        for (int l = 0; l < 3; l++)
        {
            lChecks[l] = new Checkpoint();
            // The second checkpoint sits in a nested graph.
            (l == 1 ? lChapter.nest.graph : lMachine.nest.graph).elements.Add(lChecks[l]);
            Value(lGroup, lChecks[l].Group);
            Value(l + 1f, lChecks[l].Number);
            lResumed[l] = Reached(lChecks[l].Resume);
        }
        Node lPassed = Reached(lChecks[1].Pass);

        // Entering the second checkpoint passes control on and records progress 2 for the group.
        Enter(lChecks[1].Enter);
        Assert.Equal(1, lPassed.Entered);

        Progress lProgress = Define(new Progress());
        Value(lGroup, lProgress.Group);
        Assert.Equal(2f, lProgress.Number.GetValue());

        // Progress is only raised by SetMinProgress.
        SetMinProgress lSetMin = Define(new SetMinProgress());
        Value(lGroup, lSetMin.Group);
        // 1.5 is below the stored 2 and leaves it; raising the node's value to 2.5 then lifts
        // progress, and Out is reached both times.
        Node lNumber = Value(1.5f, lSetMin.Number);
        Node lAfter = Reached(lSetMin.Out);
        Enter(lSetMin.In);
        Assert.Equal(2f, lProgress.Number.GetValue());
        lNumber.Value = 2.5f;
        Enter(lSetMin.In);
        Assert.Equal(2.5f, lProgress.Number.GetValue());
        Assert.Equal(2, lAfter.Entered);

        Resume lResume = Define(new Resume());
        Value(lGroup, lResume.Group);
        Value(lMachine, lResume.Flow);
        // Resume searches the machine's graph, the nested chapter included, and enters only the
        // Resume of checkpoint 2, the highest reached.
        Enter(lResume.Enter);
        Assert.Equal(new[] { 0, 1, 0 }, Array.ConvertAll(lResumed, lNode => lNode.Entered));

        // A group of another asset, and a checkpoint entered with no group, resume or save nothing.
        Checkpoint.InvokeCheckpoint(lMachine, Asset<CheckpointGroup>("Intro"));
        Checkpoint lLoose = Define(new Checkpoint());
        // With no group connected, entering throws ArgumentException rather than saving.
        Assert.Throws<ArgumentException>(() => Enter(lLoose.Enter));
        Assert.Equal(new[] { 0, 1, 0 }, Array.ConvertAll(lResumed, lNode => lNode.Entered));
    }

    [Fact]
    public void Keys_SetKeyStoresAFlagThatGetKeyReads()
    {
        Key lKey = Asset<Key>("MetCaptain");
        GetKey lGet = Define(new GetKey());
        Value(lKey, lGet.Key);
        // A key never set reads false.
        Assert.False((bool)lGet.Value.GetValue());

        SetKey lSet = Define(new SetKey());
        Value(lKey, lSet.Key);
        Node lAfter = Reached(lSet.Out);
        // Value is left unconnected here and the key reads true afterwards; connecting false then
        // clears it.
        Enter(lSet.In);
        Assert.True((bool)lGet.Value.GetValue());
        Assert.Equal(1, lAfter.Entered);

        Value(false, lSet.Value);
        Enter(lSet.In);
        Assert.False((bool)lGet.Value.GetValue());

        Value(Asset<Key>(""), lSet.Key);
        // A key whose ID is empty makes entering throw, and Out is not reached, so the count stays
        // 2.
        Assert.Throws<ArgumentException>(() => Enter(lSet.In));
        Assert.Equal(2, lAfter.Entered);
    }

    [Fact]
    public void CheckIfStarsAndBeansCollected_GoTrueOnlyForAPositiveCountSinceTheShip()
    {
        CheckIfStarsCollected lStars = Define(new CheckIfStarsCollected());
        CheckIfBeansCollected lBeans = Define(new CheckIfBeansCollected());
        Node lTrue = Reached(lStars.True, lBeans.True);
        Node lFalse = Reached(lStars.False, lBeans.False);

        // No stars recorded gives False, 3 stars gives True, 0 beans gives False: one True and two
        // False in all.
        Enter(lStars.Enter);
        m_User.SetSetting("StarsCollectedSinceShip", 3);
        Enter(lStars.Enter);
        m_User.SetSetting("BeansCollectedSinceShip", 0);
        Enter(lBeans.Enter);

        Assert.Equal(1, lTrue.Entered);
        Assert.Equal(2, lFalse.Entered);
    }

    // The level tree as the landing scene leaves it: loaded, then set up with no backend to refresh it.
    static LevelManager Levels()
    {
        LevelManager.Instance.BeginUpdateFromGS(null);
        return LevelManager.Instance;
    }

    static void Complete(Sector lSector, int lLevel)
    {
        lSector[lLevel].PersistentData.LevelComplete = true;
        lSector[lLevel].PersistentData.SaveChanges();
    }

    /// <summary>
    /// A canvas root with a UIManager and one inactive child per panel type, named after the type,
    /// each with a Text set as its m_PopupText.
    /// </summary>
    static UIManager UI(params System.Type[] lPanels)
    {
        GameObject lRoot = new GameObject("Game_UI");
        lRoot.AddComponent<Canvas>();
        lRoot.AddComponent<RectTransform>();
        UIManager lManager = lRoot.AddComponent<UIManager>();
        foreach (System.Type lType in lPanels)
        {
            GameObject lPanel = new GameObject(lType.Name);
            lPanel.transform.SetParent(lRoot.transform, false);
            lPanel.AddComponent(lType).Set("m_PopupText", lPanel.AddComponent<Text>());
            lPanel.SetActive(false);
        }
        return lManager;
    }

    [Fact]
    public void PopupUnits_ShowTheMessage_AndContinueWhenThePopupIsClosed()
    {
        UIManager lManager = UI(typeof(TextAlertPopup), typeof(NarrativePopup), typeof(ComingSoonPopup));
        ShowTextAlertPopup lAlert = Define(new ShowTextAlertPopup());
        ShowNarrativePopup lNarrative = Define(new ShowNarrativePopup());
        ShowComingSoonPopup lComingSoon = Define(new ShowComingSoonPopup());
        Value("Welcome aboard", lAlert.Message, lNarrative.Message, lComingSoon.Message);
        Node lAlertClosed = Reached(lAlert.Exit);
        Node lOthersClosed = Reached(lNarrative.Exit, lComingSoon.Exit);

        // The three popups stack up; the coming-soon popup, entered last, is on top and shows the
        // message, and no Exit fires while any stays open.
        Enter(lAlert.Enter);
        Enter(lNarrative.Enter);
        Enter(lComingSoon.Enter);
        Assert.Equal("Welcome aboard", lManager.TopPanel.GetComponent<Text>().text);
        Assert.Equal(0, lAlertClosed.Entered + lOthersClosed.Entered);

        ((ComingSoonPopup)lManager.TopPanel).ButtonEvent_OkButton();
        ((NarrativePopup)lManager.TopPanel).ButtonEvent_OkButton();
        Assert.Equal(2, lOthersClosed.Entered);
        ((TextAlertPopup)lManager.TopPanel).ButtonEvent_OkButton();
        Assert.Equal(1, lAlertClosed.Entered);
        Assert.Null(lManager.TopPanel);
    }

    [Fact]
    public void ShowArrowAlert_PutsANewArrowOnTheTopPanelEachTimeItIsEntered()
    {
        UIManager lManager = UI(typeof(TextAlertPopup));
        // Gives the arrow a top panel to be parented under.
        lManager.Push<TextAlertPopup>();
        Prefabs.Make();
        ShowArrowAlert lArrow = Define(new ShowArrowAlert());
        Value(new Vector2(40f, -25f), lArrow.Position);
        Node lAfter = Reached(lArrow.Exit);
        // Nothing is exposed before the unit is first entered.
        Assert.Null(lArrow.ArrowAlertObject.GetValue());

        Enter(lArrow.Enter);
        GameObject lFirst = (GameObject)lArrow.ArrowAlertObject.GetValue();
        Enter(lArrow.Enter);
        GameObject lSecond = (GameObject)lArrow.ArrowAlertObject.GetValue();

        // Each entry makes a new arrow under the top panel, placed at the Vector2 position with z
        // 0.
        Assert.NotSame(lFirst, lSecond);
        Assert.Same(lManager.TopPanel.transform, lSecond.transform.parent);
        Assert.Equal(new Vector3(40f, -25f, 0f), lSecond.transform.localPosition);
        Assert.Equal(2, lAfter.Entered);
    }

    [Fact]
    public void ShipHubUnits_FocusOnARoom_ThenWaitForATapOnOneOfItsObjects()
    {
        // Only the hub's own objects run; the game controller is there to be told about HUD input.
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        GameObject lShip = new GameObject("Game_Ship");
        // The ship is assembled while inactive and activated only once its parts are set, then
        // stepped once so they start.
        lShip.SetActive(false);
        lShip.Child<InputManager>("Input");
        Camera lCamera = lShip.Child<Camera>("ShipCamera");
        ShipTouchControls lControls = lCamera.gameObject.AddComponent<ShipTouchControls>();
        lShip.Child<ShipHubController>("ShipHub").Set("m_ShipCamera", lCamera);
        // A zoom speed multiplier of 10 makes the camera move at 10 units a second; the empty room
        // list keeps the manager from tracking any room.
        lShip.Child<ShipRoomManager>("Rooms").Set("m_ZoomSpeedMultiplier", 10f).Set("m_ShipRooms", new ShipRoomBase[0]);
        EngineRoom lRoom = lShip.Child<EngineRoom>("Engine");
        lRoom.transform.position = new Vector3(30f, 0f, 0f);
        // A zoom of 20 on a room at x 30 puts the camera's target at (30, 0, -20).
        lRoom.Set("m_FocusOnRoomZoom", (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)20f);
        InRoomObject lConsole = lRoom.gameObject.Child<InRoomObject>("Console");
        lShip.SetActive(true);
        EngineLoop.Step();

        ShipCameraMovement lLock = Define(new ShipCameraMovement());
        FocusOnRoom lFocus = Define(new FocusOnRoom());
        SpecificObjectInteraction lTap = Define(new SpecificObjectInteraction());
        ShipCameraMovement lFree = Define(new ShipCameraMovement());
        // Lock camera, focus on the room, wait for the tap, free camera; lLock has no AllowInput
        // value, so camera movement is turned off.
        lLock.Exit.ConnectToValid(lFocus.Enter);
        lFocus.Exit.ConnectToValid(lTap.Enter);
        lTap.Exit.ConnectToValid(lFree.Enter);
        Value(lRoom, lFocus.Room);
        Value(lConsole, lTap.Object);
        Value(true, lFree.AllowInput);
        Node lDone = Reached(lFree.Exit);

        Enter(lLock.Enter);
        Assert.False(lControls.AllowCameraMovement);
        Vector3 lStart = lCamera.transform.position;
        // The graph waits as long as the camera takes at 10 units a second.
        int lFrames = Mathf.CeilToInt(Vector3.Distance(lStart, new Vector3(30f, 0f, -20f)) / 10f * 60f);
        // Five frames short of arrival the tap is ignored and the chain stops at the focus; ten
        // frames later the camera has arrived and a second tap reaches the end.
        EngineLoop.Step(lFrames - 5);
        lConsole.RunShipClickCallback();
        Assert.Equal(0, lDone.Entered);
        EngineLoop.Step(10);
        Assert.Equal(30f, lCamera.transform.position.x, 3);
        lConsole.RunShipClickCallback();
        Assert.Equal(1, lDone.Entered);
        Assert.True(lControls.AllowCameraMovement);
    }

    [Fact]
    public void RoomUpgradeChecks_WithNoRoomSet_GoFalse()
    {
        // With no Room connected both checks go False.
        RoomAffordUpgrade lAfford = Define(new RoomAffordUpgrade());
        RoomReadyToUpgrade lReady = Define(new RoomReadyToUpgrade());
        Node lTrue = Reached(lAfford.True, lReady.True);
        Node lFalse = Reached(lAfford.False, lReady.False);

        Enter(lAfford.Enter);
        Enter(lReady.Enter);

        Assert.Equal(0, lTrue.Entered);
        Assert.Equal(2, lFalse.Entered);
    }

    [Fact]
    public void CheckPlanetComplete_GoesTrueOnceThePlanetsLastLevelIsComplete()
    {
        CheckPlanetComplete lCheck = Define(new CheckPlanetComplete());
        Node lTrue = Reached(lCheck.True);
        Node lFalse = Reached(lCheck.False);
        // The first planet of the first entry; its last sector's last level decides completion.
        Planet lPlanet = Levels()[0][0];
        Sector lLastSector = lPlanet[lPlanet.Length - 1];

        Enter(lCheck.In);
        Complete(lLastSector, lLastSector.Length - 1);
        Enter(lCheck.In);

        Assert.Equal(1, lFalse.Entered);
        Assert.Equal(1, lTrue.Entered);
    }

    [Fact]
    public void PlanetMenuUnits_WithNoPlanetMenu_StillContinue()
    {
        // No planet menu exists in this scene, yet both units pass control on at once.
        PlanetSwipeMovement lSwipe = Define(new PlanetSwipeMovement());
        WaitForCounterPress lWait = Define(new WaitForCounterPress());
        Node lAfter = Reached(lSwipe.Exit, lWait.Exit);

        Enter(lSwipe.Enter);
        Enter(lWait.Enter);

        Assert.Equal(2, lAfter.Entered);
    }

    [Fact]
    public void ShipProgressionEvent_SendsTheStepToAnalytics()
    {
        // The metrics object is stepped once so it starts before events are sent.
        new GameObject("Metrics").AddComponent<ValvadorMetrics>();
        EngineLoop.Step();
        ShipProgressionEvent lEvent = Define(new ShipProgressionEvent());
        Node lAfter = Reached(lEvent.Exit);

        Value("RoomUpgraded", lEvent.Step);
        Enter(lEvent.Enter);
        // A second entry with an empty step records no further event, though Exit is still
        // reached.
        Value(string.Empty, lEvent.Step);
        Enter(lEvent.Enter);

        var lEvents = KHD.FlurryAnalytics.Instance.RecordedEvents;
        Assert.Single(lEvents);
        // The one event recorded carries the step under the Step_ parameter.
        Assert.Equal("Early Access_01", lEvents[0].Key);
        Assert.Equal("RoomUpgraded", lEvents[0].Value["Step_"]);
        Assert.Equal(2, lAfter.Entered);
    }
}
