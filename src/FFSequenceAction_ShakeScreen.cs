/*
 * Sequence action that shakes the camera controller singleton; it is skipped when none exists or
 * the shake time isn't positive.
 */
using UnityEngine;
using System;

[Serializable]
public class FFSequenceAction_ShakeScreen : FFSequenceAction
{
	public float m_ShakeTime;
	public float m_ShakeIntensity;
	
	public override void DoEvent()
	{
		if (CameraController.Instance!= null && m_ShakeTime>0)
		{
			CameraController.Instance.DoCamersShake(m_ShakeTime, m_ShakeIntensity);
		}
	}
}
