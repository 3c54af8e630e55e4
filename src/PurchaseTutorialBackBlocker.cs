/*
 * Disables the game's back button while this object is enabled and re-enables it when the object
 * is disabled.
 */
using UnityEngine;

public class PurchaseTutorialBackBlocker : MonoBehaviour 
{
	private void OnEnable()
	{
		SingletonMonoBehaviour<GameController>.Instance.BackButtonEnabled = false;
	}

	private void OnDisable()
	{
		SingletonMonoBehaviour<GameController>.Instance.BackButtonEnabled = true;
	}
}
