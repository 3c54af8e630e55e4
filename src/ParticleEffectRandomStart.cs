/*
 * Starts each assigned particle system at a random point within its duration, skipping null
 * entries, then disables itself so Start's work is done only once.
 */
using UnityEngine;

public class ParticleEffectRandomStart : MonoBehaviour 
{
	[SerializeField]
	ParticleSystem[] m_Particles = null;
	
	void Start()
	{
		if (m_Particles != null)
		{
			for (int i = 0; i < m_Particles.Length; ++i)
			{
				if (m_Particles[i] != null)
				{
					m_Particles[i].time = Random.Range(0f, m_Particles[i].duration);
				}
			}
		}
		
		this.enabled = false;
	}
}
