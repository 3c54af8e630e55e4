/*
 * Makes an object's local rotation twitch at random: each target adds random Euler angles, within
 * plus or minus m_AngleRange on the enabled axes, to the rotation captured in Awake. A new target
 * is picked whenever a random hold time runs out.
 */
using UnityEngine;

public class CrazyEye : MonoBehaviour
{
	[SerializeField]
	private float m_AngleRange = 60;
	
	[SerializeField]
	private float m_MinTime = 0.25f;
	
	[SerializeField]
	private float m_MaxTime = 0.6f;
	
	[SerializeField]
	private bool m_X = true;
	
	[SerializeField]
	private bool m_Y = true;
	
	[SerializeField]
	private bool m_Z = false;
	
	
	Quaternion m_InitialRotation;
	
	float m_Time;
	float m_Duration;
	Quaternion m_StartRotation;
	Quaternion m_EndRotation;

	void Awake()
	{
		m_InitialRotation = transform.localRotation;
	}
	
	void OnEnable()
	{
		NewTarget();
	}
	
	void Update()
	{
		// The blend reaches the target 0.2 seconds after each retarget and then holds it until
		// m_Duration. For example, at m_Time 0.1 the blend factor is 0.5.
		transform.localRotation = Quaternion.Lerp(m_StartRotation, m_EndRotation, Mathf.Clamp01(m_Time / 0.2f));
		m_Time += Time.deltaTime;
		
		if (m_Time >= m_Duration)
		{
			NewTarget();
		}
	}
	
	void NewTarget()
	{
		Vector3 lAngle = Vector3.zero;
		if (m_X)
		{
			lAngle.x = Random.Range(-m_AngleRange, m_AngleRange);
		}
		
		if (m_Y)
		{
			lAngle.y = Random.Range(-m_AngleRange, m_AngleRange);
		}
		
		if (m_Z)
		{
			lAngle.z = Random.Range(-m_AngleRange, m_AngleRange);
		}
		
		// Starting from the current rotation, not the last target, means there is no jump when a
		// blend is cut short.
		m_StartRotation = transform.localRotation;
		m_EndRotation = m_InitialRotation * Quaternion.Euler(lAngle);
		
		m_Time = 0;
		m_Duration = Random.Range(m_MinTime, m_MaxTime);
		
	}
}
