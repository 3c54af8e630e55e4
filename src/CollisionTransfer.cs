/***********************************************
 * CollisionTransfer
 * 
 * Transfer collision from one object to another
 * 
 ***********************************************/
using UnityEngine;
using AdvancedInspector;

/// <summary>
/// Relays this object's collision, trigger and DoTrigger callbacks to m_Transfer through
/// SendMessage. When m_Transfer is null, every handler does nothing. DontRequireReceiver means a
/// target without a matching method raises no error.
/// </summary>
[AdvancedInspector]
public class CollisionTransfer : MonoBehaviour
{
	/// <summary>
	/// The object to transfer too.
	/// </summary>
	[SerializeField]
	[Expandable(false)]
	private GameObject m_Transfer;

	public GameObject Transfer
	{
		get
		{
			return m_Transfer;
		}
	}

	public void OnCollisionEnter(Collision pCollision)
	{
		if (m_Transfer != null)
		{
			m_Transfer.SendMessage("OnCollisionEnter", pCollision, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnTriggerEnter(Collider pCollider)
	{
		if (m_Transfer != null)
		{
			m_Transfer.SendMessage("OnTriggerEnter", pCollider, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The name is forwarded unchanged, so a call with no argument delivers an empty string to the
	/// target.
	/// </summary>
	public void DoTrigger(string lName = "")
	{
		if (m_Transfer != null)
		{
			m_Transfer.SendMessage("DoTrigger", lName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
