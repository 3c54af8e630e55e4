/*
 * xUnit tests that drive game components through a stepped engine loop. Each test builds its
 * objects by hand, advances frames with EngineLoop.Step, and checks component state, User
 * settings, shader globals and MoonBug debug entries. The constructor resets EngineLoop and
 * EvneDor.FuzzNetStandIn, and xUnit makes a new instance for every test, so each test starts from
 * a fresh loop. Tests that need the game's singletons call RunTests.Game first. Objects are often
 * created inactive and activated after their fields are set, so the components' start-up code sees
 * the configured values.
 */
using System;
using System.Collections.Generic;
using BrivaRo.FFBundleManager;
using UnityEngine;
using Xunit;

/// <summary>
/// Character cycling and outfits, the debug pages, the rendering helpers' state and shader globals, and the pure
/// helpers the jobs use.
/// </summary>
public class CharacterRenderingAndHelperTests
{
    public CharacterRenderingAndHelperTests()
    {
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
    }

    // The MoonBug entry whose label starts so (the newest, as each registration adds one).
    static MoonBug.Function MoonBugEntry(string lPrefix)
    {
        MoonBug.Function lFound = null;
        // Walks the whole map and overwrites lFound on each match, so the last match in
        // enumeration order is returned, or null when no label starts with the prefix.
        foreach (KeyValuePair<int, MoonBug.Function> lPair in MoonBug.Functions)
        {
            if (lPair.Value.m_Label.StartsWith(lPrefix))
            {
                lFound = lPair.Value;
            }
        }
        return lFound;
    }

    static string ToolsTestsLog(Action lAction)
    {
        // Console output is redirected for the action and restored in finally even when it throws,
        // so the returned text holds only what the action wrote.
        System.IO.TextWriter lOut = Console.Out;
        System.IO.StringWriter lCapture = new System.IO.StringWriter();
        Console.SetOut(lCapture);
        try { lAction(); }
        finally { Console.SetOut(lOut); }
        return lCapture.ToString();
    }

    #region character and outfits

    [Fact]
    public void OnCloudDataDownloaded_RebuildsTheCharacter_AndChangeOutfitBindsTheOutfitToItsBones()
    {
        RunTests.Game();
        CharacterManager lManager = CharacterManager.Instance;
        GameObject lPrefab = lManager.GetCurrentCharacter.m_CharacterBase;
        CharacterHandler lPrefabHandler = lPrefab.GetComponent<CharacterHandler>();
        // Root, Hip and Head form the bone chain whose names OutfitItem.bones lists.
        lPrefabHandler.m_RootBoneTransform = lPrefab.Child<Transform>("Root");
        lPrefabHandler.m_RootBoneTransform.gameObject.Child<Transform>("Hip").gameObject.Child<Transform>("Head");
        lPrefab.AddComponent<OutfitItem>().bones = new[] { "Head", "Hip" };
        GameObject lOutfits = new GameObject("Outfits");
        lOutfits.SetActive(false);
        // The clothing prefab is registered under the resource path "Spacesuit/outfit", beside the
        // outfit name "Spacesuit" passed below.
        Resources.AddPrefab("Spacesuit/outfit", lOutfits.Child<SkinnedMeshRenderer>("Spacesuit").gameObject);

        CharacterHandlerMiderel lOld = lManager.CurrentCharacterHandler;
        lManager.OnCloudDataDownloaded();
        bool lSuccess = false;
        lManager.ChangeOutfit("Spacesuit", (h, ok) => lSuccess = ok);
        // Three frames let the rebuild and the outfit load finish before the checks.
        EngineLoop.Step(3);

        CharacterHandlerMiderel lHandler = lManager.CurrentCharacterHandler;
        Assert.NotSame(lOld, lHandler);
        Assert.Same(PlayerController.Instance.CharacterAnchor, lHandler.transform.parent);
        Assert.True(lSuccess);
        SkinnedMeshRenderer lClothing = lHandler.m_MeshTransform.GetComponentInChildren<SkinnedMeshRenderer>();
        // Bones bind in the order OutfitItem.bones lists them, Head then Hip, under the new
        // handler's root bone.
        Assert.Equal(new[] { "Head", "Hip" }, Array.ConvertAll(lClothing.bones, b => b.name));
        Assert.Same(lHandler.m_RootBoneTransform, lClothing.rootBone);
        Assert.Equal("Spacesuit", lManager.CurrentOutfit);
    }

