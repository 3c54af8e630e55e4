/*
 * Sequence action that sends a named message, with m_TriggerName as its argument, to a GameObject
 * or its parent, and optionally to all their children.
 */
using UnityEngine;
using System;

[Serializable, AdvancedInspector.AdvancedInspector(true, false)]
public class FFSequenceAction_Message : FFSequenceAction
{
	public GameObject m_Receiver;
	public bool m_Broadcast;
	public bool m_Parent;
	public bool m_CustomMessage;
	[AdvancedInspector.Inspect("IsCustomMessage", true)]
	public string m_MessageString = string.Empty;
	public string m_TriggerName = string.Empty;

	public bool IsCustomMessage()
	{
		return m_CustomMessage;
	}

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
			string lMessage = m_MessageString;
			// An empty name falls back to DoTrigger; m_CustomMessage only controls inspector
			// visibility, so a stored string is used even when it is off.
			if (string.IsNullOrEmpty(lMessage)==true)
			{
				lMessage = "DoTrigger";
			}
			
			GameObject lReceiver = m_Receiver;
			// When the receiver has no parent, the receiver itself is used.
			if (m_Parent == true && m_Receiver.transform.parent != null)
			{
				lReceiver = m_Receiver.transform.parent.gameObject;
			}

			if (m_Broadcast == true)
			{
				// DontRequireReceiver means no error when no script handles the message.
				lReceiver.BroadcastMessage(lMessage, m_TriggerName, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				lReceiver.SendMessage(lMessage, m_TriggerName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
