using UnityEngine;

/// <summary>
/// Plain spinner using the same position-based phase as the resource pickups.
/// </summary>
public class PickupRotation : MonoBehaviour
{
	private float m_RotationOffset;

	private void OnEnable()
	{
		// offset rotation to give some variety
		float rotzOffset = transform.position.z / 20.0f;
		// The fractional part of z/20 gives the phase; z = 47 gives 0.35 of a turn.
		m_RotationOffset = rotzOffset - (int)rotzOffset;
	}

	void Update()
	{
		// rotate about y axis
		transform.localRotation = Quaternion.Euler(0.0f, ((Time.time * 0.5f) + m_RotationOffset) * 360.0f, 0.0f);
	}
}