    [Fact]
    public void NextAndPreviousCharacter_SkipLockedOnes_AndWaitForTheOutfitLoad()
    {
        RunTests.Game();
        CharacterManager lManager = CharacterManager.Instance;
        CharacterManager.CharacterData[] lList = { JsonUtility.FromJson<CharacterManager.CharacterData>("{\"m_Name\":\"Doodler\",\"m_DefaultOutfit\":\"Doodler\"}"), JsonUtility.FromJson<CharacterManager.CharacterData>("{\"m_Name\":\"Big Bob\",\"m_DefaultOutfit\":\"Bob\"}"),
            JsonUtility.FromJson<CharacterManager.CharacterData>("{\"m_Name\":\"Zed\",\"m_DefaultOutfit\":\"Zed\"}") };
        lManager.Set("m_CharacterList", lList);
        // Setting ZedUnlocked in User is what makes Zed selectable.
        User.Instance.SetSetting("ZedUnlocked", true);

        // Big Bob is locked, so Zed is next; a second press waits until the outfit load has answered.
        Assert.True(lManager.NextCharacter());
        // Index 2 is Zed, one past the skipped index 1.
        Assert.Equal(2, lManager.GetCharacterIndex);
        Assert.False(lManager.PreviousCharacter());
        EngineLoop.Step(2);
        // Once the load has answered, NextCharacter from the last character returns false, as
        // PreviousCharacter does from the first below.
        Assert.False(lManager.NextCharacter());
        Assert.Equal("Zed", lManager.CurrentOutfit);

        // Back past locked Big Bob to the first character, which is always selectable.
        Assert.True(lManager.PreviousCharacter());
        Assert.Equal(0, lManager.GetCharacterIndex);
        Assert.Equal("Doodler", lManager.CurrentOutfit);
        EngineLoop.Step(2);
        Assert.False(lManager.PreviousCharacter());
    }

    [Fact]
    public void DoodleFace_ShowsTheMeshOfEachRaisedBone()
    {
        GameObject lObject = new GameObject("Doodle");
        lObject.SetActive(false);
        DoodleFace lFace = lObject.AddComponent<DoodleFace>();
        lFace.m_FaceBones = new[] { lObject.Child<Transform>("SmileBone").gameObject, lObject.Child<Transform>("FrownBone").gameObject };
        lFace.m_FaceMesh = new[] { lObject.Child<Transform>("Smile").gameObject, lObject.Child<Transform>("Frown").gameObject };
        // Only the Frown bone starts raised, so after one frame only the Frown mesh is active.
        lFace.m_FaceBones[1].transform.localPosition = Vector3.up;
        lObject.SetActive(true);

        EngineLoop.Step();
        Assert.False(lFace.m_FaceMesh[0].activeSelf);
        Assert.True(lFace.m_FaceMesh[1].activeSelf);

        lFace.m_FaceBones[0].transform.localPosition = Vector3.up;
        // A bone at 0.95 up counts as lowered, and one at 1.0 up counts as raised.
        lFace.m_FaceBones[1].transform.localPosition = new Vector3(0f, 0.95f, 0f);
        EngineLoop.Step();
        Assert.True(lFace.m_FaceMesh[0].activeSelf);
        Assert.False(lFace.m_FaceMesh[1].activeSelf);
    }

    #endregion

    #region debug tools, analytics, editor helpers

