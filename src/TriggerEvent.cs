/*
 * Counts trigger hits and, once the count threshold is reached, fires each configured
 * TriggerReceiver, either immediately or after its delay. Firing latches unless multi-trigger is
 * set; ResetTriggers clears the latch, the counter and each receiver unless m_NoReset is set.
 */
using AdvancedInspector;
using System;
using UnityEngine;

[Serializable]
[AdvancedInspector(true, false)]
[Expandable(true)]
public class TriggerEvent : MonoBehaviour
{
	[SerializeField]
	protected string m_TriggerName = string.Empty;

	[SerializeField]
	protected bool m_MultiTrigger;

	[SerializeField]
	protected bool m_NoReset;

	[SerializeField]
	protected int m_TriggerCount = 1;

	private bool m_Triggered;

	private int m_TriggerCounter;

	[SerializeField]
	[Expandable(true)]
	protected TriggerReceiver[] m_Receivers;

	public void OnTriggerEnter(Collider lCollider)
	{
		// Colliders named "Sweeper" are ignored; others pass an empty name, so they fire only when
		// m_TriggerName is empty.
		if (lCollider.gameObject.name != "Sweeper")
		{
			DoTrigger(string.Empty);
		}
	}

	public void ResetTriggers()
	{
		if (!m_NoReset)
		{
			m_Triggered = false;
			m_TriggerCounter = 0;
			int i = 0;
			TriggerReceiver[] receivers = m_Receivers;
			for (int length = receivers.Length; i < length; i++)
			{
				TriggerReceiver triggerReceiver = receivers[i];
				if (triggerReceiver != null)
				{
					triggerReceiver.ResetTrigger();
				}
			}
		}
	}

	protected virtual void _DoTrigger()
	{
		m_TriggerCounter++;
		// With m_TriggerCount 3 the third hit fires; in multi-trigger mode every later hit fires
		// too, since the counter keeps rising and the latch stays false.
		if (m_TriggerCounter >= m_TriggerCount && !m_Triggered)
		{
			m_Triggered = !m_MultiTrigger;
			int i = 0;
			for (int lCount = m_Receivers.Length; i < lCount; i++)
			{
				TriggerReceiver triggerReceiver = m_Receivers[i];
				if (triggerReceiver != null)
				{
					if (triggerReceiver.m_Delay > 0)
					{
						// Delayed receivers are handed to InvokeTrigger, named here by its method
						// name.
						this.InvokeFF("InvokeTrigger", triggerReceiver.m_Delay, new object[1] { triggerReceiver });
					}
					else
					{
						triggerReceiver.DoTrigger();
					}
				}
			}
		}
	}

	public virtual void DoTrigger(string lName = "")
	{
		if (m_TriggerName == lName)
		{
			_DoTrigger();
		}
	}

	public void InvokeTrigger(TriggerReceiver lTriggerReceiver)
	{
		lTriggerReceiver.DoTrigger();
	}
}
