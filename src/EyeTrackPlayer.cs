/*
 * After all Update calls each frame, turns this object to face the player's rig root, keeping
 * world up as the up axis, and skips the frame when there is no player or rig.
 */
using UnityEngine;

public class EyeTrackPlayer : MonoBehaviour
{
	private void LateUpdate ()
	{
		if (SingletonMonoBehaviour<PlayerController>.Instance == null) { return; }
		if (SingletonMonoBehaviour<PlayerController>.Instance.RigTransformRoot == null) { return; }
		
		Vector3 lPlayerPosition = SingletonMonoBehaviour<PlayerController>.Instance.RigTransformRoot.position;
		// LateUpdate runs after the frame's movement, so the eyes aim at where the player ended
		// up.
		transform.LookAt (lPlayerPosition, Vector3.up);
	}
}
