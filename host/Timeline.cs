// What a scene's timeline asset does at its end (no timeline assets ship): its activation track switches on an object
// whose game component (GoToPlanetNavigation, CockpitScannerEnded...) takes the next step when it is enabled.
using UnityEngine;
using UnityEngine.Playables;

public class TimelineEnd : MonoBehaviour
{
    public PlayableDirector m_Director;
    public GameObject m_Activate;

    bool m_Playing;

    /// <summary>Gives lDirector a timeline of lSeconds that ends by switching on a new inactive child carrying T.</summary>
    public static T Add<T>(PlayableDirector lDirector, float lSeconds) where T : MonoBehaviour
    {
        lDirector.duration = lSeconds;
        GameObject lStep = Build.Object(typeof(T).Name, lDirector);
        lStep.SetActive(false);
        TimelineEnd lEnd = Build.Add<TimelineEnd>(lDirector.gameObject);
        lEnd.m_Director = lDirector;
        lEnd.m_Activate = lStep;
        return Build.Add<T>(lStep);
    }

    void Update()
    {
        bool lPlaying = m_Director.state == PlayState.Playing;
        if (m_Playing && !lPlaying)
        {
            m_Activate.SetActive(false);
            m_Activate.SetActive(true);
        }
        m_Playing = lPlaying;
    }
}