    [Fact]
    public void DebugPage_SavesTheSlidersInUser_AndLoadsOrResetsThem()
    {
        RunTests.Game();
        PlayerController lPlayer = PlayerController.Instance;
        GameObject lObject = new GameObject("DebugInternal");
        lObject.SetActive(false);
        DebugPage lPage = lObject.AddComponent<DebugPage>();
        lPage.m_CameraBehaviour = lObject.Child<CameraBehaviourFollowCenter>("Camera_FollowCenter");
        lPage.m_ModifiedHud = lObject.Child<Transform>("Modified").gameObject;
        // One entry per eDebugTypes value, indexed by its int value, saved as DEBUG_ plus its
        // name, with a 0 to 100 range.
        lPage.m_DebugEntries = new DebugPage.DebugEntry[Enum.GetValues(typeof(DebugPage.eDebugTypes)).Length];
        for (int i = 0; i < lPage.m_DebugEntries.Length; i++)
        {
            string lName = ((DebugPage.eDebugTypes)i).ToString();
            lPage.m_DebugEntries[i] = new DebugPage.DebugEntry { m_SaveName = "DEBUG_" + lName, m_Slider = lObject.Child<UISlider>(lName), m_Label = lObject.Child<UILabel>(lName + "Label"), m_MinFloat = 0f, m_MaxFloat = 100f };
        }
        lObject.SetActive(true);
        lPlayer.TiltSensitivity = 10f;
        lPage.m_CameraBehaviour.fieldOfView = 60f;
        EngineLoop.Step(61);

        // A slider at 0.25 of 0..100 sets 25, shown on its label; saved, reset to the baseline, then loaded back.
        DebugPage.DebugEntry lTilt = lPage.m_DebugEntries[(int)DebugPage.eDebugTypes.GameSensitivity];
        // The baseline tilt of 10 sits at (10 - 0) / (100 - 0) = 0.1 on the slider.
        Assert.Equal(0.1f, lTilt.m_Slider.value, 4);
        lTilt.m_Slider.value = 0.25f;
        lPage.GameSensitivity_SliderUpdateCallback();
        Assert.Equal(25f, lPlayer.TiltSensitivity, 3);
        Assert.Equal("25.00", lTilt.m_Label.text);
        lPage.SaveCallback();
        // Save, then Default restores the start-up tilt of 10, then Load brings back the saved 25.
        lPage.DefaultCallback();
        Assert.Equal(10f, lPlayer.TiltSensitivity);
        Assert.Equal(0.1f, lTilt.m_Slider.value, 4);
        lPage.LoadCallback();
        Assert.Equal(25f, lPlayer.TiltSensitivity, 3);
        Assert.Equal(0.25f, lTilt.m_Slider.value, 4);
        // With values differing from the baseline, the Modified HUD object is active.
        Assert.True(lPage.m_ModifiedHud.activeSelf);
        float lSaved;
        // The camera field of view of 60 was saved with the rest, under DEBUG_CameraFOV.
        Assert.True(User.Instance.GetSetting("DEBUG_CameraFOV", out lSaved));
        Assert.Equal(60f, lSaved);
    }

    [Fact]
    public void LastPlayedHelper_MovesTheSessionTimeOnlyAfterFiveMinutes()
    {
        User lUser = new GameObject("User").AddComponent<User>();
        new GameObject("LastPlayedHelper").AddComponent<LastPlayedHelper>();
        EngineLoop.Step(2);
        long lFirst;
        // Two frames after start, the helper has written LastPlayHelperTick to User.
        Assert.True(lUser.GetSetting("LastPlayHelperTick", out lFirst));

        // Four minutes is under the five-minute gap, so a resume leaves the stored tick as it is.
        long lFourMinutesAgo = DateTime.Now.Ticks - TimeSpan.FromMinutes(4).Ticks;
        lUser.SetSetting("LastPlayHelperTick", lFourMinutesAgo);
        // OnApplicationPause with false is the resume from pause.
        EngineLoop.SendApplicationMessage("OnApplicationPause", false);
        EngineLoop.Step(2);
        long lTick;
        lUser.GetSetting("LastPlayHelperTick", out lTick);
        Assert.Equal(lFourMinutesAgo, lTick);

        // Six minutes is past the gap, so the next resume moves the tick to a later time.
        lUser.SetSetting("LastPlayHelperTick", DateTime.Now.Ticks - TimeSpan.FromMinutes(6).Ticks);
        EngineLoop.SendApplicationMessage("OnApplicationPause", false);
        EngineLoop.Step(2);
        lUser.GetSetting("LastPlayHelperTick", out lTick);
        Assert.True(lTick > lFourMinutesAgo);
    }

