// The prefabs the code instantiates, from Resources or from serialized fields: no prefab files ship, so the host makes
// each as a bare template object with the components the code reads, kept under an inactive root that outlives the
// scenes (so templates never wake); the code's Instantiate clones them awake.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LevelManagerNamespace;
using UnityEngine;

public static class Prefabs
{
    static Transform s_Root;
    static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>();

    /// <summary>The first character: its body and animation-manager prefabs, default outfit "Default".</summary>
    public static CharacterManager.CharacterData Character;

    /// <summary>The second character, unlocked by the store's DoodlerAstro reward, default outfit "Astro".</summary>
    public static CharacterManager.CharacterData Astro;

    /// <summary>Makes the templates the start needs (again after EngineLoop.Reset destroyed them).</summary>
    public static void Make()
    {
        GameObject lRoot = new GameObject("Prefabs");
        lRoot.SetActive(false);
        Object.DontDestroyOnLoad(lRoot);
        s_Root = lRoot.transform;
        s_Templates.Clear();

        Character = MakeCharacter("Doodler", "DoodlerBasic", "Default");
        Astro = MakeCharacter("DoodlerAstro", "DoodlerSpace", "Astro");
        // The arrow the narrative's ShowArrowAlert puts on the top panel: a blank image.
        GameObject lArrow = Template("ArrowAlert");
        lArrow.AddComponent<RectTransform>();
        Build.Add<UnityEngine.UI.Image>(lArrow);
        Resources.AddPrefab("ArrowAlert", lArrow);

        // The store's item and cost icons, at the Resources paths the store data names (Store/2D, Store/3D, Store/Cost).
        foreach (Match lPath in Regex.Matches(Resources.Load<TextAsset>("PreCache/meta.StaticData_StoreDataManager").text, "/Resources/(Store/[^\"]+)\\.prefab"))
        {
            string lName = lPath.Groups[1].Value;
            if (Resources.Load<GameObject>(lName) == null)
            {
                Resources.AddPrefab(lName, Template(lName.Substring(lName.LastIndexOf('/') + 1)));
            }
        }
    }

    // A character: its body (with the nose bone under SquashStretch/Bones) and animation manager, and its default outfit
    // bundle, which holds the asset "outfit" (AssetBundleManager looks in Resources).
    static CharacterManager.CharacterData MakeCharacter(string lName, string lLocalisedName, string lOutfit)
    {
        GameObject lBody = Template(lName);
        Build.Add<Animation>(lBody);
        Build.Add<CharacterHandlerMiderel>(lBody);
        Scenes.Sounds(lBody.GetComponent<CharacterHandlerMiderel>(), "m_FootSound");
        Build.Object("Nose0", Build.Object("Bones", Build.Object("SquashStretch", lBody.transform).transform).transform);
        GameObject lAnimation = Template("AnimationManager");
        Build.Add<AnimationManager>(lAnimation);
        CharacterManager.CharacterData lCharacter = JsonUtility.FromJson<CharacterManager.CharacterData>("{\"m_Name\":\"" + lName + "\",\"m_LocalisedName\":\"" + lLocalisedName + "\",\"m_DefaultOutfit\":\"" + lOutfit + "\"}");
        lCharacter.m_CharacterBase = lBody;
        lCharacter.m_AnimationManager = lAnimation;
        lCharacter.m_CharacterWindowPosition = Build.Object("CharacterWindowPosition", lBody.transform).transform;
        Resources.AddPrefab(lOutfit + "/outfit", Template("outfit"));
        return lCharacter;
    }

    /// <summary>A bare template object under the inactive root.</summary>
    public static GameObject Template(string lName)
    {
        return Build.Object(lName, s_Root);
    }

    /// <summary>A new object under lParent that starts hidden.</summary>
    static GameObject Hidden(string lName, Component lParent)
    {
        GameObject lObject = Build.Object(lName, lParent);
        lObject.SetActive(false);
        return lObject;
    }

    /// <summary>The template made once under this name by lMake.</summary>
    public static GameObject Template(string lName, System.Action<GameObject> lMake)
    {
        GameObject lTemplate;
        if (!s_Templates.TryGetValue(lName, out lTemplate) || lTemplate == null)
        {
            lTemplate = Template(lName);
            lMake(lTemplate);
            Build.Finish();
            s_Templates[lName] = lTemplate;
        }
        return lTemplate;
    }

