/*
 * Each frame, eases this object's rotation toward facing the player across the horizontal plane,
 * rather than snapping to it.
 */
using UnityEngine;

public class TrackPlayerSoft : MonoBehaviour
{
	private void LateUpdate ()
	{
		Quaternion lCurrentRotation = transform.rotation;
		Vector3 lPlayer = SingletonMonoBehaviour<PlayerController>.Instance.TransformRoot.position;
		// Using the object's own height keeps the turn on the horizontal plane, with no tilt up or
		// down.
		lPlayer.y = transform.position.y;
		
		transform.LookAt (lPlayer, Vector3.up);
		
		// LookAt sets the target rotation, which is then blended from the saved rotation. At 60
		// frames per second the factor is about 0.083, so each frame closes roughly 8% of the gap.
		transform.rotation = Quaternion.Lerp (lCurrentRotation, transform.rotation, Time.deltaTime * 5);
	}
}