    [Fact]
    public void BamabooLog_ShowsTheShippedBuildNumberInMoonBug_AndCacheManagerFindsThePrecache()
    {
        new GameObject("BamabooLog").AddComponent<BamabooLog>();
        EngineLoop.Step();

        // BamabooLog puts the build number and an empty config into MoonBug's data slots on its
        // first frame.
        Assert.Equal("Build Number: 52", MoonBug.Data[(int)ApplicationDataType.APP_VERSION]);
        Assert.Equal("Config: ", MoonBug.Data[(int)ApplicationDataType.APP_CONFIG]);
        Assert.Equal(BuildConfig.GetData("BuildNumber"), BamabooLog.Instance.m_Version);
        // A key missing from BuildConfig reads as an empty string.
        Assert.Equal(string.Empty, BuildConfig.GetData("NoSuchKey"));
        Assert.Equal("PreCache/Default/PreCached_GlobalConfig", CacheManager.Instance.GetFileResourcePath("PreCached_GlobalConfig"));
        Assert.NotNull(CacheManager.Instance.LoadCachedFile("PreCached_GlobalConfig"));
        // Precached files resolve under PreCache/Default; with "Unity5" as the first argument,
        // nothing is loaded.
        Assert.Null(CacheManager.Instance.LoadCachedFile("Unity5", "PreCached_GlobalConfig"));
    }

    [Fact]
    public void RandomPickup_PutsTheMainPickupInOneRow_AndSubPickupsInTheOthers()
    {
        CollectableDetails lCoin = new CollectableDetails { m_ObjectName = "Coin", RowHeightOffset = 0f };
        // Star rises 2 above its row and Coin 0; each row sits at y 1.
        CollectableDetails lStar = new CollectableDetails { m_ObjectName = "Star", RowHeightOffset = 2f };
        CollectablesScriptableObject lCollectables = ScriptableObject.CreateInstance<CollectablesScriptableObject>();
        lCollectables.m_CollectableDetails = new[] { lCoin, lStar };
        new GameObject("ThemeManager").AddComponent<ThemeManager>().Set("m_Collectables", lCollectables);
        GameObject lObject = new GameObject("RandomPickup");
        lObject.SetActive(false);
        RandomPickup lPickup = lObject.AddComponent<RandomPickup>().Set("m_MainPickupRefrenceName", "Star").Set("m_SubPickupRefrenceName", "Coin");
        for (int i = 0; i < 3; i++)
        {
            // Three rows 18 apart along z.
            lObject.Child<Transform>("Row" + i).position = new Vector3(0f, 1f, i * 18f);
        }
        lObject.SetActive(true);
        EngineLoop.Step();

        List<string> lPlaced = new List<string>();
        foreach (Transform lRow in lObject.transform)
        {
            Transform lPlacedPickup = lRow.GetChild(0);
            Assert.Single(lRow);
            // Star lands at 1 + 2 = 3 and Coin at 1 + 0 = 1, with one pickup per row, named after
            // the type its CollectableReference points to.
            Assert.Equal(lPlacedPickup.name == "Star" ? 3f : 1f, lPlacedPickup.position.y);
            Assert.Equal(lPlacedPickup.name, lPlacedPickup.GetComponent<CollectableReference>().ReferencedTypeName);
            lPlaced.Add(lPlacedPickup.name);
        }
        // Exactly one row takes the main Star pickup, and the other two take Coins.
        Assert.Single(lPlaced.FindAll(n => n == "Star"));
        Assert.Equal(2, lPlaced.FindAll(n => n == "Coin").Count);
    }

    #endregion

    #region rendering helpers

