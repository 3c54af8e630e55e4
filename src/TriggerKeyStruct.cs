/*
 * Serializable trigger keyframe: a type, a value, a receiver object, camera and function names.
 */
using System;
using UnityEngine;

[Serializable]
public struct TriggerKeyStruct
{
	[SerializeField]
	public eTriggerKeyframeType m_Type;

	[SerializeField]
	public float m_Value;

	[SerializeField]
	public GameObject m_Receiver;

	[SerializeField]
	public string m_Camera;

	[SerializeField]
	public string m_Function;
}
