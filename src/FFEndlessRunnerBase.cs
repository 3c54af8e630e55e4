/*
 * Generic singleton base for an endless-runner controller. It holds speed, lane and distance
 * state, and turns edge-triggered input from the SwipeInterpreter's InputController into buffered
 * action requests. It also compares each call's raycast hits with the previous call's to produce
 * enter and exit callbacks. Subclasses supply the behaviour by overriding the Controls hooks and
 * the trigger hooks, and each buffered request stays set until its hook returns true.
 * UpdateControllerInput expects Start to have run, because Start fetches the InputController and
 * picks the control settings.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FFEndlessRunnerBase<V,S> : SingletonMonoBehaviour<V> where V : FFEndlessRunnerBase<V,S> where S : ControlSettings
{
	[SerializeField]
	protected S[] m_ControlSettings;
	
	[SerializeField]
	protected float m_Mass = 3.36f;
	
	[SerializeField]
	protected float m_Drag = 0.900f;
	
	[SerializeField]
	protected float m_StartVelocity = 7.0f;
	
	/// <summary>
	/// Lower end of the range used by NormalisedSpeed, and the target set by ResetVelocity. Its
	/// default is above m_StartVelocity, so a run starts slower than its target and accelerates up
	/// to it.
	/// </summary>
	[SerializeField]
	protected float m_MinVelocity = 16.0f;
	
	[SerializeField]
	protected float m_MaxVelocity = 30.0f;
	
	[SerializeField]
	protected float m_Acceleration = 3.0f;
	
	[SerializeField]
	protected float m_Deceleration = 16.0f;
	
	[SerializeField]
	protected int m_DistanceScoreMultiplier = 1;
	
	/// <summary>
	/// Awake multiplies this by m_Mass to get m_GravityScale; with the defaults that is 9.8 * 3.36
	/// = 32.928.
	/// </summary>
	protected float m_Gravity = 9.8f;
	
	protected float m_GravityScale;
	
	protected S m_CurrentControlSettings;
	
	protected float m_LaneOffset;
	
	protected InputController m_InputController;
	
	/// <summary>
	/// -1 requests a move left and +1 a move right, with the signs swapped under Invert; 0 means no
	/// request and is restored by ClearControlStates.
	/// </summary>
	protected int m_BufferedLaneSwitch;
	
	protected bool m_BufferedJumping;
	
	protected bool m_BufferedDucking;
	
	protected bool m_BufferedTap;
	
	protected bool m_BufferedDoubleTap;
	
	/// <summary>
	/// While true, left and right input is ignored, but jumps, ducks and taps are still buffered.
	/// </summary>
	protected bool m_KnockerActive;	
	
	protected bool m_OnGround = true;
	
	protected float m_TargetVelocity;
	
	protected float m_CurrentVelocity;
	
	protected float m_LaneSwitchingProgress;
	
	protected Vector3 m_LaneSwipeDirection;
	
	protected Vector3 m_NextLanePosition;
	
	protected Vector3 m_CurrentLanePosition;
	
	protected Vector3 m_InterpolatedLanePosition;
	
	protected Quaternion m_InterpolatedLaneOrientation;
	
	protected eControlState m_ControlState = eControlState.Normal;
	
	protected int m_CurrentLaneChangeDirection;
	
	protected bool m_LaneChanging;
	
	protected float m_Distance;
	
	protected float m_OldDistance;
	
	protected float m_DistanceUnscaled;
	
	protected Vector3 m_Accelerometer = Vector3.zero;
	
	protected bool m_GroundSwipe = true;
	
	/// <summary>
	/// True when any hit in the current call is on the track layer; each call with hits resets it
	/// first.
	/// </summary>
	protected bool m_TrackCollision;
	
	/// <summary>
	/// Colliders hit on the previous CollisionsSystem call; a collider here that is missing from
	/// m_NewCollider gets an exit callback.
	/// </summary>
	protected List<Collider> m_LastCollider = new List<Collider>();
	
	/// <summary>
	/// Distinct colliders hit in the current call, filled by CheckCollisions.
	/// </summary>
	protected List<Collider> m_NewCollider = new List<Collider>();
	
	/// <summary>
	/// Forces the TargetVelocity setter and ResetVelocity to use m_MaxVelocity.
	/// </summary>
	protected bool m_DebugTopSpeed;

	/// <summary>
	/// When set, CurrentVelocityDelta returns zero.
	/// </summary>
	public bool m_DebugAdvance;
	
	public float Gravity
	{
		get
		{		
			return m_Gravity;
		}
	}
	
	public float GravityScale
	{
		get
		{		
			return m_GravityScale;
		}
	}
	
	public float Mass
	{
		get
		{		
			return m_Mass;
		}
	}
	
	public float Drag
	{
		get
		{		
			return m_Drag;
		}
	}
	
	public eControlState ControlState
	{
		get
		{
			return m_ControlState;
		}
		set
		{
			m_ControlState = value;
		}
	}
	
	public float LaneOffset
	{
		get
		{
			return m_LaneOffset;
		}
	}
	
	public bool OnGround
	{
		get
		{
			return m_OnGround;
		}
	}
	
	public float MaxVelocity
	{
		get
		{			
			return m_MaxVelocity;
		}
	}
	
	public float MinVelocity
	{
		get
		{
			return m_MinVelocity;
		}
	}
	
	public float StartVelocity
	{
		get
		{
			return m_StartVelocity;
		}
	}
	
	public virtual float CurrentVelocity
	{
		get
		{
			return m_CurrentVelocity;
		}
	}
	
	/// <summary>
	/// Distance to move this frame; for example, 20 units/s with a 0.02 s frame gives 0.4.
	/// </summary>
	public virtual float CurrentVelocityDelta
	{
		get
		{
			if (m_DebugAdvance)
			{
				return 0.0f;
			}
			
			return m_CurrentVelocity * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Maps the target velocity from [min, max] to [0, 1]. With the defaults 16 and 30, a target of
	/// 23 gives 1 - 7/14 = 0.5, and values outside the range are clamped.
	/// </summary>
	public float NormalisedSpeed
	{
		get
		{
			return Mathf.Clamp01(1.0f - ((m_MaxVelocity - m_TargetVelocity) / (m_MaxVelocity - m_MinVelocity)));
		}
	}
	
	public virtual float TargetVelocity
	{
		get
		{
			return m_TargetVelocity;
		}
		set
		{
			if(m_DebugTopSpeed==true)
			{
				m_TargetVelocity = m_MaxVelocity;
			}
			else
			{
				m_TargetVelocity = value;
			}						
		}
	}
	
	public Vector3 PrimaryLanePosition
	{
		get
		{
			return m_NextLanePosition;
		}
	}
	
	/// <summary>
	/// Returns the x coordinate of the current lane position, not a lane index.
	/// </summary>
	public float CurrentLane
	{
		get
		{
			return m_CurrentLanePosition.x;
		}
	}
	
	public Vector3 InterpolatedLanePosition
	{
		get
		{
			return m_InterpolatedLanePosition;
		}
	}
	
	public Quaternion InterpolatedLaneOrientation
	{
		get
		{
			return m_InterpolatedLaneOrientation;
		}
	}
	
	public float Distance
	{
		get
		{			
			return m_Distance;			
		}
	}
	
	public float DistanceUnscaled
	{
		get
		{			
			return m_DistanceUnscaled;			
		}
	}	
	
	/// <summary>
	/// Returns 0 until Start has chosen control settings.
	/// </summary>
	public float LaneWidth
	{
		get
		{
			if (m_CurrentControlSettings != null)
			{
				return m_CurrentControlSettings.m_LaneWidth;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Chooses the ground or air speed range from m_GroundSwipe. It then lerps within that range by
	/// the settings curve evaluated at NormalisedSpeed. Unlike LaneWidth, it assumes the settings
	/// are already set.
	/// </summary>
	public float SwitchLaneSpeed 
	{
		get
		{				
			if (m_GroundSwipe)
			{
				return Mathf.Lerp(m_CurrentControlSettings.m_SwitchLaneSpeedGroundMin, m_CurrentControlSettings.m_SwitchLaneSpeedGroundMax, m_CurrentControlSettings.m_SwitchLaneVelocityCurve.Evaluate(NormalisedSpeed));
			}
			
			return Mathf.Lerp(m_CurrentControlSettings.m_SwitchLaneSpeedAirMin, m_CurrentControlSettings.m_SwitchLaneSpeedAirMax, m_CurrentControlSettings.m_SwitchLaneVelocityCurve.Evaluate(NormalisedSpeed));
		}
	}
	
	/// <summary>
	/// Computes 1 - m_LaneSwitchingProgress / SwitchLaneSpeed. A field equal to SwitchLaneSpeed
	/// reads 0 and a field of 0 reads 1; for example, speed 4 with a field of 1 gives 0.75.
	/// </summary>
	public float LaneSwitchingProgress
	{
		get
		{		
			return (1.0f - 1.0f / SwitchLaneSpeed * m_LaneSwitchingProgress);
		}
	}
	
	/// <summary>
	/// Passes that linear progress through the lane-change position curve.
	/// </summary>
	public float LaneSwitchingProgressCurve
	{
		get
		{		
			return m_CurrentControlSettings.m_LaneChangePositionCurve.Evaluate(LaneSwitchingProgress);		
		}
	}

	/// <summary>
	/// Calls the singleton base first, then computes m_GravityScale once; later changes to m_Mass
	/// are not picked up.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		m_GravityScale = m_Gravity * m_Mass;
	}

	/// <summary>
	/// Runs in Start so that SwipeInterpreter's Awake, which creates the InputController, has
	/// already run.
	/// </summary>
	public virtual void Start()
	{
		m_InputController = SingletonMonoBehaviour<SwipeInterpreter>.Instance.InputController;		
		m_CurrentControlSettings = m_ControlSettings[0];
	}

	protected virtual void UpdateControllerInput()
	{
		// Off still runs the lane change so a switch in progress can finish, but reads no new
		// input and zeroes tilt.
		if (m_ControlState != eControlState.Off)
		{
			ControlsAccelerometer();
			
			// Left is checked first, so a frame with both edges moves left.
			if (m_KnockerActive == false)
			{
				if (m_InputController.WasActivated(InputController.State.Left))
				{
					if (m_ControlState == eControlState.Invert)
					{
						m_BufferedLaneSwitch = 1;
					}
					else
					{
						m_BufferedLaneSwitch = -1;
					}
				}
				else if (m_InputController.WasActivated(InputController.State.Right))
				{
					if (m_ControlState == eControlState.Invert)
					{
						m_BufferedLaneSwitch = -1;
					}
					else
					{
						m_BufferedLaneSwitch = 1;
					}
				}
			}
			
			if (m_InputController.WasActivated(InputController.State.Up))
			{
				m_BufferedJumping = true;
			}

			if (m_InputController.WasActivated(InputController.State.Down))
			{
				m_BufferedDucking = true;
			}
			
			if (m_InputController.WasActivated(InputController.State.DoubleTap))
			{
				m_BufferedDoubleTap = true;
			}
			
			// Tap is buffered on its falling edge, unlike the other actions, so it is seen one
			// InputController.Update after it was raised.
			if (m_InputController.WasDeactivated(InputController.State.Tap))
			{
				m_BufferedTap = true;
			}

			// Runs after this call's lane input is buffered and before the jump and duck hooks.
			ControlsLaneChange();

			// A hook that returns true consumes the request; false keeps it for the next call.
			if (m_BufferedJumping)
			{
				if (ControlsJump())
				{
					m_BufferedJumping = false;
				}
			}

			if (m_BufferedDucking)
			{
				if (ControlsDuck())
				{
					m_BufferedDucking = false;
				}
			}
			
			if (m_BufferedTap)
			{
				if (ControlsTap())
				{
					m_BufferedTap = false;
				}
			}
			
			if (m_BufferedDoubleTap)
			{
				if (ControlsDoubleTap())
				{
					m_BufferedDoubleTap = false;
				}
			}
		}
		else
		{
			ControlsLaneChange();
			
			m_Accelerometer = Vector3.zero;
		}
	}

	protected virtual void ControlsAccelerometer()
	{
		if (m_InputController != null)
		{
			m_Accelerometer = m_InputController.m_Acceleration;
		}		
	}

	protected virtual void ControlsLaneChange()
	{
	}

	/// <summary>
	/// The default hooks consume every request without acting.
	/// </summary>
	protected virtual bool ControlsJump()
	{
		return true;
	}

	protected virtual bool ControlsDuck()
	{
		return true;
	}	
	
	protected virtual bool ControlsTap()
	{
		return true;
	}
	
	protected virtual bool ControlsDoubleTap()
	{
		return true;
	}
	
	/// <summary>
	/// Also resets the SwipeInterpreter, which clears its InputController states and any press in
	/// progress.
	/// </summary>
	public virtual void ClearControlStates()
	{
		SingletonMonoBehaviour<SwipeInterpreter>.Instance.Reset();
				
		m_BufferedJumping = false;
		m_BufferedDucking = false;
		m_BufferedDoubleTap = false;
		m_BufferedTap = false;
		m_BufferedLaneSwitch = 0;		
	}

	/// <summary>
	/// Diffs this call's raycast hits against the previous call's. CheckCollisions fires enter for
	/// new colliders and fills m_NewCollider, then CheckForColliderExit fires exit for colliders
	/// that are gone. With no hits, every previously touched collider gets an exit.
	/// </summary>
	protected virtual void CollisionsSystem(RaycastHit[] lColliderList, int lTrackLayer)
	{
		if (lColliderList != null && lColliderList.Length > 0)
		{
			m_NewCollider.Clear();
			m_TrackCollision = false;
			
			CheckCollisions(lColliderList, lTrackLayer);
			
			CheckForColliderExit();
			
			// Copies the entries instead of sharing the list, because m_NewCollider is cleared at
			// the start of the next call.
			m_LastCollider.Clear();
			m_LastCollider.AddRange(m_NewCollider);
		}
		else
		{
			m_NewCollider.Clear();
			
			CheckForColliderExit();
			
			m_LastCollider.Clear();
		}
	}

	protected virtual void CheckCollisions(RaycastHit[] lColliderList, int lTrackLayer)
	{
		if(lColliderList != null)
		{
			int i = 0;
		
			for (i = 0; i < lColliderList.Length; i++)
			{				
				if (lColliderList[i].collider.gameObject.layer == lTrackLayer)
				{
					m_TrackCollision = true;
					break;
				}
			}

			Collider lCollider = null;

			for (i = 0; i < lColliderList.Length; i++)
			{
				lCollider = lColliderList[i].collider;

				// Enter fires once per collider: not when it was hit on the last call, and not for
				// a second hit on the same collider in this list.
				if (!m_LastCollider.Contains(lCollider))
				{
					if (!m_NewCollider.Contains(lCollider))
					{
						OnTriggerEnterInternal(lColliderList[i], lTrackLayer);
						m_NewCollider.Add(lCollider);
					}
				}
				else
				{
					if (!m_NewCollider.Contains(lCollider))
					{
						m_NewCollider.Add(lCollider);
					}
				}
			}
		}
	}

	public virtual void OnTriggerEnterInternal(RaycastHit lRaycastHit, int lTrackLayer)
	{
	}

	protected virtual void CheckForColliderExit()
	{
		for (int i = 0; i < m_LastCollider.Count; i++)
		{
			if (!m_NewCollider.Contains(m_LastCollider[i]))
			{
				OnTriggerExitInternal(m_LastCollider[i]);
			}
		}
	}
	
	public virtual void OnTriggerExitInternal(Collider lCollider)
	{
	}	
	
	public virtual void ResetDistance()
	{
		m_Distance = m_DistanceUnscaled = m_OldDistance = 0.0f;
	}
	
	/// <summary>
	/// Awards whole units only after more than one unit has built up since the last award. Going
	/// from 0 to 3.7 returns 3 * multiplier and stores 3, so the 0.7 carries over. A gap of exactly
	/// 1.0 returns 0.
	/// </summary>
	protected virtual int UpdateDistanceScore()
	{
		if (m_Distance - m_OldDistance > 1.0f)
		{
			int lAddDistance = Mathf.FloorToInt(m_Distance - m_OldDistance);
			
			m_OldDistance = Mathf.FloorToInt(m_Distance);
			
			return (lAddDistance * m_DistanceScoreMultiplier);
		}
		
		return 0;
	}
	
	/// <summary>
	/// Starts at m_StartVelocity with target m_MinVelocity, so with the defaults Accelerate ramps
	/// from 7 to 16.
	/// </summary>
	public virtual void ResetVelocity()
	{
		m_TargetVelocity = m_MinVelocity;
		m_CurrentVelocity = m_StartVelocity;
		
		if(m_DebugTopSpeed==true)
		{
			m_TargetVelocity = m_MaxVelocity;
			m_CurrentVelocity = m_MaxVelocity;
		}		
	}

	/// <summary>
	/// Steps the current velocity toward lNewSpeed. Speeding up is clamped to land exactly on it,
	/// but slowing down is not clamped; for example, 20 toward 16 with deceleration 16 and dt 0.02
	/// gives 19.68.
	/// </summary>
	protected void Accelerate(float lNewSpeed, float lAcceleration, float lDeceleration)
	{
		if(m_CurrentVelocity < lNewSpeed)
		{
			m_CurrentVelocity = m_CurrentVelocity + (lAcceleration * Time.deltaTime);
			
			if (m_CurrentVelocity >= lNewSpeed)
			{
				m_CurrentVelocity = lNewSpeed;
			}
		}
		else
		{
			if (m_CurrentVelocity > lNewSpeed)
			{
				m_CurrentVelocity = m_CurrentVelocity - (lDeceleration * Time.deltaTime);
			}
		}
	}
	
	/// <summary>
	/// Stores and returns the offset; the parameterless overload passes the current lane's x.
	/// </summary>
	public float CenterCameraLane(float lOffset)
	{
		m_LaneOffset = lOffset;
		
		return m_LaneOffset;
	}
	
	public float CenterCameraLane()
	{
		 return CenterCameraLane(m_CurrentLanePosition.x);
	}
}
