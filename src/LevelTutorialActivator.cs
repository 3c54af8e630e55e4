/*
 * Shows a tutorial popup through the UI manager unless the current level is already complete, then
 * pops it after m_TimeUntilDismiss real-time seconds. The callback handed to the popup stops that
 * pending dismissal by name.
 */
using ZenveVio;
using ZenveVio.UI;
using Game.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class LevelTutorialActivator : MonoBehaviour
{
    [SerializeField]
    private GameObject m_TutorialImage;

    [HideInInspector]
    [SerializeField]
    private string m_TextEnum;

    [SerializeField]
    private float m_TimeUntilDismiss;

    [SerializeField]
    private bool m_ShowText;

    public void TurnOnTutorialPopup()
    {
        // A null level field skips the completion check, so the popup still shows.
        if (SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField != null && SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField.PersistentData.LevelComplete)
        {
            return;
        }

        TutorialPopup lPopup = SingletonMonoBehaviour<UIManager>.Instance.Push<TutorialPopup>();
        float lTimescale = Time.timeScale;
        string lTutorialText = string.Empty;
        if (m_ShowText)
        {
            lTutorialText = Singleton<LocalisationManager>.Instance.GetLocalisation(m_TextEnum);
        }

        // Text stays empty when m_ShowText is off; the image is passed either way.
        lPopup.InitialSetup(lTutorialText, m_TutorialImage, delegate
                                                                {
                                                                    base.StopCoroutine("DismissPopup");
                                                                });

        // Started by name so that StopCoroutine("DismissPopup") in the popup callback can find and
        // cancel it.
        StartCoroutine("DismissPopup", lTimescale);
    }

    private IEnumerator DismissPopup(float lTimescale)
    {
        // Real-time wait, so the delay still runs out even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(m_TimeUntilDismiss);
        SingletonMonoBehaviour<UIManager>.Instance.Pop();
    }
}
