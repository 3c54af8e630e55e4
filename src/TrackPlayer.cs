/*
 * Moves the object onto the player's position each frame, keeping its world rotation at identity.
 */
using UnityEngine;

public class TrackPlayer : MonoBehaviour
{
	private void LateUpdate()
	{
		if (PlayerController.Instance != null)
		{
			transform.position = PlayerController.Instance.CurrentPlayerPosition;
			transform.rotation = Quaternion.identity;
		}
	}
}
