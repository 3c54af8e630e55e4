/*
 * Pulls the player model over m_Time seconds, along m_MoveCurve, from where it stood when Attract
 * was called to this object's position, then snaps it there and fires CompleteTrigger.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class AttractPlayer : MonoBehaviour {

    [SerializeField]
    private TriggerReceiver CompleteTrigger;
    [SerializeField]
    private float m_Time = 1.0f;
    [SerializeField]
    private AnimationCurve m_MoveCurve;

    private Vector3 m_StartPostion;
    private float m_Timer;
    private bool m_Attract;

    public void Attract()
    {
        m_StartPostion = SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position;
        m_Timer = 0.0f;
        m_Attract = true;
    }

    void Update()
    {
        if (m_Attract)
        {
            m_Timer += Time.deltaTime;

            if (m_Timer >= m_Time)
            {
                m_Attract = false;
                // The trigger fires before the final snap, within the same frame.
                CompleteTrigger.DoTrigger();

                SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position = transform.position;
            }
            else
            {
                // Normalised time is m_Timer / m_Time, so 0.5 s into a 2 s attract evaluates the
                // curve at 0.25; the target is read every frame, so an object that moves is
                // followed.
                SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position = Vector3.Lerp(m_StartPostion, transform.position, m_MoveCurve.Evaluate(1.0f/m_Time * m_Timer));
            }
        }
    }
}
