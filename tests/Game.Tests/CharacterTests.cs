/*
 * Exercises the character code on objects built by hand rather than loaded from a scene. The
 * constructor gives a CharacterManager one character entry whose prefabs sit under an inactive
 * parent, and Character assembles a standalone CharacterHandler with face bone, textures,
 * materials and animation. Each test advances time with EngineLoop.Step, then checks the preview's
 * name and failed outfit load, the face textures the bone's scale selects and the blink timing, or
 * the order of idle twitches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrivaRo.FFBundleManager;
using UnityEngine;
using Xunit;

public class CharacterTests
{
    /// <summary>
    /// Only the preview test calls it; the other tests build their handler with Character.
    /// </summary>
    readonly CharacterManager m_Manager;

    public CharacterTests()
    {
        EngineLoop.Reset();
        new GameObject("User").AddComponent<User>();
        new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();

        // The prefabs a CharacterData entry points at, kept out of play as assets are.
        GameObject lPrefabs = new GameObject("Prefabs");
        lPrefabs.SetActive(false);
        CharacterManager.CharacterData lMiderel = new CharacterManager.CharacterData();
        lMiderel.m_CharacterBase = lPrefabs.Child<CharacterHandlerMiderel>("Miderel").gameObject;
        lMiderel.m_AnimationManager = lPrefabs.Child<AnimationManager>("MiderelAnimations").gameObject;

        GameObject lObject = new GameObject("CharacterManager");
        // The object stays inactive until its camera, character list and FaceUV child are set,
        // because Unity runs Awake on a component added to an inactive object only once the object
        // is activated.
        lObject.SetActive(false);
        m_Manager = lObject.AddComponent<CharacterManager>();
        m_Manager.m_AvatarCamera = lObject.Child<Camera>("AvatarCamera");
        m_Manager.Set("m_CharacterList", new[] { lMiderel });
        // The child's name matches the m_UVRefrenceName that Character gives each handler.
        lObject.Child<Transform>("FaceUV").gameObject.SetActive(false);
        lObject.SetActive(true);
    }

    // A character model as its prefab holds it: face bone, skin, animation and face textures.
    static CharacterHandler Character(Vector3 lFaceScale)
    {
        GameObject lObject = new GameObject("Character");
        lObject.SetActive(false);
        CharacterHandler lHandler = lObject.AddComponent<CharacterHandler>();
        lHandler.m_FaceBoneTransform = lObject.Child<Transform>("FaceBone");
        lHandler.m_FaceBoneTransform.localScale = lFaceScale;
        lHandler.m_SkinnedMeshRenderer = lObject.AddComponent<SkinnedMeshRenderer>();
        lHandler.m_Face = new Texture2D(1, 1);
        // Three eye and three mouth textures, indexed by what the face bone's scale selects; eye 0
        // is the one a blink shows.
        lHandler.m_EyeTexture = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        lHandler.m_MouthTexture = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        lHandler.m_SegmentMaterial = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
        // Min equal to max fixes the durations at 0.5 s open and 0.1 s closed, so the blink test
        // can count exact frames.
        lHandler.m_EyesOpenMin = lHandler.m_EyesOpenMax = 0.5f;
        lHandler.m_EyesBlinkMin = lHandler.m_EyesBlinkMax = 0.1f;
        lHandler.m_UVRefrenceName = "FaceUV";
        lHandler.m_AnimationManager = lObject.AddComponent<AnimationManager>();
        lHandler.m_AnimationManager.m_Animation = lObject.AddComponent<Animation>();
        lObject.SetActive(true);
        return lHandler;
    }

    [Fact]
    public void InitUICharacter_BuildsThePreviewAndReportsTheOutfitLoad()
    {
        CharacterHandler lReported = null;
        // Starts true so that the false asserted below can only have come from the callback.
        bool lSuccess = true;
        CharacterHandlerMiderel lHandler = m_Manager.InitUICharacter("Outfit_Hat", (h, ok) => { lReported = h; lSuccess = ok; });

        Assert.Equal("UICharacter - Outfit_Hat ( Default )", lHandler.name);
        Assert.Same(lHandler.transform, lHandler.CharacterAnimationManager.transform.parent);

        // Console output is captured for the two frames and restored in finally, so a throwing
        // Step cannot leave it redirected.
        TextWriter lOut = Console.Out;
        StringWriter lLog = new StringWriter();
        Console.SetOut(lLog);
        try { EngineLoop.Step(2); }
        finally { Console.SetOut(lOut); }

        // No bundle server answers: the load fails, is logged, and the callback hears it once.
        Assert.Same(lHandler, lReported);
        Assert.False(lSuccess);
        Assert.False(lHandler.Loaded);
        Assert.Contains("OnItemLoadComplete = Bundle Outfit_Hat could not be downloaded", lLog.ToString());
    }

    [Fact]
    public void FaceBoneScale_PicksEyesAndMouth_AndBlinksCloseTheEyes()
    {
        CharacterHandler lHandler = Character(new Vector3(1f, 0.3f, 0.2f));
        Material[] lMaterials = lHandler.m_SegmentMaterial;

        // z 0.2 is eye 1, y 0.3 is mouth 2, drawn once the scale holds for a frame.
        EngineLoop.Step(2);
        Assert.Same(lHandler.m_EyeTexture[1], lMaterials[1].mainTexture);
        Assert.Same(lHandler.m_MouthTexture[2], lMaterials[2].mainTexture);
        Assert.Same(lHandler.m_Face, lMaterials[3].mainTexture);

        // Open for 0.5 s, then closed (eye 0) for 0.1 s, then back to the same eye.
        EngineLoop.Step(31);
        Assert.Same(lHandler.m_EyeTexture[0], lMaterials[1].mainTexture);
        EngineLoop.Step(6);
        Assert.Same(lHandler.m_EyeTexture[1], lMaterials[1].mainTexture);
    }

    [Fact]
    public void Twitches_PlayEveryTwitchOnceBeforeAnyRepeats()
    {
        CharacterHandler lHandler = Character(Vector3.one);
        Animation lAnimation = lHandler.m_AnimationManager.m_Animation;
        string[] lTwitches = { "Scratch", "Yawn", "Wave" };
        // Idle loops for 1 s and each twitch lasts 0.2 s; with m_MinTime and m_MaxTime both 0.1 s
        // the wait between twitches is fixed.
        lAnimation.AddClip(new AnimationClip { length = 1f, wrapMode = WrapMode.Loop }, "Idle");
        foreach (string lName in lTwitches)
        {
            lAnimation.AddClip(new AnimationClip { length = 0.2f }, lName);
        }
        lAnimation.Play("Idle");
        lHandler.Begin_Twitch(new TwitchInfo { m_IdleAnimation = "Idle", m_MinTime = 0.1f, m_MaxTime = 0.1f, m_TwitchList = lTwitches });

        List<string> lPlayed = new List<string>();
        string lLast = null;
        for (int i = 0; i < 150; i++)
        {
            EngineLoop.Step();
            // Array.Find gives null while only Idle plays; a name is recorded only when it differs
            // from the previous frame's, so one twitch spanning several frames counts once.
            string lNow = Array.Find(lTwitches, lAnimation.IsPlaying);
            if (lNow != null && lNow != lLast)
            {
                lPlayed.Add(lNow);
            }
            lLast = lNow;
        }

        // 150 frames is 2.5 s; the first two groups of three each holding all three names shows no
        // twitch repeats before the others have played.
        Assert.True(lPlayed.Count >= 6);
        Assert.Equal(lTwitches.Length, new HashSet<string>(lPlayed.GetRange(0, 3)).Count);
        Assert.Equal(lTwitches.Length, new HashSet<string>(lPlayed.GetRange(3, 3)).Count);
    }
}