    /// <summary>
    /// A planet prefab for each planet of the level data, at its PlanetPrefab path: a sector (with its lock) per
    /// sector and a tappable counter per level (named after it), on the "WorldMap" layer.
    /// </summary>
    public static void Planets()
    {
        foreach (SolarSystem lSystem in ZenveVio.Singleton<LevelManager>.Instance)
        {
            for (int i = 0; i < lSystem.Length; i++)
            {
                string lPath = (string)Build.Get(Build.Get(lSystem[i], "m_PlanetPrefab"), "m_AssetPath");
                lPath = lPath.Substring(lPath.LastIndexOf("Resources/") + "Resources/".Length);
                lPath = lPath.Substring(0, lPath.Length - ".prefab".Length);
                if (Resources.Load<PlanetInstance>(lPath) != null)
                {
                    continue;
                }
                GameObject lPlanet = Template(lSystem[i].InspectorName);
                Build.Add<PlanetInstance>(lPlanet);
                for (int s = 0; s < lSystem[i].Length; s++)
                {
                    // Sector s faces a quarter turn further round the planet; its up axis points out of the surface.
                    GameObject lAnchor = Build.Object("GeoAnchor" + s, lPlanet.transform);
                    lAnchor.transform.localRotation = Quaternion.Euler(0f, s * 90f, 0f);
                    Build.Add<GeoAnchor>(lAnchor);
                    SectorInstance lSector = Build.Child<SectorInstance>(lAnchor.transform, "Sector" + s);
                    lSector.transform.localPosition = new Vector3(0f, 0f, -0.5f);
                    lSector.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
                    Build.Set(lSector, "m_LockPrefab", Template("SectorLock", lLock => Build.Add<SectorLockPrefab>(lLock)));
                    for (int c = 0; c < lSystem[i][s].Length; c++)
                    {
                        GameObject lCounter = Build.Object(lSystem[i][s][c].Meta.Name, lSector.transform);
                        lCounter.layer = LayerMask.NameToLayer("WorldMap");
                        lCounter.transform.localPosition = new Vector3(c - 0.5f * (lSystem[i][s].Length - 1), 0f, 0f);
                        Build.Add<SphereCollider>(lCounter).radius = 0.4f;
                        Build.Add<CounterInstance>(lCounter);
                    }
                }
                Resources.AddPrefab(lPath, lPlanet);
            }
        }
        Build.Finish();
    }

    /// <summary>A level pickup: its model, whose type asset is named after the store it counts into ("DoodleBean", "Star").</summary>
    public static GameObject Pickup<TModel, TType>(string lName) where TModel : BrivaRo.PickupManager.FFPickupModel where TType : BrivaRo.PickupManager.FFPickupDefinition
    {
        return Template(lName, lPickup =>
        {
            TType lType = ScriptableObject.CreateInstance<TType>();
            lType.name = lName;
            Build.Set(Build.Add<TModel>(lPickup), "m_ModelType", lType);
        });
    }

    /// <summary>A coin ring: the ring pickup with a coin three units to each side; the coins fly to the runner who reaches it.</summary>
    public static GameObject CoinRing()
    {
        BrivaRo.PickupManager.FFPickupDefinition lCoin = Pickup<PickupModelCoin, PickupCoin>("Coin").GetComponent<PickupModelCoin>().ModelType;
        return Template("CoinRing", lRing =>
        {
            PickupCoinRing lType = ScriptableObject.CreateInstance<PickupCoinRing>();
            lType.name = "CoinRing";
            Build.Set(Build.Add<PickupModelCoinRing>(lRing), "m_ModelType", lType);
            foreach (float lX in new[] { -3f, 3f })
            {
                GameObject lRingCoin = Build.Object("Coin", lRing.transform);
                lRingCoin.transform.localPosition = new Vector3(lX, 0f, 0f);
                Build.Add<PickupAttract>(lRingCoin);
                Build.Set(Build.Add<PickupModelCoin>(lRingCoin), "m_ModelType", lCoin);
            }
        });
    }

    /// <summary>A theme platform: a slab 4 units square round its origin, on the Platforms layer.</summary>
    public static GameObject Platform()
    {
        return Template("Platform", Slab);
    }

    static void Slab(GameObject lPlatform)
    {
        lPlatform.layer = (int)LayersEnum.Platforms;
        Build.Add<BoxCollider>(lPlatform).size = new Vector3(4f, 0.5f, 4f);
    }

