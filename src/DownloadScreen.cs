/*
 * Loading screen that swaps its hint text on a timer and reveals a skip button after a delay. The
 * delay is shorter once a skip has been recorded. ShowMenu starts the hint coroutine and schedules
 * the button by name, and HideMenu stops and cancels both by the same names.
 */
using System;
using System.Collections;
using UnityEngine;

public class DownloadScreen : LoadingScreenBase<DownloadScreen>
{
    [SerializeField]
    private float m_HintUpdateFreqSeconds = 7f;

    public GameObject m_SkipButtonRoot;

    [SerializeField]
    private float m_SkipButtonDelayFirstTime = 30f;

    [SerializeField]
    private float m_SkipButtonDelaySubsequent = 2f;

    public event Action OnSkipPressed;

    public override void ShowMenu()
    {
        base.ShowMenu();
        StartCoroutine("UpdateHint");
        // With defaults, the first showing waits 30 seconds; once the stored skip count is above
        // zero the wait is 2 seconds, and a missing setting keeps 30.
        float lDelay = m_SkipButtonDelayFirstTime;
        int lSkippedCount;
        if (SingletonMonoBehaviour<User>.Instance.GetSetting("DownloadScreen.SkippedCount", out lSkippedCount) &&
            lSkippedCount > 0)
        {
            lDelay = m_SkipButtonDelaySubsequent;
        }
        // Hidden before scheduling so every showing starts without the button.
        m_SkipButtonRoot.SetActive(false);
        Invoke("ShowSkipButtonCallback", lDelay);
        MoonBug.Log("[DownloadScreen] Skip button delay: " + lDelay);
    }

    public override void HideMenu()
    {
        base.HideMenu();
        StopCoroutine("UpdateHint");
        CancelInvoke("ShowSkipButtonCallback");
    }

    [ContextMenu("Skip")]
    public void SkipPressed()
    {
        // Skips are acted on and counted only while the screen is active.
        if (IsScreenActive)
        {
            OnSkipPressed();
            int lCount = SingletonMonoBehaviour<User>.Instance.IncrementSetting("DownloadScreen.SkippedCount");
        }
    }

    private IEnumerator UpdateHint()
    {
        while (true)
        {
            // Waits before the first swap, so the initial hint stays for a full interval.
            yield return new WaitForSeconds(m_HintUpdateFreqSeconds);

            if (m_HintLabel != null)
            {
                m_HintLabel.text = SingletonMonoBehaviour<HintManager>.Instance.GetHint();
            }
        }
    }

    private void ShowSkipButtonCallback()
    {
        m_SkipButtonRoot.SetActive(true);
    }
}
