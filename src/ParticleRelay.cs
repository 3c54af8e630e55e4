/*
 * Plays or stops named groups of particle systems on request, with the groups set in the
 * inspector. Each call scans every group and acts on all whose name matches, so several groups can
 * share a name. Each group pairs a name with one particle system, and a group with a missing
 * system is skipped.
 */
using AdvancedInspector;
using System;
using UnityEngine;

[AdvancedInspector]
public class ParticleRelay : MonoBehaviour
{
	[SerializeField] private ParticleGroup[] m_Particles;

	#region Play/Stop

	public void ParticlesPlay (string lGroup)
	{
		// A null or empty name does nothing, so it never matches a group whose name is unset.
		if (string.IsNullOrEmpty (lGroup)) { return; }

		for (int i = 0; i < m_Particles.Length; i++)
		{
			if (m_Particles [i].Name == lGroup)
			{
				if (m_Particles [i].Particles == null) { continue; }
				// Passing true also plays the child particle systems.
				m_Particles [i].Particles.Play (true);
			}
		}
	}

	public void ParticlesStop (string lGroup)
	{
		if (string.IsNullOrEmpty (lGroup)) { return; }

		for (int i = 0; i < m_Particles.Length; i++)
		{
			if (m_Particles [i].Name == lGroup)
			{
				if (m_Particles [i].Particles == null) { continue; }
				// Passing true also stops the child particle systems.
				m_Particles [i].Particles.Stop (true);
			}
		}
	}
	#endregion

	#region Internal Use Only

	#region Structs

	/// <summary>
	/// A name and particle system pair that is serialised so it can be edited in the inspector.
	/// </summary>
	[Serializable]
	public struct ParticleGroup
	{
		#region Serialised Variables
		[SerializeField] private string m_Name;
		[SerializeField] private ParticleSystem m_Particles;
		#endregion

		#region Accessors
		
		public string Name
		{
			// A null name reads as empty, so the equality checks above never compare against null.
			get { return m_Name ?? string.Empty; }
		}

		public ParticleSystem Particles
		{
			get { return m_Particles; }
		}
		#endregion

		/// <summary>
		/// Shows the particle object's name, or "(Missing)" when no system is assigned.
		/// </summary>
		public override string ToString ()
		{
			return m_Particles == null ? "(Missing)" : m_Particles.gameObject.name;
		}
	}
	#endregion
	#endregion
}
