/*
 * Sequence action that starts a ParticleSystem, or stops it when m_Stop is set, with
 * m_IncludeChildren deciding whether child systems follow; with no receiver it does nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class FFSequenceAction_Particle : FFSequenceAction
{
	public ParticleSystem		m_Receiver;
	public bool					m_Stop = false;
	public bool					m_IncludeChildren = true;

	public override UnityEngine.Object Receiver 
	{
		get 
		{
			return m_Receiver;
		}
		set 
		{
			m_Receiver = value as ParticleSystem;
		}	
	}

	public override void DoEvent()
	{
		if (m_Receiver != null)
		{
			if (m_Stop)
			{
				m_Receiver.Stop(m_IncludeChildren);
			}
			else
			{
				m_Receiver.Play(m_IncludeChildren);
			}
		}
	}
}
