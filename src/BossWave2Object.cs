/*
 * Couples a moving object to the BossWave2 fluid using only its horizontal position. Enabling and
 * disabling push a splash where the object stands. Each LateUpdate drags a line splash from the
 * last position to the current one, scaled by speed, and turns the object to face its movement.
 */
using UnityEngine;

public class BossWave2Object : MonoBehaviour
{
    [SerializeField]
    private BossWave2 m_BossWave;
    [SerializeField]
    private float m_Size;
    [SerializeField]
    private float m_Strength;
    [SerializeField]
    private float m_EmergeSplash = 15.0f;
    [SerializeField]
    private float m_DecendSplash = -40.0f;

    private Vector3 m_LastPosition;

    private void Awake()
    {
        m_LastPosition = transform.position;
        // Height is zeroed so only horizontal movement counts.
        m_LastPosition.y = 0.0f;
    }

    private void OnEnable()
    {
        m_LastPosition = transform.position;
        m_LastPosition.y = 0.0f;
        if (m_BossWave == null)
        {
            return;
        }

        if(m_EmergeSplash != 0.0f)
        {
            m_BossWave.Splash(new Vector2(m_LastPosition.x, m_LastPosition.z), 5.0f, m_EmergeSplash);
        }
    }

    private void OnDisable()
    {
        if (m_BossWave == null)
        {
            return;
        }

        if (m_DecendSplash != 0.0f)
        {
            m_BossWave.Splash(new Vector2(m_LastPosition.x, m_LastPosition.z), 5.0f, m_DecendSplash);
        }
    }

    private void LateUpdate()
    {
        if (m_BossWave == null)
        {
            return;
        }
        Vector3 pos = transform.position;
        pos.y = 0.0f;
        float velocity = Vector3.Distance(m_LastPosition, pos);
        // Speed in units per second, times 0.1; moving 0.2 units in 1/60 s gives 1.2, which is
        // clamped to 1. The 0.1 threshold means 1 unit per second.
        velocity = velocity * (1.0f / Time.deltaTime) * 0.1f;
        if (velocity > 0.1f)
        {
            if(pos != m_LastPosition)
            {
                // LookRotation needs a non-zero direction.
                transform.rotation = Quaternion.LookRotation(pos - m_LastPosition, Vector3.up);
            }
            float mag = Mathf.Clamp01(velocity);
            mag *= mag;
            m_BossWave.Splash(new Vector2(m_LastPosition.x, m_LastPosition.z), new Vector2(pos.x, pos.z), m_Size, mag * m_Strength);
        }
        // Stored every frame, so a slow frame does not add its distance to the next one.
        m_LastPosition = pos;
    }

    public void Splash(float lRadius, float lSplash)
    {
        if (m_BossWave == null)
        {
            return;
        }
        m_BossWave.Splash(new Vector2(transform.position.x, transform.position.z), lRadius, lSplash);
    }
}
