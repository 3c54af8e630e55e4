/***********************************************/
// DeathEffectObject
//
// Details for a single effect for the Player
/***********************************************/
using System;
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
[Expandable]
[Serializable]
public class DeathEffectObject
{
	#region Fields

	/// <summary>
	/// The effect associated with this detail.
	/// </summary>
	public GameObject m_EffectPrefab = null;

	/// <summary>
	/// If we're going to attach to a World Transform (instead of the player)
	/// </summary>
	public bool m_WorldEffect = false;

	/// <summary>
	/// Describes some audio in this effect, if any!  This will transfer to the player pooled audio
	/// source and be played at the same time/position as the player.
	/// </summary>
	[Expandable(true)]
	public AudioPoolClip m_Audio;

	/// <summary>
	/// Our effect game object, this is instanced from the effect prefab
	/// </summary>
	private GameObject m_EffectObject;

	#endregion

	public void InitEffectObject()
	{
		// Instantiate if we have a prefab
		if (m_EffectPrefab != null)
		{
			// The instance is created once here; calling this again makes a second instance and
			// loses the reference to the first.
			m_EffectObject = GameObject.Instantiate(m_EffectPrefab) as GameObject;

			// Instantiate the Effect Prefab and attach
			if (m_EffectPrefab != null)
			{
				// Attach
				if (!m_WorldEffect)
				{
					// Non-world effects follow the character anchor; world effects attach to the
					// collision transform instead.
					Generic.ObjectAttach(m_EffectObject.transform, SingletonMonoBehaviour<PlayerController>.Instance.CharacterAnchor.transform);
				}
				else
				{
					Generic.ObjectAttach(m_EffectObject.transform, SingletonMonoBehaviour<PlayerController>.Instance.CollisionTransform);
				}

				// Turn off
				m_EffectObject.SetActive(false);
			}
		}
	}

	public void ActivateEffect(MonoBehaviour lMonoBehaviour)
	{
		// Show the effect object
		if (m_EffectObject != null)
		{
			m_EffectObject.SetActive(true);
		}

		// Play any audio that we have
		m_Audio.PlayClip();
	}

	public void DeactivateEffect(MonoBehaviour lMonoBehaviour)
	{
		// Hide the effect
		if (m_EffectObject != null)
		{
			m_EffectObject.SetActive(false);
		}
	}
}
