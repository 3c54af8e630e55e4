/*
 * Serializable animation key pairing an action, animation name and blend time.
 */
using System;
using UnityEngine;

[Serializable]
public struct AnimationKeyStruct
{
	[SerializeField]
	public eAnimationAction m_AnimationAction;
	[SerializeField]
	public string m_AnimationName;
	[SerializeField]
	public float m_BlendTime;
}
