/*
 * Records when the latest session started as a tick count in a user setting. On start, and on
 * resume once User.Instance exists, a coroutine waits for User.Instance, then writes the current
 * time if no value is stored or more than m_MinimumIntervalMinutes have passed. m_LogActive stops
 * a second check from starting while one runs.
 */
using System;
using UnityEngine;

public class LastPlayedHelper : SingletonMonoBehaviour<LastPlayedHelper>
{
    private const string PREFS_KEY = "LastPlayHelperTick";
    private int m_MinimumIntervalMinutes = 5;

    private bool m_LogActive = false;

    private void Start()
    {
        if (!m_LogActive)
        {
            StartCoroutine(_RunCheck());
        }
    }

    private void OnApplicationPause(bool lPaused)
    {
        if (User.Instance != null && !lPaused && !m_LogActive)
        {
            StartCoroutine(_RunCheck());
        }
    }

    private System.Collections.IEnumerator _RunCheck()
    {
        m_LogActive = true;

        while (User.Instance == null)
        {
            yield return null;
        }

        long lPrefTick = 0;
        if (User.Instance.GetSetting(PREFS_KEY, out lPrefTick))
        {
            long l_diff = (DateTime.Now.Ticks - lPrefTick);
            // A DateTime tick is 100 ns, so a minute is 600,000,000 ticks; 5 minutes gives a
            // threshold of 3,000,000,000 ticks.
            if (l_diff > (m_MinimumIntervalMinutes * 600000000L))
            {
                User.Instance.SetSetting(PREFS_KEY, DateTime.Now.Ticks);
            }
            else
            {
                this.DebugLog("Time between sessions is under the threshold to be considerd a new session.");
            }
        }
        else
        {
            this.DebugLog("First launch detected, will caluclate session interval on next launch/resume.");
            User.Instance.SetSetting(PREFS_KEY, DateTime.Now.Ticks);
        }
        m_LogActive = false;
    }

    /// <summary>
    /// Trace: 0 or fewer minutes gives "Within 12 Hours"; 30 minutes (0.02 days) gives "Within 1
    /// Days"; 2000 minutes (1.39 days) gives "Within 2 Days"; 7 days or more gives "Greater than 1
    /// Week".
    /// </summary>
    private string _GetBucketForInterval(int lMinutes)
    {
        float l_hours = lMinutes / 60f;
        float l_days = l_hours / 24f;
        if (l_days <= 0 && l_hours <= 12)
        {
            return "Within 12 Hours";
        }

        if (l_days < 8)
        {
            for (int i = 1; i <= 7; i++)
            {
                if (l_days < i)
                {
                    return "Within " + i + " Days";
                }
            }
        }
        return "Greater than 1 Week";
    }

    private void DebugLog(string lMessage)
    {
        Debug.Log(string.Format("[SessionTime]{0}", lMessage));
    }
}