    /// <summary>A flip platform: a slab whose "Pivot" turns half over in a second at each flip; both its sides flip.</summary>
    public static GameObject FlipPlatform()
    {
        GameObject lTemplate = Template("FlipPlatform", lPlatform =>
        {
            Slab(lPlatform);
            Build.Object("Pivot", lPlatform.transform);
            PlatformFlip lFlip = Build.Add<PlatformFlip>(lPlatform);
            Build.Set(lFlip, "m_SideType", new[] { ePlatformProperty.Flip, ePlatformProperty.Flip });
            Build.Set(lFlip, "m_FlipCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Scenes.Sounds(lFlip, "m_Audio");
        });
        // It turns on its pivot, with no animation.
        Build.Set(lTemplate.GetComponent<PlatformFlip>(), "m_Animation", null);
        return lTemplate;
    }

    /// <summary>A blank screen effect for each eScreenEffects, in the enum's order.</summary>
    public static GameObject[] ScreenEffects()
    {
        List<GameObject> lEffects = new List<GameObject>();
        foreach (eScreenEffects lType in System.Enum.GetValues(typeof(eScreenEffects)))
        {
            lEffects.Add(Template(lType.ToString(), lEffect => Build.Set(Build.Add<ScreenEffect>(lEffect), "m_EffectType", lType)));
        }
        return lEffects.ToArray();
    }

    /// <summary>
    /// The runner's shot (the projectile pool's prefab): a body that flies by its velocity without gravity, a small
    /// collider on the Projectile layer and its mesh.
    /// </summary>
    public static GameObject Shot()
    {
        return Template("Shot", lShot =>
        {
            lShot.layer = (int)LayersEnum.Projectile;
            Build.Add<Rigidbody>(lShot).useGravity = false;
            Build.Add<SphereCollider>(lShot).radius = 0.25f;
            ProjectileShot lProjectile = Build.Add<ProjectileShot>(lShot);
            Build.Set(lProjectile, "m_Mesh", Build.Object("Mesh", lShot.transform));
            Build.Set(lProjectile, "m_Velocity", 30f);
            Scenes.Sounds(lProjectile, "m_AudioShoot", "m_AudioHit");
        });
    }

    /// <summary>
    /// A theme enemy: its body on the Enemy layer (untagged, so running into it does no harm) that a shot kills, and
    /// its lock-on point, whose trigger on the LockOn layer hangs below it, where the cannon's sweep finds it.
    /// </summary>
    public static GameObject Enemy()
    {
        return Template("Enemy", lEnemy =>
        {
            lEnemy.layer = (int)LayersEnum.Enemy;
            Build.Add<BoxCollider>(lEnemy).size = new Vector3(2f, 2f, 2f);
            EnemyHandler lHandler = Build.Add<EnemyHandler>(lEnemy);
            Build.Set(lHandler, "m_Object", Build.Object("Body", lEnemy.transform));
            Scenes.Sounds(lHandler, "m_DeathSound");
            GameObject lLockOn = Build.Object("LockOn", lEnemy.transform);
            lLockOn.layer = (int)LayersEnum.LockOn;
            BoxCollider lZone = Build.Add<BoxCollider>(lLockOn);
            lZone.isTrigger = true;
            lZone.center = new Vector3(0f, -3f, 0f);
            lZone.size = new Vector3(2f, 4f, 2f);
            Build.Set(Build.Add<LockOnHandler>(lLockOn), "m_TargetHandler", lHandler);
        });
    }

    /// <summary>
    /// A mission card: its collect button calls the card's Button_Collect, its progress is on its incomplete face; Finish
    /// gives its other references bare children, so both buttons sit beside its goal label (tap GOAL/CollectButton).
    /// </summary>
    public static GameObject MissionCard()
    {
        return Template("MissionCard", lCard =>
        {
            MissionCard lMissionCard = Build.Add<MissionCard>(lCard);
            GameObject lNormal = Build.Object("NormalCard", lMissionCard);
            Build.Set(lMissionCard, "m_NormalCard", lNormal);
            Build.Set(lMissionCard, "m_ProgressLabel", Build.Child<UILabel>(lNormal.transform, "ProgressLabel"));
            UIButton lCollect = Build.Child<UIButton>(lMissionCard, "CollectButton");
            lCollect.onClick.Add(new EventDelegate(lMissionCard, "Button_Collect"));
            Build.Set(lMissionCard, "m_CollectButton", lCollect.gameObject);
            // The card shows its collect button and particles only when it switches them on.
            lCollect.gameObject.SetActive(false);
            Build.Set(lMissionCard, "m_Particles", Hidden("Particles", lMissionCard));
        });
    }

    /// <summary>The planet menu's counter token and one number prefab per level index of the largest planet.</summary>
    public static GameObject Counter()
    {
        return Template("Counter", lCounter =>
        {
            CounterPrefab lPrefab = Build.Add<CounterPrefab>(lCounter);
            Build.Set(lPrefab, "m_CounterStars", new[] { Build.Child<MeshFilter>(lPrefab, "Star0"), Build.Child<MeshFilter>(lPrefab, "Star1"), Build.Child<MeshFilter>(lPrefab, "Star2") });
            Build.Set(lPrefab, "m_ActiveStarMesh", new Mesh { name = "ActiveStarMesh" });
            Build.Set(lPrefab, "m_InactiveStarMesh", new Mesh { name = "InactiveStarMesh" });
            // It starts as a locked level's counter: of the tokens only the inactive one shows.
            Build.Set(lPrefab, "m_ActiveToken", Hidden("ActiveToken", lPrefab));
            Build.Set(lPrefab, "m_CompleteToken", Hidden("CompleteToken", lPrefab));
        });
    }

    public static GameObject[] Numbers()
    {
        int lMost = 0;
        foreach (SolarSystem lSystem in ZenveVio.Singleton<LevelManager>.Instance)
        {
            foreach (Planet lPlanet in lSystem)
            {
                int lLevels = 0;
                foreach (Sector lSector in lPlanet)
                {
                    lLevels += lSector.Length;
                }
                lMost = Mathf.Max(lMost, lLevels);
            }
        }
        List<GameObject> lNumbers = new List<GameObject>();
        for (int i = 0; i < lMost; i++)
        {
            lNumbers.Add(Template("Number" + (i + 1), lNumber => { }));
        }
        return lNumbers.ToArray();
    }
}
