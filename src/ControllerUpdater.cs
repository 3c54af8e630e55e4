/*
 * Forwards Unity's per-frame Update and LateUpdate to assignable callbacks, doing nothing while a
 * callback is unset.
 */
using System;

using UnityEngine;





public class ControllerUpdater : MonoBehaviour
{
	public Action m_UpdateCallback;
	public Action m_LateUpdateCallback;

	private void Update()
	{
		if (m_UpdateCallback == null) return;
		m_UpdateCallback();
	}

	private void LateUpdate()
	{
		if (m_LateUpdateCallback == null) return;
		m_LateUpdateCallback();
	}
}
