/*
 * On Start, sets up metrics: MetricsManager is initialized in debug logging mode, a Flurry module
 * filtered to the four categories is registered, and the manager's object is parented under this
 * one. The static helpers send every event under the FlurryOnly category.
 */
using UnityEngine;
using System.Collections.Generic;
using BrivaRo.Metrics;

public class ValvadorMetrics : MonoBehaviour
{

    private const string FLURRY_KEY = ("YOUR_FLURRY_KEY");

    public const string CAT_FLURRY_ONLY = "FlurryOnly";
    public const string CAT_ECONOMY = "Economy";
    public const string CAT_GAMEPLAY = "GamePlay";
    public const string CAT_ADVERT = "Adverts";

    private List<string> ALL_CATS = new List<string>() { CAT_FLURRY_ONLY, CAT_ECONOMY, CAT_GAMEPLAY, CAT_ADVERT };

    void Start()
    {

        MetricsManager.Init(MetricsManager.LoggingMode.Debug);

        MetricsModule module = new FlurryAnalyticsModule();
        module.SetCategoryFilter(ALL_CATS);
        module.Init(new Dictionary<string, object>() { { FlurryAnalyticsModule.INIT_PARAM_KEY, FLURRY_KEY } });
        MetricsManager.AddModule(module);

        // put MetricsManager into this monoBehaviour gameobject 
        MetricsManager.Instance.transform.parent = this.transform;
    }

    /// <summary>
    /// lIsTimed changes only the debug text; the event itself is logged the same way.
    /// </summary>
    public static void LogEvent(string lEventName, bool lIsTimed = false)
    {
        MetricsManager.LogEvent(CAT_FLURRY_ONLY, lEventName);
        MoonBug.Log(string.Format("[Metrics] {0} {1}", lEventName, lIsTimed ? " Timed Begin..." : string.Empty));

    }
    /// <summary>
    /// Dictionary&lt;string,string&gt; does not convert to Dictionary&lt;string,object&gt;, so
    /// values are copied one by one. FlurryAnalyticsModule turns them back into strings. A null
    /// lParameters throws.
    /// </summary>
    public static void LogEventWithParameters(string lEventName, Dictionary<string, string> lParameters)
    {
        Dictionary<string, object> finalParams = new Dictionary<string, object>();
        foreach (string key in lParameters.Keys)
        {
            finalParams.Add(key, lParameters[key]);
        }
        MetricsManager.LogEvent(CAT_FLURRY_ONLY, lEventName, finalParams);
    }
}
