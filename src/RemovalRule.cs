/*
 * Activates or deactivates listed GameObjects and enables or disables listed MonoBehaviours, based
 * on up to three optional filters. The filters are day or night from GeneratedTrackManager, device
 * performance level from PerformanceDetector, and the running platform. They are checked in that
 * order, and once one matches, the later ones are skipped. On a match every listed item is turned
 * off; otherwise all of them are turned back on.
 */
using UnityEngine;
using System.Collections;
using AdvancedInspector;

/// <summary>
/// Used to Specify a component or gameobject which should be displayed only under specific
/// setting conditions
/// </summary>
[AdvancedInspector.AdvancedInspector(true, true)]
public class RemovalRule : MonoBehaviour 
{
    [SerializeField]
    [Inspect]
    private GameObject[] m_RemovalItems;

    [SerializeField]
    [Inspect]
    private MonoBehaviour[] m_RemovalComponents;

    public bool IsTimeFiltered
    {
        get { return m_FilterByTime; }
    }

    [SerializeField]
    [Group("Day/Night Filtering", 1, Expandable = true)]
    private bool m_FilterByTime;

    [SerializeField]
    [Inspect("IsTimeFiltered")]
    [Group("Day/Night Filtering")]
    private TIME_SETTING m_RemovalTime;

    public bool IsPerformanceFiltered
    {
        get { return m_FilterByPerformance; }
    }

    [SerializeField]
    [Group("Device Performance Filtering", 2, Expandable = true)]
    private bool m_FilterByPerformance;

    [SerializeField]
    [Inspect("IsPerformanceFiltered")]
    [Group("Device Performance Filtering")]
    private PerformanceDetector.PerformanceLevel m_BelowPerformanceIndex;

    public bool IsPlatformFiltered
    {
        get { return m_FilterByPlatform; }
    }

    [SerializeField]
    [Group("Platform Filtering", 3, Expandable = true)]
    private bool m_FilterByPlatform;

    [SerializeField]
    [Inspect("IsPlatformFiltered")]
    [Group("Platform Filtering")]
    private RuntimePlatform[] m_RemovalPlatforms;

	void OnEnable () 
    {
        CheckRemoval();
	}

    /// <summary>
    /// Evaluated all conditions on the object and decides if it should be
    /// active or not.
    /// </summary>
    [Inspect]
    void CheckRemoval()
    {
        // Starts as keep; the final loops apply its inverse to every listed item.
        bool lRemove = false;
        

        //CHECK TIME FILTERING
        if (IsTimeFiltered)
        {
            // While the track manager singleton is absent, the time filter counts as no match.
            if (SingletonMonoBehaviour<GeneratedTrackManager>.Instance != null)
            {
                // Removal happens when the chosen setting equals the current time: Day removes
                // during the day, Night at night.
                if ((m_RemovalTime == TIME_SETTING.Day && (SingletonMonoBehaviour<GeneratedTrackManager>.Instance.Day)) ||
                    (m_RemovalTime == TIME_SETTING.Night && (SingletonMonoBehaviour<GeneratedTrackManager>.Instance.Day == false)))
                {
                    lRemove = true;
                }
            }
        }

        //CHECK PERFORMANCE FILTERING
        if (!lRemove && IsPerformanceFiltered)
        {
            if (SingletonMonoBehaviour<PerformanceDetector>.Instance != null)
            {
                // This is an inclusive comparison of enum values, so a device exactly at
                // m_BelowPerformanceIndex also triggers removal.
                if (SingletonMonoBehaviour<PerformanceDetector>.Instance.performanceLevel <= m_BelowPerformanceIndex)
                {
                    lRemove = true;
                }
            }
        }

        //CHECK PLATFORM FILTERING
        if (!lRemove && IsPlatformFiltered && m_RemovalPlatforms != null)
        {
            // One listed platform equal to Application.platform is enough; a null or empty list
            // never matches.
            for (int i = 0; i < m_RemovalPlatforms.Length; ++i)
            {
                if (Application.platform == m_RemovalPlatforms[i])
                {
                    lRemove = true;
                    break;
                }
            }
        }

        //PROCESS RESULTS
        if (m_RemovalItems != null)
        {
            // Null entries are skipped; SetActive(!lRemove) also reactivates items when no filter
            // matches.
            for (int i = 0; i < m_RemovalItems.Length; ++i)
            {
                if (m_RemovalItems[i] != null)
                {
                    m_RemovalItems[i].SetActive(!lRemove);
                }
            }
        }


        if (m_RemovalComponents != null)
        {
            for (int i = 0; i < m_RemovalComponents.Length; ++i)
            {
                if (m_RemovalComponents[i] != null)
                {
                    // Only the component's enabled flag changes; its GameObject stays as it is.
                    m_RemovalComponents[i].enabled = !lRemove;
                }
            }
        }
    }

    /// <summary>
    /// This is used only for the Level Designer as we need a way to
    /// replicate the behavior that happens on OnEnable, but also Forced.
    /// </summary>
    public void Editor_ForcedReload()
    {
        CheckRemoval();
    }

    /// <summary>
    /// When run as a coroutine, it polls every 0.25 seconds until the GeneratedTrackManager
    /// singleton exists, then reruns the full check.
    /// </summary>
    IEnumerator RetryRemoval()
    {
        while (SingletonMonoBehaviour<GeneratedTrackManager>.Instance == null)
        {
            yield return new WaitForSeconds(0.25f);
        }

        CheckRemoval();
    }

    private enum TIME_SETTING
    {
        Day, Night
    }
}
