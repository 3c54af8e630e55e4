using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a character's sequence of steps. The animation steps play on whichever Animation the
/// sequencer is pointed at, so a new character model only needs AnimationReferance set.
/// </summary>
public class FFSequencer : MonoBehaviour
{
	[SerializeField]
	private List<FFSequenceAction> m_Actions = new List<FFSequenceAction>();

	private Animation m_AnimationReferance;

	/// <summary>
	/// The Animation the animation steps play on; setting it points every animation step at it.
	/// </summary>
	public Animation AnimationReferance
	{
		get
		{
			return m_AnimationReferance;
		}

		set
		{
			m_AnimationReferance = value;
			for (int i = 0; i < m_Actions.Count; i++)
			{
				if (m_Actions[i] is FFSequenceAction_Animation)
				{
					m_Actions[i].Receiver = value;
				}
			}
		}
	}
}
