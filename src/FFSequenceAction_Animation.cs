/*
 * Sequence action that plays, stops or queues a clip on an Animation through an FFAnimation
 * wrapper. Editor attributes limit the clip field to clip names found on the component, and show
 * crossfade and time offset only for Play. The wrapper is created on first DoEvent or when
 * Receiver is assigned, and is re-pointed rather than recreated when the receiver changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class FFSequenceAction_Animation : FFSequenceAction
{
	[AdvancedInspector.ExpandableAttribute(false)]
	public Animation m_Animation;

	[AdvancedInspector.RestrictAttribute("RestrictAnimationName")]
	public string m_AnimationClipName;

	public enum eAnimationAction
	{
		Play,
		Stop,
		Queue,
	}
	public eAnimationAction m_AnimationAction;

	[AdvancedInspector.InspectAttribute("Play_Type", true)]
	public float m_Crossfade;

	[AdvancedInspector.RangeValueAttribute(0f, 1f), AdvancedInspector.InspectAttribute("Play_Type", true)]
	public AdvancedInspector.RangeFloat m_TimeOffset;

	private FFAnimation m_FFAnimation;

	/// <summary>
	/// Visibility predicate named by the Inspect attributes above.
	/// </summary>
	private bool Play_Type() 
	{
		if (m_AnimationAction == eAnimationAction.Play)
			return true;

		return false;
	}

	/// <summary>
	/// Builds the choices for the clip-name field from the AnimationStates of the first Animation
	/// found on the receiver's object or its children; with no receiver it returns an empty array.
	/// </summary>
	protected IList RestrictAnimationName() 
	{
		if (m_Animation != null) 
		{
			Animation animationComponent = m_Animation.GetComponentInChildren<Animation>();
			
			if (animationComponent != null) 
			{
				List<string> animationNameList = new List<string>();

				foreach (AnimationState state in animationComponent) 
				{
					animationNameList.Add(state.name);
				}
				
				return animationNameList.ToArray();
			}
		}
		
		return new string[0];
	}
	
	public override UnityEngine.Object Receiver 
	{
		get 
		{
			return m_Animation;
		}
		
		set 
		{
			// The as cast turns any object that is not an Animation into null, and the wrapper is
			// still created or re-pointed.
			m_Animation = value as Animation;

			InitFFAnimation();
		}	
	}
	
	public override void DoEvent()
	{
		if (m_FFAnimation == null)
		{
			InitFFAnimation();
		}
		
		if (m_FFAnimation != null)
		{
			switch (m_AnimationAction)
			{
				case eAnimationAction.Play:
					// The start time is drawn at random between the range's min and max on each
					// play.
					m_FFAnimation.Play(m_AnimationClipName, m_Crossfade, UnityEngine.Random.Range(m_TimeOffset.min, m_TimeOffset.max));
					break;
				case eAnimationAction.Stop:
					m_FFAnimation.Stop();
					break;
				case eAnimationAction.Queue:
					m_FFAnimation.Queue(m_AnimationClipName);
					break;
			}
		}
	}

	private void InitFFAnimation()
	{
		if (m_FFAnimation == null)
		{
			m_FFAnimation = new FFAnimation(m_Animation);
		}
		else
		{
			m_FFAnimation.GetAnimation = m_Animation;
		}
	}
}
