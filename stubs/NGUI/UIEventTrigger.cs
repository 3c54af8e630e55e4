// Stand-in for NGUI's UIEventTrigger (NGUI not shipped): runs its onClick delegates on OnClick, with UIEventTrigger.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	/// <summary>The trigger whose delegates are running, else null.</summary>
	public static UIEventTrigger current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}
