/*
 * Keeps the Animation on this object stopped after each enable, then plays it once m_Delay seconds
 * of frame time have passed.
 */
using UnityEngine;

public class DelayAnimation : MonoBehaviour
{
    [SerializeField]
    private float m_Delay = 0;
	private Animation		m_Animation;

	private bool		m_Playing = false;
	private float		m_Duration = 0;

	private void OnEnable()
	{
		m_Animation = GetComponent<Animation>();
		// Resetting the timer here restarts the wait every time the object is re-enabled.
		m_Duration = 0;
		m_Playing = false;
		
		if(m_Animation)
		{			
			m_Animation.enabled = false;
			m_Animation.Stop();
		}
	}
	
	private void LateUpdate()
	{
		if(!m_Playing)
		{
			m_Duration += Time.deltaTime;
			if(m_Duration >= m_Delay)
			{
				m_Playing = true;
				if(m_Animation)
				{
					m_Animation.enabled = true;
					m_Animation.Play();
				}
			}
		}
	}
}
