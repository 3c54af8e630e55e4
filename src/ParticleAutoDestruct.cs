using UnityEngine;
using System.Collections;

//Calls SetActive(false) on the selected game object when the particle system finished playing, in case this script is attached to a game object that might still be alive/relevant after the particle system has subsided.
[RequireComponent(typeof(ParticleSystem))]
public class ParticleAutoDestruct : MonoBehaviour
{
	/// <summary>
	/// When left empty, this object is the one that gets deactivated.
	/// </summary>
	public GameObject m_Parent;
	
	void OnEnable()
	{
        StartCoroutine("CheckIfAlive");

		if (m_Parent == null)
		{
			m_Parent = this.gameObject;
		}
	}

	/// <summary>
	/// Checks every 0.5 seconds, so deactivation may come up to half a second after the particles
	/// die out. IsAlive(true) also counts child systems.
	/// </summary>
	IEnumerator CheckIfAlive()
	{
		ParticleSystem ps = this.GetComponent<ParticleSystem>();

		while (ps != null)
		{
			yield return new WaitForSeconds(0.5f);

			if (!ps.IsAlive(true))
			{
				m_Parent.SetActive(false);
				break;
			}
		}
	}
}
