/*
 * Keeps one instance of a zone particle prefab under a chosen parent, and starts or stops its
 * particle system on request. Assigning the prefab destroys any previous instance and creates a
 * new one, and Awake does this for the serialized prefab.
 */
using UnityEngine;

public class ZoneParticlesController : SingletonMonoBehaviour<ZoneParticlesController>
{
    [SerializeField]
    GameObject m_ParticlePrefab = null;
    [SerializeField]
    Transform m_ParticleParent = null;

    GameObject m_PrefabInstance = null;

    public override void Awake()
    {
        base.Awake();
        // The setter has no equality check, so every assignment recreates the instance, even when
        // the prefab is the same.
        var tempPrefab = ParticlePrefab;
        ParticlePrefab = null;
        ParticlePrefab = tempPrefab;
    }

    public GameObject ParticlePrefab
    {
        get { return m_ParticlePrefab; }
        set
        {
            m_ParticlePrefab = value;

            if (m_PrefabInstance != null)
            {
                Destroy(m_PrefabInstance);
                m_PrefabInstance = null;
            }

            if (m_ParticlePrefab != null)
            {
                m_PrefabInstance = GameObject.Instantiate<GameObject>(m_ParticlePrefab);
                // A null parent leaves the instance at the scene root.
                m_PrefabInstance.transform.parent = m_ParticleParent;
                m_PrefabInstance.transform.localPosition = Vector3.zero;
                m_PrefabInstance.transform.localRotation = Quaternion.identity;
            }
        }
    }

    public void Play()
    {
        if (m_PrefabInstance == null)
            return;

        // Only the instance's root object is searched for a particle system; Play and Stop pass
        // true so that child systems are included.
        ParticleSystem tParticleSystem = m_PrefabInstance.GetComponent<ParticleSystem>();
        if (tParticleSystem == null)
        {
            Debug.LogError("[ZoneParticleController] Could not find particle system on zone particle prefab.");
            return;
        }

        tParticleSystem.Play(true);
    }

    public void Stop()
    {
        if (m_PrefabInstance == null)
            return;

        ParticleSystem tParticleSystem = m_PrefabInstance.GetComponent<ParticleSystem>();
        if (tParticleSystem == null)
        {
            Debug.LogError("[ZoneParticleController] Could not find particle system on zone particle prefab.");
            return;
        }

        tParticleSystem.Stop(true);
    }
}
