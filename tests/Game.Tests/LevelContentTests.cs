/*
 * Builds small scenes by hand and checks level pieces one at a time, away from a full run:
 * platform references built from theme data, triggered movers, track rows and branches, trigger
 * events, a growing enemy, a pooled homing shot, droppers and a chase. Each test creates
 * GameObjects, fills named fields through Set, and steps the engine loop once so the components
 * wake. It then calls into them and steps frames before reading positions, scales and active
 * states. The frame counts in the asserts match the speeds, times and curves each test sets, so
 * changing one means redoing the other.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelContentTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from a reset engine loop.
    /// </summary>
    public LevelContentTests()
    {
        EngineLoop.Reset();
    }


    /// <summary>
    /// Returns an inactive object, so a test can see a receiver switch it on by checking
    /// activeSelf.
    /// </summary>
    static GameObject Marker(string lName)
    {
        GameObject lMarker = new GameObject(lName);
        lMarker.SetActive(false);
        return lMarker;
    }

    /// <summary>
    /// A receiver that activates and enables lTarget when its event fires; the tests use it to turn
    /// their markers on.
    /// </summary>
    static TriggerReceiver Activates(GameObject lTarget)
    {
        return new TriggerReceiver { m_Activate = true, m_Enable = true, m_Receiver = lTarget };
    }

    static TriggerEvent OnTrigger(GameObject lOwner, string lName, params TriggerReceiver[] lReceivers)
    {
        return lOwner.AddComponent<TriggerEvent>().Set("m_TriggerName", lName).Set("m_Receivers", lReceivers);
    }

    [Fact]
    public void PlatformReference_BuildsTheThemesPlatformAtItsNamedScale()
    {
        // The theme data the reference resolves through: a "Normal" platform with one prefab and
        // the identifier the reference later reports, a "Wide" named scale of (2, 1, 1), an empty
        // death-effect list and a start camera, all set on the ThemeManager before the first step.
        GameObject lPrefab = new GameObject("Platform_Normal_A");
        PlatformDetails lNormal = (new PlatformDetails { m_ObjectName = "Normal" }).Set("m_InternalIdentifier", "guid-normal");
        lNormal.m_PlatformPrefabList = new[] { new PlatformDetails.PrefabList { PlatformPrefabs = new[] { lPrefab } } };
        PlatformsScriptableObject lPlatforms = ScriptableObject.CreateInstance<PlatformsScriptableObject>();
        lPlatforms.m_PlatformDetails = new[] { lNormal };
        ScalesScriptableObject lScales = ScriptableObject.CreateInstance<ScalesScriptableObject>();
        lScales.m_NamedScales = new[] { new NamedScale { m_Name = "Wide", m_Scale = new Vector3(2f, 1f, 1f) } };
        DeathEffectsScriptableObject lDeaths = ScriptableObject.CreateInstance<DeathEffectsScriptableObject>();
        lDeaths.m_DeathEffects = new DeathEffectDetails[0];
        GameObject lTheme = new GameObject("ThemeManager");
        lTheme.AddComponent<ThemeManager>().Set("m_Platforms", lPlatforms).Set("m_NamedScales", lScales)
            .Set("m_DeathEffects", lDeaths).Set("m_StartCamera", new GameObject("StartCamera").transform);

        PlatformReference lReference = new GameObject("Row0").Child<PlatformReference>("Platform");
        lReference.Set("m_ReferencedTypeName", "Normal").Set("m_ScaleSetting", "Wide");
        EngineLoop.Step();

        // Only the start of the child's name is checked against the prefab's name. The named scale
        // lands on the reference itself, not on its child.
        Assert.Equal(1, lReference.transform.childCount);
        Assert.StartsWith("Platform_Normal_A", lReference.transform.GetChild(0).name);
        Assert.Equal(new Vector3(2f, 1f, 1f), lReference.transform.localScale);
        Assert.True(lReference.gameObject.CompareTag("PlatformReference"));
        Assert.Equal("guid-normal", lReference.ReferenceIdentifier);
    }

    [Fact]
    public void TriggeredMovingPlatform_WaitsAtItsStartFromTheLevelResetUntilItsTrigger_ThenSweepsThroughItsPlace()
    {
        GameObject lLevel = new GameObject("Level Data");
        // The mover waits at m_StartPos while it is triggered and its trigger has not come; its
        // linear curve runs from 0 to 2 over 2 seconds.
        PlatformMovmentBounce lMover = lLevel.Child<PlatformMovmentBounce>("Mover").Set("m_Triggered", true).Set("m_TriggerName", "Go")
            .Set("m_StartPos", new Vector3(-2f, 0f, 0f)).Set("m_EndPos", new Vector3(2f, 0f, 0f)).Set("m_TweenPosCurve", AnimationCurve.Linear(0f, 0f, 2f, 2f));
        EngineLoop.Step();

        // PlayerController's game start broadcasts ResetObject down the level's roots.
        lLevel.BroadcastMessage("ResetObject");
        EngineLoop.Step(30);
        // Thirty steps after the reset it still sits at x -2, since "Go" has not been sent.
        Assert.Equal(-2f, lMover.transform.localPosition.x, 1);

        lLevel.BroadcastMessage("DoTrigger", "Go");
        EngineLoop.Step(30);
        // After the trigger, x moves about one unit every 30 steps on its way from -2 to 2: -1
        // after 30 steps, 1 after 60 more.
        Assert.Equal(-1f, lMover.transform.localPosition.x, 1);
        EngineLoop.Step(60);
        Assert.Equal(1f, lMover.transform.localPosition.x, 1);
    }

    [Fact]
    public void Rows_RegisterByDistance_AndLandingPicksTheNextRowOnTheBranchOrElseThePrimary()
    {
        // Row1 sits at height 2 and z 18 with a Platform child. Both branch paths start at z 40
        // and each holds a BranchRow named Row2; only MainPath is marked primary.
        GeneratedTrackManager lTrack = new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>();
        GameObject lRow0 = new GameObject("Row0");
        lRow0.AddComponent<BaseRow>();
        GameObject lRow1 = new GameObject("Row1");
        lRow1.AddComponent<BaseRow>();
        lRow1.transform.position = new Vector3(0f, 2f, 18f);
        GameObject lPlatform = new GameObject("Platform");
        lPlatform.transform.SetParent(lRow1.transform, false);
        GameObject lSide = new GameObject("SidePath");
        lSide.AddComponent<BranchPath>();
        GameObject lPrimary = new GameObject("MainPath");
        lPrimary.AddComponent<BranchPath>().Set("m_IsPrimary", true);
        BranchRow lSideRow = lSide.Child<BranchRow>("Row2");
        BranchRow lMainRow = lPrimary.Child<BranchRow>("Row2");
        lSide.transform.position = lPrimary.transform.position = new Vector3(0f, 0f, 40f);
        EngineLoop.Step();

        // Landing on Row0 at distance 0 makes it current and Row1 next, with Row1's height 2
        // carried as m_Height.
        lTrack.IncrementRow(lRow0, 0f, 1);
        Assert.Same(lRow0, lTrack.RowCurrent.m_Instance);
        Assert.Same(lRow1, lTrack.RowNext.m_Instance);
        Assert.Equal(2f, lTrack.RowNext.m_Height);

        // Row 1 is on the main line (branch 0); neither branch of row 2 is on it, so the primary one follows.
        lTrack.IncrementRow(lPlatform, 18f, 1);
        Assert.Same(lRow1, lTrack.RowCurrent.m_Instance);
        Assert.Same(lMainRow.gameObject, lTrack.RowNext.m_Instance);

        // Landing on the side branch's row puts that row in RowNext rather than the primary's.
        lTrack.IncrementRow(lSideRow.gameObject, 40f, 0);
        Assert.Same(lSideRow.gameObject, lTrack.RowNext.m_Instance);
    }

    [Fact]
    public void TriggerEvent_FiresOnItsCountedCall_DelayedReceiversLater_AndAResetNeedsTheFullCountAgain()
    {
        // The gate's event needs two counted entries. Its second receiver sends "Open" to the lamp
        // after 0.5 seconds, and the lamp's own event then switches the light on.
        GameObject lDoor = Marker("Door");
        GameObject lLight = Marker("Light");
        GameObject lLamp = new GameObject("Lamp");
        OnTrigger(lLamp, "Open", Activates(lLight));
        GameObject lGate = new GameObject("Gate");
        TriggerReceiver lBroadcast = new TriggerReceiver { m_Message = true, m_TriggerName = "Open", m_Receiver = lLamp, m_Delay = 0.5f };
        TriggerEvent lEvent = OnTrigger(lGate, string.Empty, Activates(lDoor), lBroadcast).Set("m_TriggerCount", 2);
        Collider lPlayer = new GameObject("Player").AddComponent<BoxCollider>();
        EngineLoop.Step();

        // The Sweeper's entry does not count: after it and one Player entry the door is still
        // shut, and the door opens on the Player's second entry.
        lEvent.OnTriggerEnter(new GameObject("Sweeper").AddComponent<BoxCollider>());
        lEvent.OnTriggerEnter(lPlayer);
        Assert.False(lDoor.activeSelf);
        lEvent.OnTriggerEnter(lPlayer);
        Assert.True(lDoor.activeSelf);
        // The message waits out its 0.5 second delay, so the light is still off here and on after
        // 35 steps.
        Assert.False(lLight.activeSelf);
        EngineLoop.Step(35);
        Assert.True(lLight.activeSelf);

        // A revive resets the level's triggers: the door closes and takes two calls again.
        lEvent.ResetTriggers();
        Assert.False(lDoor.activeSelf);
        lEvent.OnTriggerEnter(lPlayer);
        Assert.False(lDoor.activeSelf);
        lEvent.OnTriggerEnter(lPlayer);
        Assert.True(lDoor.activeSelf);
    }

    [Fact]
    public void GrowingEnemy_SwellsWithEachHitAndDiesWhenTheGrowthEnds()
    {
        GameObject lEnemyObject = new GameObject("Enemy");
        // Kept inactive while components and fields are added, so EnemyHandler wakes with every
        // field already set once the object is activated.
        lEnemyObject.SetActive(false);
        GameObject lBody = new GameObject("Body");
        lBody.transform.SetParent(lEnemyObject.transform, false);
        Collider lCollider = lEnemyObject.AddComponent<BoxCollider>();
        GameObject lExplosion = Marker("Explosion");
        lExplosion.transform.SetParent(lEnemyObject.transform, false);
        GameObject lBridge = Marker("Bridge");
        // Two hits use up m_Life 2, and the body grows toward 1 + 2 × 0.5 = 2 from
        // m_ScaleIncrement over m_ScaleTime.
        EnemyHandler lEnemy = lEnemyObject.AddComponent<EnemyHandler>().Set("m_Object", lBody).Set("m_Particle", lExplosion)
            .Set("m_Life", 2).Set("m_ScaleIncrement", 0.5f).Set("m_ScaleTime", 0.5f).Set("m_ScaleCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f))
            .Set("m_DeathSound", new AudioPoolClip()).Set("m_DeathTrigger", Activates(lBridge));
        lEnemyObject.SetActive(true);
        EngineLoop.Step();

        lEnemy.Hit();
        lEnemy.Hit();
        EngineLoop.Step(30);
        // Thirty steps in, the growth is about half done, near 1.5, and the body is still shown.
        Assert.InRange(lBody.transform.localScale.x, 1.4f, 1.6f);
        Assert.True(lBody.activeSelf);

        // After 32 more steps the growth ends at 2, and only then does the death play: the body
        // hides, the explosion shows, the death trigger switches the bridge on and the collider is
        // disabled.
        EngineLoop.Step(32);
        Assert.Equal(2f, lBody.transform.localScale.x, 2);
        Assert.False(lBody.activeSelf);
        Assert.True(lExplosion.activeSelf);
        Assert.True(lBridge.activeSelf);
        Assert.False(lCollider.enabled);
    }

    [Fact]
    public void HomingPaintShot_ReachesItsLockedTargetAndGoesBackToThePool()
    {
        GameObject lPrefab = new GameObject("PaintShot");
        lPrefab.SetActive(false);
        // A pool of one shot moving 60 units a second, fired at a lock-on point 10 units ahead.
        lPrefab.AddComponent<ProjectilePaint>().Set("m_ColorList", new[] { Color.red }).Set("m_Velocity", 60f);
        new GameObject("Projectiles").AddComponent<ProjectileManager>().Set("m_PoolPrefab", new[] { lPrefab }).Set("m_PoolCount", 1);
        GameObject lEnemy = new GameObject("Enemy");
        TargetHandler lTarget = lEnemy.AddComponent<TargetHandler>();
        LockOnHandler lLockOn = lEnemy.Child<LockOnHandler>("LockOn").Set("m_TargetHandler", lTarget);
        lLockOn.transform.position = new Vector3(0f, 0f, 10f);
        EngineLoop.Step();

        ProjectileManager.Instance.FireProjectile(Vector3.zero, lLockOn.Target());
        ProjectilePaint lShot = Object.FindObjectOfType<ProjectilePaint>();
        Assert.NotNull(lShot);
        // At 60 units a second, five steps put the shot at z 5, one unit per step.
        EngineLoop.Step(5);
        Assert.Equal(5f, lShot.transform.position.z, 1);

        // Ten more steps carry it past z 10, so it has reached the target and gone inactive. With
        // a pool of one, firing again reactivates the same object.
        EngineLoop.Step(10);
        Assert.False(lShot.gameObject.activeSelf);
        ProjectileManager.Instance.FireProjectile(Vector3.zero, lLockOn.Target());
        Assert.True(lShot.gameObject.activeSelf);
    }

    EnemyDropper Dropper(bool lInstant, float lReloadTime, GameObject lCrate)
    {
        // The ground's box spans y -0.5 to 0.5, so a landed crate rests at y 0.5. The dropper
        // starts at y 10 holding lCrate, with a fall-speed curve rising from 0 to 9.5 over one
        // second, and one step lets it load.
        GameObject lGround = new GameObject("Ground");
        lGround.layer = 15;
        lGround.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
        EnemyDropper lDropper = new GameObject("Dropper").AddComponent<EnemyDropper>();
        lDropper.transform.position = new Vector3(0f, 10f, 0f);
        lDropper.Set("m_ObjectList", new System.Collections.Generic.List<Transform> { lCrate.transform })
            .Set("m_InstantFall", lInstant).Set("m_ReloadTime", lReloadTime).Set("m_FallSpeed", AnimationCurve.Linear(0f, 0f, 1f, 9.5f));
        EngineLoop.Step();
        return lDropper;
    }

    [Fact]
    public void EnemyDropper_CarriesItsPayloadThenDropsItToLandOnTheGround()
    {
        GameObject lDust = Marker("Dust");
        GameObject lCrate = new GameObject("Crate");
        OnTrigger(lCrate, "Land", Activates(lDust));
        EnemyDropper lDropper = Dropper(false, 1f, lCrate);
        // While it is loaded, the crate stays inactive and follows the dropper, here to x 3.
        lDropper.transform.position = new Vector3(3f, 10f, 0f);
        EngineLoop.Step();
        Assert.False(lCrate.activeSelf);
        Assert.Equal(3f, lCrate.transform.position.x);

        lDropper.transform.position = new Vector3(0f, 10f, 0f);
        // Drop shows the crate at once. It falls from y 10 to between 5 and 5.5 in 30 steps and
        // lands at 0.5 after 32 more, where its "Land" event switches the dust on.
        lDropper.Drop();
        Assert.True(lCrate.activeSelf);
        EngineLoop.Step(30);
        Assert.InRange(lCrate.transform.position.y, 5f, 5.5f);
        Assert.False(lDust.activeSelf);

        EngineLoop.Step(32);
        Assert.Equal(0.5f, lCrate.transform.position.y, 2);
        Assert.True(lDust.activeSelf);
    }

    [Fact]
    public void EnemyDropper_InstantFall_PutsTheObjectOnTheGroundAtOnce_EvenWithNothingLoaded()
    {
        GameObject lCrate = new GameObject("Crate");
        EnemyDropper lDropper = Dropper(true, 0f, lCrate);

        // With m_InstantFall set and a reload time of 0, Drop puts the crate straight on the
        // ground top at (0, 0.5, 0), with no step in between.
        lDropper.Drop();

        Assert.True(lCrate.activeSelf);
        Assert.Equal(new Vector3(0f, 0.5f, 0f), lCrate.transform.position);
    }

    [Fact]
    public void ChaseHandler_WaitsForItsTrigger_ArcsToEachPoint_AndFiresTheLastPointOnArrival()
    {
        // The arc curve rises from 0 to a peak of 1 at its middle and falls back to 0. The track
        // manager holds it at index 6 of m_PrecalculateArcs, with the other entries left null.
        PrecalculateArc lArc = new PrecalculateArc().Set("m_Curve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)));
        new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>().m_PrecalculateArcs = new[] { null, null, null, null, null, null, lArc };
        new GameObject("PointA").transform.position = new Vector3(0f, 0f, 10f);
        GameObject lPointB = new GameObject("PointB");
        lPointB.transform.position = new Vector3(0f, 0f, 20f);
        GameObject lReached = Marker("Reached");
        OnTrigger(lPointB, string.Empty, Activates(lReached));
        // The chaser first bounces to PointA at z 10 with height 2, then finishes at PointB at z
        // 20, whose event with an empty name turns Reached on.
        ChaseData lHop = (new ChaseData { m_ActionType = eChaseActionType.Bounce, m_Height = 2f }).Set("m_HierarchyPath", "/PointA");
        ChaseData lEnd = (new ChaseData { m_ActionType = eChaseActionType.Finish, m_Height = 0f }).Set("m_HierarchyPath", "/PointB");
        ChaseHandler lChaser = new GameObject("Chaser").AddComponent<ChaseHandler>()
            .Set("m_PathPoints", new[] { lHop, lEnd }).Set("m_ChaseTriggered", true).Set("m_Velocity", 60f);
        // With m_ChaseTriggered set, the chaser stays at the origin until DoTrigger is called.
        EngineLoop.Step(10);
        Assert.Equal(Vector3.zero, lChaser.transform.position);

        lChaser.DoTrigger();
        // Six steps later it is halfway to PointA at z 5, where the curve's peak of 1 times
        // m_Height 2 gives y 2.
        EngineLoop.Step(6);
        Assert.Equal(5f, lChaser.transform.position.z, 1);
        Assert.Equal(2f, lChaser.transform.position.y, 1);

        // Twenty more steps bring it exactly onto PointB, and arriving at the Finish point fires
        // that point's event.
        EngineLoop.Step(20);
        Assert.Equal(new Vector3(0f, 0f, 20f), lChaser.transform.position);
        Assert.True(lReached.activeSelf);
    }
}
