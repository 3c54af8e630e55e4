using System.Reflection;
using LevelManagerNamespace;
using UnityEngine;

/// <summary>
/// The planet map's prefabs (Game_PlanetNavigation), for the tests that load the map with the level tree.
/// </summary>
public static class PlanetMapTests
{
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
}
