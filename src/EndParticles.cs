/*
 * Stops this object's particle system once its renderer is no longer seen by any camera.
 */
using UnityEngine;

public class EndParticles : MonoBehaviour
{
    private ParticleSystem m_ParticleSystem;

    void Awake()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    void OnBecameInvisible()
    {
        if (m_ParticleSystem != null)
        {
            m_ParticleSystem.Stop();
        }
    }
}
