using UnityEngine;

/// <summary>
/// When attached to a panel will send a play forward, then reset, then play forward with a reset in the middle to all its child objects.
/// </summary>
[AddComponentMenu("NGUI/Tween/Reset Panel")]
public class ResetPanel : MonoBehaviour
{
	public bool m_IncludeChildren = true;
	void OnEnable ()
	{
		DoReset();
	}

	/// <summary>
	/// Sends the messages in order so tweens first get their start values, then return to them.
	/// Objects without a matching method ignore the message.
	/// </summary>
	public void DoReset()
	{
		if (m_IncludeChildren)
		{
			BroadcastMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("PlayForward", SendMessageOptions.DontRequireReceiver);			
			BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);	
		}
		else
		{
			SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
			SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
			SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);			
			SendMessage("Reset", SendMessageOptions.DontRequireReceiver);	
		}

	}
}
