/*
 * Sequence action that activates or deactivates a GameObject to match m_Enable; with a null or
 * non-GameObject receiver it does nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class FFSequenceAction_GameObject : FFSequenceAction
{
	public GameObject m_Receiver;	
	public bool m_Enable;
	
	public override UnityEngine.Object Receiver 
	{
		get 
		{
			return m_Receiver;
		}
		
		set 
		{
			m_Receiver = value as GameObject;
		}	
	}

	public override void DoEvent()
	{
		if(m_Receiver!=null)
		{
			m_Receiver.SetActive(m_Enable);
		}
	}
}
