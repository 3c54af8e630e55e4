/***********************************************
 * ChaseHandlerPath
 * 
 * Behaviour class that extends the MoveAlongPath behaviour class. This overrides some
 * of the functionality, mainly adding state to the movement of the object. This is
 * useful as the object can follow the middle splines, as well as paths spawned for
 * the track.
 * 
 ***********************************************/

using System.Collections.Generic;
using UnityEngine;
using WhiteCat;
using WhiteCat.Paths;

/// <summary>
/// Chase handler path.
/// 
/// Behaviour script for objects that follow the middle splines
/// </summary>
public class ChaseHandlerPath : MoveAlongPath
{

	/// <summary>
	/// Type of the play.
	/// </summary>
	public enum ePlayType
	{
		Forward = 0,
		Reverse = 1,
		PingPong = 2
	}

	#region Field Members

	/// <summary>
	/// Type of the time.
	/// </summary>
	public TimeMode timeMode;

	/// <summary>
	/// The speed.
	/// </summary>
	public float speed = 1f;

	/// <summary>
	/// The update mode.
	/// </summary>
	public UpdateMode updateMode = UpdateMode.Update;

	/// <summary>
	/// The spline splits.
	/// </summary>
	public PathHandler[] pathList;

	/// <summary>
	/// The type of the play.
	/// </summary>
	[SerializeField]
	private ePlayType m_PlayType;

	/// <summary>
	/// If going forward or ping pong, this is the minimum ramdom offset
	/// </summary>
	[SerializeField]
	private float m_RandomOffsetMin;

	/// <summary>
	/// If going forward or ping pong, this is the maximum ramdom offset
	/// </summary>
	[SerializeField]
	private float m_RandomOffsetMax;

	/// <summary>
	/// The m_ trigger start.
	/// </summary>
	[SerializeField]
	private bool m_TriggerStart = true;

	/// <summary>
	/// The m_ ping pong reversed.
	/// </summary>
	private bool m_PingPongReversed = false;

	/// <summary>
	/// This classes state
	/// </summary>
	private eTriggerKeyframeType m_State;

	/// <summary>
	/// State of the move.
	/// </summary>
	private eState m_MoveState;

	/// <summary>
	/// The m_ trigger value.
	/// </summary>
	private float m_Parameter;

	/// <summary>
	/// The m_ animation.
	/// </summary>
	private FFAnimation m_Animation;

	/// <summary>
	/// The current path.
	/// </summary>
	private PathHandler m_CurrentPath;

	/// <summary>
	/// The m_ pause.
	/// </summary>
	private bool m_Pause = false;

	#endregion

	#region State Definitions

	private enum eState
	{
		None = 0,
		Distance,
		Trigger,
		Death
	}

	#endregion

	#region Overrides