    [Fact]
    public void StandardShaderController_SpawnsTheSkyAndParticles_AndPushesTheSettingsToShaders()
    {
        Camera lCamera = new GameObject("Main Camera").AddComponent<Camera>();
        lCamera.gameObject.AddComponent<MainCamera>().Set("m_Camera", lCamera);
        new GameObject("SkyboxController").AddComponent<SkyboxController>();
        GameObject lZone = new GameObject("ZoneParticles");
        lZone.SetActive(false);
        lZone.AddComponent<ZoneParticlesController>().Set("m_ParticleParent", lZone.transform);
        lZone.SetActive(true);
        GameObject lObject = new GameObject("StandardShaderController");
        lObject.SetActive(false);
        StandardShaderController lController = lObject.AddComponent<StandardShaderController>();
        GameObject lAoCamera = lObject.Child<Camera>("AoCamera").gameObject;
        lController.Set("m_AoCamera", lAoCamera);
        lObject.SetActive(true);

        GameObject lPrefabs = new GameObject("Prefabs");
        lPrefabs.SetActive(false);
        StandardShaderSettings lSettings = ScriptableObject.CreateInstance<StandardShaderSettings>();
        // The settings give the sky and particle prefabs and a far clip of 300, which the main
        // camera takes on.
        lSettings.Set("m_SkyPrefab", lPrefabs.Child<Transform>("Sky").gameObject).Set("m_ZoneParticlePrefab", lPrefabs.Child<ParticleSystem>("Snow").gameObject).Set("m_FarClip", 300f);
        lSettings.FogStart = 100f;
        lSettings.FogEnd = 150f;
        lSettings.FogDensity = 0.5f;
        lSettings.Light0Dir = new Vector3(0f, 90f, 0f);
        lController.Settings = lSettings;
        EngineLoop.Step();

        Assert.NotNull(GameObject.Find("Sky(Clone)"));
        // The Snow prefab is spawned as the first child of the zone's particle parent.
        ParticleSystem lSnow = lZone.transform.GetChild(0).GetComponent<ParticleSystem>();
        SingletonMonoBehaviour<ZoneParticlesController>.Instance.Play();
        Assert.True(lSnow.isPlaying);
        Assert.Equal(300f, lCamera.farClipPlane);
        // FogDensity 0.5 reads back from the shader as 0.01, while FogEnd 150 passes through
        // unchanged, so density is converted on the way.
        Assert.Equal(0.01f, Shader.GetGlobalFloat("FFR_FogDensity"), 5);
        Assert.Equal(150f, Shader.GetGlobalFloat("FFR_FogEnd"));
        // Light0Dir set as (0, 90, 0) reads back with x equal to 1, so it is converted rather than
        // copied.
        Assert.Equal(1f, Shader.GetGlobalVector("_Light0Dir").x, 4);
        Assert.True(Shader.IsKeywordEnabled("GLOBAL_AO"));

        // The MoonBug toggle turns ambient occlusion off on the next frame.
        MoonBugEntry("Ao").m_ToggleCallback(false);
        EngineLoop.Step();
        Assert.False(Shader.IsKeywordEnabled("GLOBAL_AO"));
        Assert.False(lAoCamera.activeSelf);
    }

    [Fact]
    public void WindController_CyclesThePhaseOverItsDuration()
    {
        WindController lWind = new GameObject("Wind").AddComponent<WindController>();
        lWind.Duration = 2f;
        lWind.PhaseDistance = 50f;
        lWind.WindDirection = new Vector3(0f, 0f, 3f);
        lWind.WindStrength = 4f;

        // 150 frames make the 2.5 seconds below, so each step advances 1/60 s.
        EngineLoop.Step(150);

        // 2.5 s over a 2 s cycle is a quarter of the way round.
        Assert.Equal(0.25f, Shader.GetGlobalFloat("FFR_WindMod"), 3);
        // The inverse of PhaseDistance 50 is 1 / 50 = 0.02.
        Assert.Equal(0.02f, Shader.GetGlobalFloat("FFR_InversePhaseDistance"), 5);
        // The direction (0, 0, 3) is scaled to length WindStrength 4, giving (0, 0, 4) with w 0.
        Assert.Equal(new Vector4(0f, 0f, 4f, 0f), Shader.GetGlobalVector("FFR_WindStrengthVector"));

        lWind.Duration = 0f;
        lWind.PhaseDistance = 0f;
        EngineLoop.Step(30);
        // With Duration 0 the phase holds at 0.25, and PhaseDistance 0 gives an inverse of 0, not
        // infinity.
        Assert.Equal(0.25f, Shader.GetGlobalFloat("FFR_WindMod"), 3);
        Assert.Equal(0f, Shader.GetGlobalFloat("FFR_InversePhaseDistance"));
    }

    [Fact]
    public void SkyQuad_BuildsAStrip_AndColoursItFromTheGradientOnTheNextFrame()
    {
        GameObject lObject = new GameObject("Sky");
        lObject.SetActive(false);
        SkyQuad lSky = lObject.AddComponent<SkyQuad>().Set("verticalSteps", 4).Set("gradient", new Gradient());
        lObject.SetActive(true);
        Mesh lMesh = lObject.GetComponent<MeshFilter>().sharedMesh;
        // verticalSteps 4 gives 5 rows of 2 vertices, 10 in all, and 4 quads of 2 triangles, 4 × 2
        // × 3 = 24 indices.
        Assert.Equal(10, lMesh.vertexCount);
        Assert.Equal(24, lMesh.triangles.Length);

        Gradient lGradient = new Gradient();
        lGradient.SetKeys(new[] { new GradientColorKey(Color.black, 0f), new GradientColorKey(Color.white, 1f) }, new[] { new GradientAlphaKey(1f, 0f) });
        lSky.SetGradient(lGradient);
        // SetGradient does not recolour at once; the previous white stays until the next frame.
        Assert.Equal(Color.white, lMesh.colors[0]);
        EngineLoop.Step();

        Color[] lColours = lMesh.colors;
        Assert.Equal(Color.black, lColours[0]);
        // Vertices pair up per row, so 4 and 5 share a colour. Row 2 of rows 0 to 4 sits at 2 / 4
        // = 0.5 of the black-to-white gradient, and vertex 9 on row 4 is white.
        Assert.Equal(lColours[4], lColours[5]);
        Assert.Equal(0.5f, lColours[4].r, 3);
        Assert.Equal(Color.white, lColours[9]);
    }

