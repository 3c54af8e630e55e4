/*
 * Caches its own GameObject in Start and receives trigger-enter events from Unity.
 */
using UnityEngine;

public class MiderelCollisionDelegation : MonoBehaviour
{
    private GameObject m_GameObject;

    void Start()
    {
        m_GameObject = gameObject;
    }

    void OnTriggerEnter(Collider collider)
    {

    }
}
