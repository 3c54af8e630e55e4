/*
 * Sequence action that sets a MonoBehaviour's enabled flag to m_Enable; with a null or
 * non-MonoBehaviour receiver it does nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class FFSequenceAction_Component : FFSequenceAction
{
	public MonoBehaviour m_Receiver;
	public bool m_Enable = false;
	
	public override UnityEngine.Object Receiver 
	{
		get 
		{
			return m_Receiver;
		}
		
		set 
		{
			m_Receiver = value as MonoBehaviour;
		}	
	}
	
	public override void DoEvent()
	{
		if(m_Receiver!=null)
		{
			m_Receiver.enabled = m_Enable;
		}
	}
}