    [Fact]
    public void ScreenReduction_RendersToAReducedBufferChosenInMoonBug()
    {
        Camera lCamera = new GameObject("Main Camera").AddComponent<Camera>();
        GameObject lUpscale = new GameObject("Upscale");
        FFScreenReduction lReduction = lCamera.gameObject.AddComponent<FFScreenReduction>();
        lReduction.Set("m_Target", lUpscale.AddComponent<FFScreenReductionUpscale>().Set("m_ReducedBuffer", lReduction));
        MoonBug.Function lEntry = MoonBugEntry("Resolution: ");
        // The entry is registered as soon as the component is added, starting at Full.
        Assert.Equal("Resolution: Full", lEntry.m_Label);

        MoonBugEntry("Resolution: ").m_Callback();
        EngineLoop.Step();
        Assert.Equal("Resolution: Half", MoonBugEntry("Resolution: ").m_Label);
        // At Half, the camera renders into the reduction's point-filtered buffer at half the
        // screen width, and the Upscale object is shown.
        Assert.Equal(Screen.width / 2, lCamera.targetTexture.width);
        Assert.Equal(FilterMode.Point, lCamera.targetTexture.filterMode);
        Assert.Same(lReduction.Buffer, lCamera.targetTexture);
        Assert.True(lUpscale.activeSelf);

        // With the camera off, full resolution comes back.
        lCamera.enabled = false;
        EngineLoop.Step();
        // Disabling the camera clears its target texture and hides the Upscale object.
        Assert.Null(lCamera.targetTexture);
        Assert.False(lUpscale.activeSelf);

        // Half, Quater, Eighth, Sixteenth, then round to Full.
        for (int i = 0; i < 4; i++)
        {
            MoonBugEntry("Resolution: ").m_Callback();
        }
        Assert.Equal("Resolution: Full", MoonBugEntry("Resolution: ").m_Label);
    }

