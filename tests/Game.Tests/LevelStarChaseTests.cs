/*
 * Builds a minimal level scene, steps the engine loop and checks that a star chase collection
 * holds still until the player comes within range. It then checks that the star hops to each of
 * its path points in turn along an arc. The scene needs the track manager's arc curve, the theme
 * manager's collectables, and a player whose fields are set before it wakes. Moving the player
 * between steps is what drives each hop.
 */
using LevelManagerNamespace;
using UnityEngine;
using Xunit;

/// <summary>
/// What a level holds: the star that runs ahead of the player along its path points.
/// </summary>
public class LevelStarChaseTests
{
    public LevelStarChaseTests()
    {
        // xUnit makes a fresh instance of the class for each test, so this reset runs before every
        // test in it.
        EngineLoop.Reset();
    }


    [Fact]
    public void StarChase_WaitsForThePlayerToComeNear_ThenArcsToEachPathPointTwoUnitsAboveIt()
    {
        new GameObject("User").AddComponent<User>();
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        GeneratedTrackManager lTrack = new GameObject("GeneratedTrackManager").AddComponent<GeneratedTrackManager>();
        // The arc's height profile is 0 at both ends and 1 at the midpoint. That peak is where the
        // y of 3 asserted below comes from: the two-unit lift plus 1.
        lTrack.m_PrecalculateArcs = new[] { new PrecalculateArc().Set("m_Curve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f))) };
        LevelManager.Instance.BeginUpdateFromGS(null);
        lTrack.SetLevelScene(LevelManager.Instance[0][0][0][0]);
        GameObject lModel = new GameObject("StarModel");
        lModel.SetActive(false);
        CollectableDetails lStar = (new CollectableDetails { m_ObjectName = "Star", m_ObjectPrefab = lModel, m_Day = true, m_Night = true, m_SnapRule = ScriptableObject.CreateInstance<SnapRule>() }).Set("m_InternalIdentifier", "guid-Star");
        CollectablesScriptableObject lCollectables = ScriptableObject.CreateInstance<CollectablesScriptableObject>();
        lCollectables.m_CollectableDetails = new[] { lStar };
        DeathEffectsScriptableObject lDeaths = ScriptableObject.CreateInstance<DeathEffectsScriptableObject>();
        lDeaths.m_DeathEffects = new DeathEffectDetails[0];
        new GameObject("ThemeManager").AddComponent<ThemeManager>().Set("m_Collectables", lCollectables).Set("m_DeathEffects", lDeaths)
            .Set("m_StartCamera", new GameObject("StartCamera").transform);

        // The player as the star sees it: a root with its model, no run started.
        GameObject lPlayerObject = new GameObject("Player");
        // The object stays inactive while the component is added and its fields are set, so Unity
        // does not run its Awake until the object is activated below with everything in place.
        lPlayerObject.SetActive(false);
        PlayerController lPlayer = lPlayerObject.AddComponent<PlayerController>();
        Transform lPlayerModel = lPlayerObject.Child<Transform>("Model");
        lPlayer.Set("m_ControlSettings", new[] { new DoodleControlSettings() }).Set("m_TransformRoot", lPlayer.transform)
            .Set("m_ModelTransform", lPlayerModel).Set("m_RigTransformRoot", lPlayerModel.gameObject.Child<Transform>("Rig")).enabled = false;
        lPlayerObject.transform.position = new Vector3(0f, 0f, -20f);
        lPlayerObject.SetActive(true);

        new GameObject("PointA").transform.position = new Vector3(0f, 0f, 10f);
        new GameObject("PointB").transform.position = new Vector3(0f, 0f, 20f);
        GameObject lStarObject = new GameObject("Star-0");
        lStarObject.AddComponent<CollectableReference>().Set("m_ReferencedTypeName", "Star");
        lStarObject.AddComponent<StarChaseCollection>().Set("m_PathPoints", new[]
        {
            new ResolvableTransformReference().Set("m_HierarchyPath", "/PointA"), new ResolvableTransformReference().Set("m_HierarchyPath", "/PointB")
        });
        EngineLoop.Step(150);
        // At z = -20 the player is 20 units from the star at the origin, beyond the radius of 8,
        // so 150 steps leave the star in place.
        Assert.Equal(Vector3.zero, lStarObject.transform.position);

        // Within the trigger radius of 8 it lands, then hops 10 units at 25 a second over a lifted arc.
        lPlayerObject.transform.position = new Vector3(0f, 0f, -5f);
        // The player is now 5 units away. After the 2 landing steps, 12 steps at 25 units a second
        // cover 5 units if a step is a sixtieth of a second. That is half of the 10-unit hop to
        // PointA, so the arc sits at its peak.
        EngineLoop.Step(2 + 12);
        Assert.Equal(5f, lStarObject.transform.position.z, 1);
        Assert.Equal(3f, lStarObject.transform.position.y, 1);
        EngineLoop.Step(30);
        // The remaining steps finish the hop, and the star rests 2 units above PointA.
        Assert.Equal(new Vector3(0f, 2f, 10f), lStarObject.transform.position);

        // At z = 5 the player is 5 units from the star at z = 10, inside the radius, so the star
        // hops on to PointB.
        lPlayerObject.transform.position = new Vector3(0f, 0f, 5f);
        EngineLoop.Step(40);
        Assert.Equal(new Vector3(0f, 2f, 20f), lStarObject.transform.position);
    }
}
