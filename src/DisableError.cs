/*
 * Turns its GameObject back on whenever it is disabled during play.
 */
using UnityEngine;

public class DisableError : MonoBehaviour
{
	private void OnEnable()
	{
	}

	private void OnDisable()
	{
		if (Application.isPlaying)
			gameObject.SetActive(true);
	}
}