    [Fact]
    public void CollisionDraw_CyclesItsModeFromMoonBug_AndColoursByLayerAndTag()
    {
        Camera lCamera = new GameObject("Main Camera").AddComponent<Camera>();
        lCamera.farClipPlane = 100f;
        CollisionDraw lDraw = lCamera.gameObject.AddComponent<CollisionDraw>();
        Color lPlayerColour = new Color(0f, 1f, 0f, 1f);
        // Layer 20 with tag Player gets green; OnAfterDeserialize is called by hand so the
        // settings take effect as they would after loading.
        lDraw.Set("m_Settings", new[] { new CollisionDraw.ColliderSettings(20, "Player", lPlayerColour) });
        lDraw.OnAfterDeserialize();
        BoxCollider lBox = new GameObject("Player").AddComponent<BoxCollider>();
        lBox.gameObject.layer = 20;
        lBox.tag = "Player";
        lBox.transform.position = new Vector3(0f, 0f, 10f);

        MoonBug.Function lEntry = MoonBugEntry("Collision Debug: ");
        Assert.Equal("Collision Debug: Off", lEntry.m_Label);
        lEntry.m_Callback();
        Assert.Equal("Collision Debug: Opaque", MoonBugEntry("Collision Debug: ").m_Label);

        EngineLoop.Step();
        // The opaque material is private, so reflection reads it to check that it took the Player
        // colour.
        Material lOpaque = (Material)typeof(CollisionDraw).GetField("m_MaterialOpaque", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(lDraw);
        Assert.Equal(lPlayerColour, lOpaque.color);
        // Opaque mode leaves GL wireframe off.
        Assert.False(GL.wireframe);

        // Six more presses run through every mode and back to Off.
        for (int i = 0; i < 6; i++)
        {
            MoonBugEntry("Collision Debug: ").m_Callback();
        }
        // One press plus six makes seven, the number of modes counting Off.
        Assert.Equal("Collision Debug: Off", MoonBugEntry("Collision Debug: ").m_Label);
    }

    #endregion
    #region pure helpers

    [Fact]
    public void Motions_StartAtTheirVelocity_AndEndAtOne()
    {
        Motion lCubic = new MotionCubic(0f);
        Motion lQuadratic = new MotionQuadratic(0.5f);

        // Smoothstep: 3t^2 - 2t^3; clamped outside 0..1.
        Assert.Equal(0.5f, lCubic.Get(0.5f), 5);
        // 3 × 0.2^2 - 2 × 0.2^3 = 0.12 - 0.016 = 0.104.
        Assert.Equal(0.104f, lCubic.Get(0.2f), 5);
        Assert.Equal(1f, lCubic.Get(3f));
        Assert.Equal(0f, lCubic.GetVelocity(1f), 5);
        // The velocity 6t - 6t^2 is 1.5 at t 0.5 and 0 at t 1.
        Assert.Equal(1.5f, lCubic.GetVelocity(0.5f), 5);
        // The quadratic values fit vt + (1 - v)t^2 with start velocity v 0.5: at t 0.5 it gives
        // 0.25 + 0.125 = 0.375, and the slope at 1 is 0.5 + 1 = 1.5.
        Assert.Equal(0.375f, lQuadratic.Get(0.5f), 5);
        Assert.Equal(1.5f, lQuadratic.GetVelocity(1f), 5);
        Assert.Equal(0f, lQuadratic.Get(-1f));
    }

    [Fact]
    public void RandomWeightedSelect_PicksByRunningWeight_AndSkipsZeroWeights()
    {
        float[] lWeights = { 1f, 0f, 3f };
        // Weights total 4: 0.5 scales to 2, past index 0's running sum of 1, so index 2 is picked.
        Assert.Equal(2, lWeights.RandomWeightedSelect(0.5f, w => w));
        // 0 is below the first running sum of 1, so index 0 is picked.
        Assert.Equal(0, lWeights.RandomWeightedSelect(0f, w => w));
        // 0.25 scales to 1, which equals index 0's sum and is not below it; index 1 weighs 0 and
        // is skipped, giving 2.
        Assert.Equal(2, new List<float>(lWeights).RandomWeightedSelect(0.25f, w => w));
        // The ICollection overload reads weights by index through the lambda; 0.3 × 4 = 1.2 lands
        // in index 2.
        Assert.Equal(2, ((System.Collections.ICollection)lWeights).RandomWeightedSelect(0.3f, i => lWeights[i]));
        // 1 scales to the full total of 4, which no running sum exceeds, so the result is -1;
        // all-zero weights also give -1.
        Assert.Equal(-1, lWeights.RandomWeightedSelect(1f, w => w));
        Assert.Equal(-1, new float[] { 0f, 0f }.RandomWeightedSelect(0.5f, w => w));
    }

    [Fact]
    public void GeometryHelpers_MatrixRotation_PlaneSides_AndSignedAngle()
    {
        // Turns of 170, 175 and 180 degrees are included alongside a general one, each checked to
        // within 0.01 degrees.
        foreach (Vector3 lEuler in new[] { new Vector3(10f, 20f, 30f), new Vector3(0f, 180f, 0f), new Vector3(170f, 0f, 0f), new Vector3(0f, 0f, 175f) })
        {
            Quaternion lRotation = Quaternion.Euler(lEuler);
            Assert.True(Quaternion.Angle(lRotation, Matrix4x4.TRS(Vector3.one, lRotation, Vector3.one).GetRotation()) < 0.01f);
        }

        Plane lGround = new Plane(Vector3.up, 0f);
        // A unit box at the origin spans y -0.5 to 0.5 and crosses the plane; centred at y 2, it
        // spans 1.5 to 2.5 and does not.
        Assert.True(lGround.IntersectsBounds(new Bounds(Vector3.zero, Vector3.one)));
        Assert.False(lGround.IntersectsBounds(new Bounds(new Vector3(0f, 2f, 0f), Vector3.one)));
        // An empty point set counts as all on one side.
        Assert.True(lGround.SameSide(new Vector3[0]));
        // Forward to right about up is +90 degrees; right to forward is -90.
        Assert.Equal(90f, Vector3Utilities.SignedAngle(Vector3.forward, Vector3.right, Vector3.up), 3);
        Assert.Equal(-90f, Vector3Utilities.SignedAngle(Vector3.right, Vector3.forward, Vector3.up), 3);
    }

    [Fact]
    public void JSONDictHelper_ReadsNumbersAndFlags_AndReportsMissingRequiredKeys()
    {
        Dictionary<string, object> lDict = (Dictionary<string, object>)BrivaRo.MiniJSON.Json.Deserialize("{\"Hours\":2.9,\"Runs\":3,\"On\":true,\"Name\":\"x\"}");
        int lHours = 0;
        float lRuns = 0f;
        bool lOn = false;
        string lName = null;
        Assert.True(JSONDictHelper.SafeTryGet(lDict, "Hours", ref lHours, true));
        Assert.True(JSONDictHelper.SafeTryGet(lDict, "Runs", ref lRuns, true));
        Assert.True(JSONDictHelper.SafeTryGet(lDict, "On", ref lOn, true));
        Assert.True(JSONDictHelper.SafeTryGet(lDict, "Name", ref lName, true));
        // 2.9 read into an int gives 2, so it is truncated rather than rounded; the whole number 3
        // reads into a float as 3.
        Assert.Equal(2, lHours);
        Assert.Equal(3f, lRuns);
        Assert.True(lOn);
        Assert.Equal("x", lName);
        // A null value falls back to the default of 5.
        Assert.Equal(5f, JSONDictHelper.GetAsFloat(null, 5f));

        bool lResult = true;
        // A missing required key writes an error line to Console and returns false; when the key
        // is not required, nothing is written.
        Assert.Contains("[Error] Expected dictionary to have key: Missing", ToolsTestsLog(() => lResult = JSONDictHelper.SafeTryGet(lDict, "Missing", ref lHours, true)));
        Assert.False(lResult);
        Assert.Equal(string.Empty, ToolsTestsLog(() => JSONDictHelper.SafeTryGet(lDict, "Missing", ref lHours, false)));
    }

    [Fact]
    public void TimespanExtension_FormatsCountdownsAndAges()
    {
        // 1 day and 2 hours show as 26 hours in the countdown form.
        Assert.Equal("26:03:04", new TimeSpan(1, 2, 3, 4).ToReadableString());
        // Under a day, the days form shows hours, minutes and seconds.
        Assert.Equal("02:03:04", new TimeSpan(0, 2, 3, 4).ToReadableStringWithDays());
        // 730 days give an age of 730 / 365 = 2.
        Assert.Equal("2", TimeSpan.FromDays(730).ToReadableAgeString());
        // 3.5 days and 30 hours show as whole days, 3 and 1, through the plural and singular
        // localised formats.
        Assert.Equal(string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Days), 3), TimeSpan.FromDays(3.5).ToReadableStringWithDays());
        Assert.Equal(string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Day), 1), TimeSpan.FromHours(30).ToReadableStringWithDays());
    }

    [Fact]
    public void YieldTimer_YieldsOnceItsBudgetIsSpent()
    {
        // Time 0 is ForceYield's marker, so the clock runs a frame first, as it has in any game.
        EngineLoop.Step();
        // A budget of 0.05 s at 1/60 s per frame runs out after three frames: 0.033 s has passed
        // after two, 0.05 after three.
        YieldTimer lTimer = new YieldTimer(0.05f);
        Assert.False(lTimer.IsRealtime);
        Assert.False(lTimer.ShouldYield());
        EngineLoop.Step(2);
        Assert.False(lTimer.ShouldYield());
        EngineLoop.Step();
        Assert.True(lTimer.ShouldYield());
        // ResumedFromYield starts the budget again from now.
        lTimer.ResumedFromYield();
        Assert.False(lTimer.ShouldYield());

        YieldTimer lCopy = lTimer.Copy();
        lTimer.ForceYield();
        Assert.True(lTimer.ShouldYield());
        // The copy keeps its own state, so forcing the original leaves it unaffected.
        Assert.False(lCopy.ShouldYield());
        Assert.True(YieldTimer.AlwaysYield.ShouldYield());
        Assert.False(YieldTimer.NeverYield.ShouldYield());
    }

    #endregion
}
