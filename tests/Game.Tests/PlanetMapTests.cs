using System.Reflection;
using Game.UI;
using LevelManagerNamespace;
using PlanetMenu;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;

/// <summary>
/// The planet map (Game_PlanetNavigation) over the ship hub, with the level tree loaded as the landing scene leaves it.
/// </summary>
public class PlanetMapTests
{
    readonly User m_User;
    readonly GameObject m_Input;
    PlanetMenuController m_Map;
    UIManager m_UI;
    readonly Mesh m_StarMesh = new Mesh();

    public PlanetMapTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
        GameSparks.Core.GameSparksStandIn.Reset();
        m_User = new GameObject("User").AddComponent<User>();
        LevelManager.Instance.BeginUpdateFromGS(null);
        m_Input = new GameObject("InputManager");
        m_Input.AddComponent<InputManager>();
    }

    // Sets every unset serialized reference of the object's components to a fresh child holding that type, as the
    // host's scene builders do.
    static GameObject Fill(GameObject lObject)
    {
        foreach (Component lComponent in lObject.GetComponents<Component>())
        {
            foreach (FieldInfo lField in lComponent.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (!lField.IsDefined(typeof(SerializeField), true) || lField.GetValue(lComponent) as Object != null)
                {
                    continue;
                }
                if (lField.FieldType == typeof(GameObject))
                {
                    lField.SetValue(lComponent, lObject.Child<Transform>(lField.Name).gameObject);
                }
                else if (typeof(Component).IsAssignableFrom(lField.FieldType) && !lField.FieldType.IsAbstract)
                {
                    lField.SetValue(lComponent, lObject.Child<Transform>(lField.Name).gameObject.AddComponent(lField.FieldType));
                }
            }
        }
        return lObject;
    }

    /// <summary>
    /// The planet prefabs, registered under their Resources paths as the host registers them: per sector a GeoAnchor
    /// turned to face its own side, holding the sector (lock parent, lock prefab) and a counter collider per level on
    /// the "WorldMap" layer.
    /// </summary>
    public static void Planets()
    {
        GameObject lAssets = new GameObject("Prefabs");
        lAssets.SetActive(false);
        GameObject lLock = Fill(lAssets.Child<SectorLockPrefab>("SectorLock").gameObject);
        foreach (Planet lPlanet in LevelManager.Instance[0])
        {
            GameObject lPrefab = new GameObject(lPlanet.InspectorName);
            lPrefab.transform.SetParent(lAssets.transform, false);
            lPrefab.AddComponent<PlanetInstance>();
            for (int s = 0; s < lPlanet.Length; s++)
            {
                GeoAnchor lAnchor = lPrefab.Child<GeoAnchor>("GeoAnchor" + s);
                lAnchor.transform.localRotation = Quaternion.Euler(90f, 90f * s, 0f);
                SectorInstance lSector = lAnchor.gameObject.Child<SectorInstance>("Sector" + s).Set("m_LockPrefab", lLock);
                lSector.transform.localPosition = new Vector3(0f, 0.5f, 0f);
                Fill(lSector.gameObject);
                for (int c = 0; c < lPlanet[s].Length; c++)
                {
                    SphereCollider lCounter = lSector.gameObject.Child<SphereCollider>("Counter" + c);
                    lCounter.radius = 0.2f;
                    lCounter.transform.localPosition = new Vector3(c - 0.5f, 0f, 0f);
                    lCounter.gameObject.layer = LayerMask.NameToLayer("WorldMap");
                    lCounter.gameObject.AddComponent<CounterInstance>();
                }
            }
            object lPlanetPrefab = typeof(Planet).GetField("m_PlanetPrefab", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lPlanet);
            string lPath = ((PlanetPrefab)lPlanetPrefab).AssetPath;
            Resources.AddPrefab(lPath.Substring(lPath.IndexOf("Resources/") + 10).Replace(".prefab", ""), lPrefab);
        }
    }

    static T Panel<T>(UIManager lUI) where T : ZenveVio.UI.UIPanel
    {
        GameObject lPanel = new GameObject(typeof(T).Name);
        lPanel.transform.SetParent(lUI.transform, false);
        lPanel.SetActive(false);
        lPanel.AddComponent<T>();
        Fill(lPanel);
        return lPanel.GetComponent<T>();
    }

    // The objects the map works with: the game controller, the hub (its camera, the ship's room objects in the same world
    // space, on the "Ship" layer), the swipe interpreter, the screen stack with its panels, and the map itself.
    PlanetMenuController Map()
    {
        Planets();
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        new GameObject("StandardShaderController").AddComponent<StandardShaderController>();
        GameObject lHub = new GameObject("ShipHubController");
        lHub.SetActive(false);
        lHub.AddComponent<ShipHubController>().Set("m_ShipCamera", lHub.Child<Camera>("ShipCamera")).enabled = false;
        lHub.SetActive(true);
        BoxCollider lShipObject = lHub.Child<BoxCollider>("NavigationMachine");
        lShipObject.gameObject.layer = LayerMask.NameToLayer("Ship");
        lShipObject.transform.position = new Vector3(0f, 0f, 3f);
        lShipObject.size = new Vector3(4f, 4f, 1f);
        new GameObject("SwipeInterpreter").AddComponent<SwipeInterpreter>().enabled = false;
        GameObject lBoosts = new GameObject("BoostManager");
        lBoosts.SetActive(false);
        lBoosts.AddComponent<BoostManager>().enabled = false;
        Fill(lBoosts).SetActive(true);
        GameObject lCharacters = new GameObject("CharacterManager");
        lCharacters.SetActive(false);
        lCharacters.AddComponent<CharacterManager>().Set("m_CharacterIndex", 0).Set("m_CharacterList", new[] { JsonUtility.FromJson<CharacterManager.CharacterData>("{\"m_Name\":\"Doodler\"}") }).enabled = false;
        lCharacters.SetActive(true);

        m_UI = new GameObject("Game_UI").AddComponent<UIManager>();
        Panel<NavigationHUD>(m_UI);
        foreach (Image lBoost in Panel<LevelSelectedPopup>(m_UI).GetComponentsInChildren<Image>(true))
        {
            lBoost.gameObject.AddComponent<Button>();
        }
        Panel<TextAlertPopup>(m_UI);

        GameObject lCounter = Fill(new GameObject("Counter").AddComponent<CounterPrefab>().Set("m_ActiveStarMesh", m_StarMesh).gameObject);
        lCounter.GetComponent<CounterPrefab>().Set("m_CounterStars", new[] { lCounter.Child<MeshFilter>("Star0"), lCounter.Child<MeshFilter>("Star1"), lCounter.Child<MeshFilter>("Star2") });
        GameObject lObject = new GameObject("PlanetMenuController");
        lObject.SetActive(false);
        lObject.AddComponent<AudioSource>();
        Camera lCamera = new GameObject("PlanetMenuCamera").AddComponent<Camera>();
        lCamera.gameObject.AddComponent<AudioSource>();
        m_Map = lObject.AddComponent<PlanetMenuController>().Set("m_PlanetMenuCamera", lCamera)
            .Set("m_DecorationPrefabs", new[] { new GameObject("Decoration") }).Set("m_CounterPrefab", lCounter)
            .Set("m_CounterNumbers", new[] { new GameObject("1"), new GameObject("2"), new GameObject("3"), new GameObject("4") })
            .Set("m_SwipeAudio", new AudioPoolClip()).Set("m_CounterAudio", new AudioPoolClip())
            .Set("m_PlanetTransitionCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)).Set("m_SectorTransitionCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f))
            .Set("m_ShaderSettings", Resources.Load<StandardShaderSettings>("Lighting/Day"));
        lObject.SetActive(true);
        EngineLoop.Step(2);
        return m_Map;
    }

    NavigationHUD Open()
    {
        NavigationHUD lHUD = m_UI.Push<NavigationHUD>();
        lHUD.transform.Find("m_DisabledControlsPanel").gameObject.SetActive(false);
        lHUD.InitialSetup(false);
        EngineLoop.Step();
        return lHUD;
    }

    static string Text(Component lPanel, string lField)
    {
        return ((Text)lPanel.GetType().GetField(lField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lPanel)).text;
    }

    // A finger tap where the map camera sees the counter.
    void Tap(Component lCounter)
    {
        Vector3 lAt = m_Map.PlanetMenuCamera.WorldToScreenPoint(lCounter.transform.position);
        EventSystem.Tap(m_Input, new Vector2(lAt.x, lAt.y));
        EngineLoop.Step(3);
    }

    [Fact]
    public void PlanetMap_ShowsEachPlanetsSectorsAndLevels_AndATapOnTheFocusedLevelOpensItsPopup()
    {
        LevelField lFirst = LevelManager.Instance[0][0][0][0];
        lFirst.PersistentData.RawStarsCollected = 3;
        lFirst.PersistentData.LevelComplete = true;
        Map();
        NavigationHUD lHUD = Open();

        Assert.Equal(2, m_Map.GetPlanetAmount);
        SectorInstance lSector = m_Map.transform.GetChild(0).GetChild(0).GetComponentInChildren<SectorInstance>();
        CounterPrefab[] lTokens = lSector.GetComponentsInChildren<CounterPrefab>();
        Assert.False(lSector.LockParent.activeSelf);
        Assert.False(lTokens[0].isActiveTokenEnabled);
        Assert.Same(m_StarMesh, Star(lTokens[0], 1));
        Assert.Null(Star(lTokens[0], 2));
        Assert.True(lTokens[1].isActiveTokenEnabled);
        Assert.Equal("2/12", Text(lHUD, "m_StarCount"));

        Tap(lTokens[1].transform.parent);
        LevelSelectedPopup lPopup = (LevelSelectedPopup)m_UI.TopPanel;
        Assert.Equal("0/3", Text(lPopup, "m_StarsCountText"));
    }

    static Mesh Star(CounterPrefab lToken, int lStar)
    {
        return ((MeshFilter[])typeof(CounterPrefab).GetField("m_CounterStars", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lToken))[lStar].sharedMesh;
    }
}
