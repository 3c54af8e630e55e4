/*
 * Wraps the ParticleSystem on the same GameObject, and Play and Stop do nothing when none was
 * found; Play(true) also starts child systems.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
	private ParticleSystem m_Particles;

	// Use this for initialization
	void Awake ()
	{
		m_Particles = GetComponent<ParticleSystem>();
	}

	public void Play()
	{
		if(m_Particles == null)
		{
			return;
		}

		m_Particles.Play(true);
	}

	public void Stop()
	{
		if(m_Particles == null)
		{
			return;
		}

		m_Particles.Stop();
	}
}