	/// <summary>
	/// Synchronise this instance with the Transform component.
	/// </summary>
	public override void Sync()
	{
		if (m_CurrentPath != null && m_CurrentPath.GetPath != null)
		{
			if (!m_CurrentPath.GetPath.circular)
			{
				this.InternalDistance = Mathf.Clamp(this.InternalDistance, 0.0f, m_CurrentPath.GetPath.length);
			}

			// The cached location index is passed as a search hint, so the lookup starts near the
			// previous position instead of from the path's start.
			this.location = this.GetPath().GetLocationByLength(this.InternalDistance, this.location.index, Space.World);
			this.transform.position = this.GetPath().GetPoint(this.location, Space.World);

			// Pairs whose keyframe list or target component has been destroyed are removed here,
			// so later frames no longer check them.
			for (int i = 0; i < m_CurrentPath.GetPairs.Count; i++)
			{
				KeyframeListTargetComponentPair lKeyframeListTargetComponentPair = m_CurrentPath.GetPairs[i];
				if (lKeyframeListTargetComponentPair.keyframeList && lKeyframeListTargetComponentPair.targetComponent)
				{
					lKeyframeListTargetComponentPair.keyframeList.UpdateMovingObject(lKeyframeListTargetComponentPair, this);
				}
				else
				{
					// Remove it from the list
					m_CurrentPath.GetPairs.RemoveAt(i--);
				}
			}
		}
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	protected void OnEnable()
	{
		// Reset first so a re-enabled chaser that finds no active path stays in the None state
		// rather than keeping an old Trigger or Death state.
		m_MoveState = eState.None;

		// Pick a random path from the list
		m_CurrentPath = pathList[Random.Range(0, pathList.Length)];

		// A null or inactive pick falls back to the first active path in list order; if none is
		// active, SetupPath is not called and the chaser keeps its previous path.
		if (m_CurrentPath != null && m_CurrentPath.gameObject.activeInHierarchy)
		{
			SetupPath();
		}
		else
		{
			for (int v_Index = 0; v_Index < pathList.Length; v_Index++)
			{
				if (pathList[v_Index] != null && pathList[v_Index].gameObject.activeInHierarchy)
				{
					m_CurrentPath = pathList[v_Index];
					SetupPath();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Internal code to start the path
	/// </summary>
	private void SetupPath()
	{
		float v_Distance = 0f;
		switch (m_PlayType)
		{
		case ePlayType.Forward:
			// Forward and PingPong start at a random distance along the path so several chasers do
			// not line up.
			v_Distance = Random.Range(m_RandomOffsetMin, m_RandomOffsetMax);
			break;
		case ePlayType.Reverse:
			// Reverse starts at the far end and moves back toward zero.
			v_Distance = m_CurrentPath.GetPath.length;
			break;
		case ePlayType.PingPong:
			m_PingPongReversed = false;
			v_Distance = Random.Range(m_RandomOffsetMin, m_RandomOffsetMax);
			break;
		}
		
		m_Pause = false;

		// Writing distance goes through the base class, which is expected to Sync the transform to
		// the new start point.
		distance = v_Distance;
		
		// Start at the beginning, if we're not doing a trigger start.
		if (m_TriggerStart)
		{
			// With a trigger start the chaser holds still until DoTrigger is called with an empty
			// name.
			m_MoveState = eState.Trigger;
		}
		else
		{
			m_MoveState = eState.None;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		// Movement waits until the generated track has loaded, so chasers do not advance before
		// their paths exist.
		if (this.updateMode == UpdateMode.Update && SingletonMonoBehaviour<GeneratedTrackManager>.Instance.LevelLoaded)
		{
			distance += this.InternalUpdate(this.timeMode == TimeMode.deltaTime ? Time.deltaTime : Time.unscaledDeltaTime);
		}
	}

	/// <summary>
	/// Late update.
	/// </summary>
	public void LateUpdate()
	{
		if (this.updateMode == UpdateMode.LateUpdate && SingletonMonoBehaviour<GeneratedTrackManager>.Instance.LevelLoaded)
		{
			distance += this.InternalUpdate(this.timeMode == TimeMode.deltaTime ? Time.deltaTime : Time.unscaledDeltaTime);
		}
	}

	/// <summary>
	/// Fixed update.
	/// </summary>
	public void FixedUpdate()
	{
		if (this.updateMode == UpdateMode.FixedUpdate && SingletonMonoBehaviour<GeneratedTrackManager>.Instance.LevelLoaded)
		{
			distance += this.InternalUpdate(Time.fixedDeltaTime);
		}
	}

	/// <summary>
	/// Internal Update for this instance.
	/// </summary>
	/// <param name="lTime">L time.</param>
	private float InternalUpdate(float lTime)
	{
		float mDeltaDistance = 0f;
		if (!m_Pause)
		{
			switch (m_MoveState)
			{
			case eState.None:
				// Speed scales with the player's current velocity, so speed 1 keeps pace with the
				// player and 0.5 covers half the player's distance.
				mDeltaDistance = SingletonMonoBehaviour<PlayerController>.Instance.CurrentVelocity * speed * lTime;
				break;
			case eState.Distance:
				// Wait until the player is within range
				if (Vector3.Distance(transform.position, SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position) <= m_Parameter)
				{
					m_MoveState = eState.None;
				}
				break;
			case eState.Trigger:
				// Stay Still
				break;
			case eState.Death:
				// Stay Still
				break;
			}

			// Check if we're ping ponging if we're reverse
			switch (m_PlayType)
			{
			case ePlayType.Forward:
				// Keep Moving
				return mDeltaDistance;
			case ePlayType.Reverse:
				// Keep Moving
				return -mDeltaDistance;
			case ePlayType.PingPong:
				if (m_PingPongReversed)
				{
					// PingPong flips direction only after the distance passes an end, so one frame
					// of travel past that end happens first; Sync clamps it back on non-circular
					// paths.
					if (distance <= 0f)
					{
						m_PingPongReversed = false;
					}

					return -mDeltaDistance;
				}
				else
				{
					if (distance >= m_CurrentPath.GetPath.length)
					{
						m_PingPongReversed = true;
					}

					// Keep moving
					return mDeltaDistance;
				}
			}
		}

		// Reached when paused, so a paused chaser returns zero and does not move.
		return mDeltaDistance;
	}

	#endregion

	#region Event Functions

	/// <summary>
	/// Raises the trigger event from the receiver.
	/// </summary>
	/// <param name="lName">L name.</param>
	public void DoTrigger(string lName)
	{
		// An empty name releases a waiting Trigger state and changes no other state.
		if (string.IsNullOrEmpty(lName))
		{
			// Make sure we're not in a trigger state
			if (m_MoveState == eState.Trigger)
			{
				m_MoveState = eState.None;
			}
		}
		else
		{
			// Check that we're not marked to be in death state
			if (m_MoveState != eState.Death && lName == "Death")
			{
				// Set the death state
				m_MoveState = eState.Death;

				// Broadcast the event to parts
				gameObject.BroadcastMessage("DoTrigger", "Death", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Receives the spline trigger from event
	/// </summary>
	/// <param name="lPathTriggerData">L spline trigger data.</param>
	/// <param name="lDistance">L distance.</param>
	public void PathTrigger(TriggerKeyStruct lPathTriggerData, float lDistance)
	{
		// Keyframes can change the move state, relay messages to a receiver or switch the camera;
		// other keyframe types are ignored.
		switch (lPathTriggerData.m_Type)
		{
		case eTriggerKeyframeType.Distance:
			// React when were closer than the trigger distance
			m_MoveState = eState.Distance;
			m_Parameter = lPathTriggerData.m_Value;
			break;
		case eTriggerKeyframeType.FireTrigger:
			if (lPathTriggerData.m_Receiver != null)
			{
				if (string.IsNullOrEmpty(lPathTriggerData.m_Function))
				{
					if (string.IsNullOrEmpty(lPathTriggerData.m_Camera))
					{
						// With no function name the message defaults to DoTrigger, and m_Camera
						// doubles as the string argument.
						lPathTriggerData.m_Receiver.BroadcastMessage("DoTrigger", string.Empty, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						lPathTriggerData.m_Receiver.BroadcastMessage("DoTrigger", lPathTriggerData.m_Camera, SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					if (string.IsNullOrEmpty(lPathTriggerData.m_Camera))
					{
						lPathTriggerData.m_Receiver.BroadcastMessage(lPathTriggerData.m_Function, string.Empty, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						lPathTriggerData.m_Receiver.BroadcastMessage(lPathTriggerData.m_Function, lPathTriggerData.m_Camera, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			break;
		case eTriggerKeyframeType.Trigger:
			// Wait until someone triggers this object!
			m_MoveState = eState.Trigger;
			break;
		case eTriggerKeyframeType.Camera:
			SingletonMonoBehaviour<CameraController>.Instance.BeginUse(lPathTriggerData.m_Camera, lPathTriggerData.m_Value);
			break;
		}
	}

	/// <summary>
	/// Receives a spline animation trigger keyframe event
	/// </summary>
	/// <param name="lPathAnimationData">L spline animation data.</param>
	public void PathAnimation(AnimationKeyStruct lPathAnimationData)
	{
		// Check for the animation behaviour
		if (m_Animation == null)
		{
			// The Animation lookup runs lazily on the first animation keyframe; if none is found,
			// the lookup repeats on each later keyframe.
			Animation v_Existing = GetComponentInChildren<Animation>();
			if (v_Existing != null)
			{
				m_Animation = new FFAnimation(v_Existing);
			}
		}

		// Check if an animation component was found (by now)
		if (m_Animation != null)
		{
			switch (lPathAnimationData.m_AnimationAction)
			{
			case eAnimationAction.Play:
				m_Animation.Play(lPathAnimationData.m_AnimationName, lPathAnimationData.m_BlendTime);
				break;
			case eAnimationAction.Queue:
				m_Animation.Queue(lPathAnimationData.m_AnimationName);
				break;
			case eAnimationAction.Stop:
				m_Animation.Stop();
				break;
			}
		}
	}

	#endregion

}
