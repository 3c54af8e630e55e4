using System;
using System.IO;
using BrivaRo.FFBundleManager;
using UnityEngine;
using Xunit;

public class ToolsTests
{
    public ToolsTests()
    {
        EngineLoop.Reset();
    }

    // What Debug printed while lAction ran.
    internal static string Logged(Action lAction)
    {
        TextWriter lOut = Console.Out;
        StringWriter lCapture = new StringWriter();
        // Console.Out is put back in finally, so an action that throws still leaves later output
        // going to the original writer.
        Console.SetOut(lCapture);
        try { lAction(); }
        finally { Console.SetOut(lOut); }
        return lCapture.ToString();
    }

    [Fact]
    public void MoonbugLogHandler_CarriesAFailedBundleLoadToMoonBug()
    {
        AssetBundleManager lBundles = new GameObject("Bundles").AddComponent<AssetBundleManager>();
        lBundles.logHandler = new MoonbugLogHandler();
        // No bundle named "hat" can be downloaded, so after two frames the handler has passed an
        // error to MoonBug.
        lBundles.LoadAssetAsync("hat", "outfit", typeof(GameObject), 1, null);
        EngineLoop.Step(2);

        // Only the newest entry is checked, so entries logged earlier in the run do not affect the
        // result.
        MoonBug.Entry lEntry = MoonBug.Entries[MoonBug.Entries.Count - 1];
        Assert.Equal(LogType.Error, lEntry.m_Type);
        Assert.Contains("Bundle hat could not be downloaded", lEntry.m_Message);
    }

    [Fact]
    public void NaughtyListHelper_LoadsTheShippedListAndMatchesWholeWords()
    {
        NaughtyListHelper lHelper = new GameObject("NaughtyList").AddComponent<NaughtyListHelper>();
        EngineLoop.Step(2);

        // Matching ignores case and surrounding spaces; the word found comes back lowercased.
        // "Scunthorpe crappy" passes because a listed word inside a longer word is not a match.
        Assert.True(lHelper.IsOnNaughtyList(" Bastard "));
        Assert.Equal("bastard", lHelper.CheckForNaughtyWords("big BASTARD bob"));
        Assert.False(lHelper.IsOnNaughtyList("Scunthorpe crappy"));
    }

    [Fact]
    public void RunValidationCatchMultiple_ReportsEveryFailingTrigger()
    {
        TriggerRenderTransition lGood = new GameObject("Good").AddComponent<TriggerRenderTransition>();
        // Layer 14 is what lets Good pass; Bad1 and Bad2 stay on the default layer and fail.
        // Validation keeps going past the first failure, logs each one with its Source name, and
        // returns false if any failed.
        lGood.gameObject.layer = 14;
        TriggerRenderTransition lBad1 = new GameObject("Bad1").AddComponent<TriggerRenderTransition>();
        TriggerRenderTransition lBad2 = new GameObject("Bad2").AddComponent<TriggerRenderTransition>();

        bool lPassed = true;
        string lLog = Logged(() => lPassed = ValidationUtility.RunValidationCatchMultiple(lBad1, lGood, lBad2));

        Assert.False(lPassed);
        Assert.Contains("Source:Bad1", lLog);
        Assert.Contains("Source:Bad2", lLog);
        Assert.True(ValidationUtility.RunValidationCatchMultiple(lGood));
    }

    [Fact]
    public void CheckMissingMeshes_NamesEveryEmptyMesh()
    {
        GameObject lModel = new GameObject("Model");
        // Body has a three-vertex mesh and passes; Hat's filter has no mesh. Cape is counted even
        // though it is inactive, giving 2 missing, with the names joined by trailing ", ".
        lModel.Child<MeshFilter>("Body").sharedMesh = new Mesh { vertices = new Vector3[3] };
        lModel.Child<MeshFilter>("Hat");
        lModel.Child<SkinnedMeshRenderer>("Cape").gameObject.SetActive(false);

        ValidationException lError = Assert.Throws<ValidationException>(() => ValidationUtility.CheckMissingMeshes(lModel));

        Assert.Contains("Missing meshes: 2 on model: Model", lError.Message);
        Assert.Contains("Hat, Cape, ", lError.Message);
        Assert.Same(lModel, lError.sourceObject);
    }

    [Fact]
    public void AnimateUVs_ScrollsItsOwnMaterialAndWraps()
    {
        Material lShared = new Material(Shader.Find("Standard"));
        MeshRenderer lRenderer = new GameObject("Water").AddComponent<MeshRenderer>();
        lRenderer.sharedMaterial = lShared;
        AnimateUVs lUVs = lRenderer.gameObject.AddComponent<AnimateUVs>();
        lUVs.SetSpeed(new Vector2(0.6f, -0.3f));

        EngineLoop.Step(120);

        // Two seconds: x ran to 1.2 and wrapped to 0.2; y is -0.6. The bump map follows.
        Vector2 lOffset = lUVs.targetMaterial.GetTextureOffset("_MainTex");
        Assert.Equal(0.2f, lOffset.x, 0.001f);
        Assert.Equal(-0.6f, lOffset.y, 0.001f);
        Assert.Equal(lOffset, lUVs.targetMaterial.GetTextureOffset("_BumpMap"));
        // The shared material stays at zero, so AnimateUVs scrolls its own material instance
        // rather than the one other renderers may share.
        Assert.Equal(Vector2.zero, lShared.GetTextureOffset("_MainTex"));
    }

    [Fact]
    public void FxMath_SinAndCos_FollowTheTableBetweenWholeDegrees()
    {
        // The angles are in radians, including values past pi and a negative one. The 0.003
        // tolerance allows for interpolating between table entries.
        foreach (float lAngle in new[] { 0.3f, 0.5236f, 1.0f, 2.5f, 4.0f, -5.5f })
        {
            Assert.Equal(Mathf.Sin(lAngle), FxMath.ToFloat(FxMath.Sin(FxMath.ToFixed(lAngle))), 0.003f);
            Assert.Equal(Mathf.Cos(lAngle), FxMath.ToFloat(FxMath.Cos(FxMath.ToFixed(lAngle))), 0.003f);
        }
    }
}
