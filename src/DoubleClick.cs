/*
 * Runs the assigned EventDelegate on an OnDoubleClick message, if one is set.
 */
using UnityEngine;

public class DoubleClick : MonoBehaviour
{
	public EventDelegate DoubleClickResponse;

	private void OnDoubleClick()
	{
		if (DoubleClickResponse != null)
		{
			DoubleClickResponse.Execute();
		}
	}
}
