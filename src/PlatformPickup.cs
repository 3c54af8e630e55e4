/*
 * Shows its pickup object again every time the platform is enabled and hides it when OnCollect is
 * called; a null pickup is ignored.
 */
using UnityEngine;

public class PlatformPickup : MonoBehaviour 
{
    public GameObject m_Pickup;

	void OnEnable () {
        if(m_Pickup != null)
        {
            m_Pickup.SetActive(true);
        }
	}

    public void OnCollect()
    {
        if(m_Pickup != null)
        {
            m_Pickup.SetActive(false);
        }
    }
}
