using UnityEngine;

/// <summary>
/// Attaching this script to a button will toggle the activation of the specified object when the button is pressed.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		// Sets the target to state on every click, so repeated clicks do not toggle it.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
