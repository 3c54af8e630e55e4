/*
 * Tests PerformanceDetector and the components that read its level, each starting from a reset
 * engine loop, a User and a detector with a LOW fallback. One test feeds a JSON config whose
 * entries filter on device specs and checks the first match's settings are applied and saved.
 * Another presses a debug console entry to override the level. A third checks that threshold and
 * removal components act on the current level when they start.
 */
using UnityEngine;
using Xunit;
using Level = PerformanceDetector.PerformanceLevel;

public class PerformanceTests
{
    readonly PerformanceDetector m_Detector;

    public PerformanceTests()
    {
        EngineLoop.Reset();
        new GameObject("User").AddComponent<User>();
        m_Detector = new GameObject("PerformanceDetector").AddComponent<PerformanceDetector>();
        m_Detector.fallbackSetting = new PerformanceDetector.Settings { performance = Level.LOW, qualityLevel = 0, lodBias = 1f };
    }

    // A bare object holding lComponent, set up before it wakes, as a scene would load it.
    static T Build<T>(string lName, params object[] lFields) where T : Component
    {
        // The object stays inactive while fields are set, so the component wakes only at
        // SetActive(true), already holding its values.
        GameObject lObject = new GameObject(lName);
        lObject.SetActive(false);
        T lComponent = lObject.AddComponent<T>();
        // lFields holds name/value pairs: ("_mode", X, "data", Y) sets two fields, so i steps by
        // two.
        for (int i = 0; i < lFields.Length; i += 2)
        {
            lComponent.Set((string)lFields[i], lFields[i + 1]);
        }
        lObject.SetActive(true);
        return lComponent;
    }

    [Fact]
    public void CalculatePerformanceLevel_AppliesTheFirstConfigMatchingTheDevice()
    {
        // With this year class, the test expects the Android entry filtered on 2013 to match and
        // yield MEDIUM.
        PlayerPrefs.SetInt("YearClass", 2014);
        // Two children are added so the final count of zero shows that every child is removed, not
        // just one.
        m_Detector.gameObject.Child<Transform>("Probe1");
        m_Detector.gameObject.Child<Transform>("Probe2");
        m_Detector._config = new TextAsset(@"{""d"":[
            {""filters"":[{""specs"":{""PLATFORM"":""IPhonePlayer""}}], ""settings"":{""PERFORMANCE_LEVEL"":""HIGH""}},
            {""filters"":[{""specs"":{""PLATFORM"":""Android"",""ANDROID_YEAR_CLASS"":2013}}],
             ""settings"":{""PERFORMANCE_LEVEL"":""MEDIUM"",""QUALITY_LEVEL"":2,""LOD_BIAS"":0.5,""TARGET_FRAMERATE"":30}},
            {""filters"":[{""specs"":{}}], ""settings"":{""PERFORMANCE_LEVEL"":""LOW""}}]}");
        // The -1 sentinel stays if completion is never reported.
        float lLodBiasWhenComplete = -1f;
        m_Detector.onDetectionComplete += () => lLodBiasWhenComplete = QualitySettings.lodBias;
        m_Detector.calculatePerformanceLevel();
        // Detection needs engine frames to finish, so two steps run before the checks.
        EngineLoop.Step(2);

        Assert.True(m_Detector.isComplete);
        // The last setting is applied before completion is told.
        Assert.Equal(0.5f, lLodBiasWhenComplete);
        Assert.Equal(Level.MEDIUM, m_Detector.performanceLevel);
        Assert.Equal("MEDIUM", PlayerPrefs.GetString("PERFORMANCE_LEVEL"));
        Assert.Equal(2, PlayerPrefs.GetInt("QUALITY_LEVEL"));
        Assert.Equal(0.5f, QualitySettings.lodBias);
        Assert.Equal(30, Application.targetFrameRate);
        // Detection done, the detector's children go: every one of them.
        Assert.Equal(0, m_Detector.transform.childCount);
    }

    [Fact]
    public void MoonBugToggle_OverridesTheLevelAndSavesItInUser()
    {
        // With no config set, the detector is expected to register a console entry labelled with
        // this automatic level.
        m_Detector.performanceLevel = Level.HIGH;
        m_Detector.calculatePerformanceLevel();
        int lId = -1;
        foreach (var lEntry in MoonBug.Functions)
        {
            // Max keeps the highest matching id if more than one entry carries this label.
            if (lEntry.Value.m_Label == "Performance: Auto(HIGH)") lId = System.Math.Max(lId, lEntry.Key);
        }

        // One press moves the entry from Auto(HIGH) to LOW, as the asserts below check.
        MoonBug.Functions[lId].m_Callback();

        Assert.Equal(Level.LOW, m_Detector.performanceLevel);
        Assert.Equal("Performance: LOW", MoonBug.Functions[lId].m_Label);
        int lSaved;
        Assert.True(User.Instance.GetSetting("PerfOverride", out lSaved));
        Assert.Equal((int)Level.LOW, lSaved);
    }

    [Fact]
    public void ThresholdAndRemovalRule_TakeAwayWhatTheTierCannotShow()
    {
        m_Detector.performanceLevel = Level.MEDIUM;
        GameObject lFoliage = new GameObject("Foliage");
        GameObject lRipples = new GameObject("Ripples");

        // HIGH is above the current MEDIUM, so this object is expected to be disabled.
        PerformanceThreshold lHighOnly = Build<PerformanceThreshold>("HighOnly", "_mode", PerformanceThreshold.Mode.DisableOnStart,
            "data", new PerformanceThresholdData { minimumLevel = Level.HIGH });
        // MEDIUM meets its minimum, so DestroyOnStart leaves it in place.
        PerformanceThreshold lMediumUp = Build<PerformanceThreshold>("MediumUp", "_mode", PerformanceThreshold.Mode.DestroyOnStart,
            "data", new PerformanceThresholdData { minimumLevel = Level.MEDIUM });
        Build<RemovalRule>("RuleMedium", "m_FilterByPerformance", true, "m_BelowPerformanceIndex", Level.MEDIUM, "m_RemovalItems", new[] { lFoliage });
        Build<RemovalRule>("RuleLow", "m_FilterByPerformance", true, "m_BelowPerformanceIndex", Level.LOW, "m_RemovalItems", new[] { lRipples });
        // One step lets the components run their start logic.
        EngineLoop.Step();

        Assert.False(lHighOnly.gameObject.activeSelf);
        Assert.True(lMediumUp != null && lMediumUp.gameObject.activeSelf);
        // A rule removes at and below its level.
        Assert.False(lFoliage.activeSelf);
        Assert.True(lRipples.activeSelf);
    }
}
