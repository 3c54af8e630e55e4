/*
 * On Awake, keeps this object active only when m_Google is set and deactivates it otherwise.
 */
using UnityEngine;

public class PlatformRequirement : MonoBehaviour
{
	[SerializeField]
	private bool m_ChinaSafe;
	[SerializeField]
    private bool m_Google;
    [SerializeField]
    private bool m_iOS;
    [SerializeField]
    private bool m_WebPlayer;

    private void Awake()
    {
        gameObject.SetActive( m_Google );
    }
}
