/*
 * Pulls this object toward a target transform, speeding up as it closes in. It starts disabled and
 * only runs after Attract sets a target. Disabling clears the target, puts the object back at its
 * starting local position and turns it off again.
 */
using UnityEngine;

public class PickupAttract : MonoBehaviour
{
	private Transform	m_Target;
	private float		m_Strength = 150.0f;
	private float		m_Velocity;
	private Vector3		m_Initial;

	private void Reset()
	{
		enabled = false;
	}

	private void Awake()
	{
		m_Initial = transform.localPosition;
	}

	private void OnDisable()
	{
		m_Target = null;
		transform.localPosition = m_Initial;
		enabled = false;
	}
	
    private void LateUpdate()
	{
		if (m_Target == null)
		{
			enabled = false;
			return;
		}

		Vector3 pos = m_Target.position;
		float distance = Vector3.Distance(transform.position, pos);
		// Velocity keeps growing by strength divided by distance: with strength 150 at distance 10
		// it gains 15 each frame, and it gains more as the gap shrinks.
		m_Velocity += m_Strength / distance;
		
        float speed = m_Velocity * Time.deltaTime;
		transform.position = Vector3.MoveTowards(transform.position, pos, speed);
    }

	public void Attract(Transform lTarget, float lStrength)
    {
		m_Target = lTarget;
		m_Strength = lStrength;
		m_Velocity = 0.0f;
		enabled = true;
	}
}
