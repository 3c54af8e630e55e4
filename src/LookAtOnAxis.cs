/*
 * Turns the object each frame to face the player, or m_OverrideLookAt, with the target's offset on
 * the chosen local axis zeroed so rotation stays about that axis.
 */
using UnityEngine;

public class LookAtOnAxis : MonoBehaviour
{
	public enum Axis { X, Y, Z }

	public Transform m_OverrideLookAt;

	public Axis m_Axis;

	void LateUpdate()
	{
		if(PlayerController.Instance != null)
		{
			Vector3 lTarget = m_OverrideLookAt != null ? m_OverrideLookAt.position : PlayerController.Instance.CurrentPlayerPosition;
			Vector3 lTargetOffset = transform.InverseTransformPoint(lTarget);

			// Zeroing that local component projects the target onto the plane perpendicular to the
			// axis.
			if (m_Axis == Axis.X)
				lTargetOffset.x = 0;
			else if (m_Axis == Axis.Y)
				lTargetOffset.y = 0;
			else if (m_Axis == Axis.Z)
				lTargetOffset.z = 0;

			Vector3 lTranformedTarget = transform.TransformPoint(lTargetOffset);
			// For Z the forward direction is kept and the up vector is aimed at the target,
			// rolling the object about its forward axis.
			if (m_Axis == Axis.Z)
				transform.LookAt(transform.position + transform.forward, lTranformedTarget - transform.position);
			else
				transform.LookAt(lTranformedTarget, transform.up);
		}
	}
}
