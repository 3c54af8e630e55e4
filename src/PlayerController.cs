/*
 * Runs the player character of a jump-based endless runner. Each frame it moves the player
 * forward, reads its height from a precomputed jump arc and steers it sideways from filtered tilt
 * input. Downward capsule casts find landings and forward casts find obstacles. A state machine
 * (SetState runs EndState and then BeginState) decides which per-frame work runs. DoAction sends
 * actions through a multicast callback, so jumps, landings, deaths and level completion drive
 * animation, audio and the next jump. Level setup, intros, revive and exit are chains of Invoke
 * delays and fade callbacks that must fire in order.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The lane position, velocities, accelerometer, control state and control-setting array used below
/// are inherited from the runner base. Other code in this class reaches the live instance through
/// SingletonMonoBehaviour&lt;PlayerController&gt;.Instance.
/// </summary>
public class PlayerController : FFEndlessRunnerBase<PlayerController, DoodleControlSettings>
{
	[Header("~ Transforms ~")]
	[SerializeField]
	private Transform m_TransformRoot;
	[SerializeField]
	private Transform m_ModelTransform;
	[SerializeField]
	private Transform m_CollisionTransform;
	[SerializeField]
	private Transform m_CameraPivot;
	/// <summary>
	/// Offset added to the start or checkpoint position to place the camera pivot for transporter
	/// intros. Boss and Rocket setup also use it, and LevelSummary uses it as a local translation
	/// for the circle-camera outro.
	/// </summary>
	[SerializeField]
	private Vector3 m_TransporterIntroCameraPos;
	[SerializeField]
	private Vector3 m_JetpackIntroCameraPos;
	/// <summary>
	/// Applied with Translate after the pivot is moved onto the model, so it is an offset in the
	/// pivot's own axes, not in world axes.
	/// </summary>
	[SerializeField]
	private Vector3 m_JetpackOutroCameraPos;

	[Header("~ Character ~")]
	[SerializeField]
	private Transform m_CharacterAnchor;
	[SerializeField]
	private Transform m_AnimationTransform;
	[SerializeField]
	private Transform m_RigTransformRoot;
	[SerializeField]
	private AnimationManager m_AnimationManager;
	[SerializeField]
	private CharacterHandler m_CharacterHandler;
	[SerializeField]
	private GameObject m_Rocket;

	[Header("~ Particle Systems ~")]
	[SerializeField]
	private GameObject[] m_LandParticles;
	[SerializeField]
	private GameObject m_EffectsRoot;

	[Header("~ Curves ~")]
	[SerializeField]
	private AnimationCurve m_SlowCurve;
	/// <summary>
	/// These three curves are per-axis lerp weights, sampled with m_DeathClock, that carry the
	/// model from where it died to a point in front of the camera during a Generic death.
	/// </summary>
	[SerializeField]
	private AnimationCurve m_DeathCameraHitCurveX;
	[SerializeField]
	private AnimationCurve m_DeathCameraHitCurveY;
	[SerializeField]
	private AnimationCurve m_DeathCameraHitCurveZ;
	/// <summary>
	/// Sampled at 18 plus the arc distance offset, then multiplied into both the jump and the
	/// camera arc heights in UpdateMotion.
	/// </summary>
	[SerializeField]
	private AnimationCurve m_JumpArcScale;

	[Header("~ Sounds Misc ~")]
	[SerializeField]
	private AudioPoolClip m_AudioRevive;
	[SerializeField]
	private AudioPoolClip m_AudioCelebration;

	[Header("~ Platform Bounce ~")]
	[SerializeField]
	private float m_BounceingPlatformTime;
	[SerializeField]
	private AnimationCurve m_BounceingPlatformCurve;
	/// <summary>
	/// SetJumpPlatform falls back to these when it is given no platform details. SetJumpBounce
	/// always uses m_DefaultPlatform.
	/// </summary>
	[SerializeField]
	private PlatformDetails m_DefaultPlatform;
	[SerializeField]
	private PlatformDetails m_DefaultBossPlatform;

	[Header("~ Debug ~")]
	[SerializeField]
	private bool m_PauseOnDeath;

	/// <summary>
	/// Changed only through SetState, so the EndState and BeginState side effects always run on a
	/// real change.
	/// </summary>
	private eState m_State;
	/// <summary>
	/// Scratch flag used by ObstacleHit and EnemyProjectile to record whether the current hit
	/// kills. It is reset at the start of each of those calls.
	/// </summary>
	private bool m_DamagedState;
	/// <summary>
	/// Collider behind the last death. DeathInvoke uses its height for the liquid sink and
	/// broadcasts the death effect message to it.
	/// </summary>
	private Collider m_DamageCollider;
	private eAnimationPrefix m_AnimationPrefix;
	private float m_YPos;
	private RaycastHit m_RaycastHit;
	/// <summary>
	/// Shared hit buffer. Both the landing cast in UpdateMotion and the obstacle cast overwrite it,
	/// so it is only valid right after the cast that filled it.
	/// </summary>
	private RaycastHit[] m_RaycastHitList;
	/// <summary>
	/// The two capsule end points for the downward landing cast, set by CalculateCapsuleCollision.
	/// </summary>
	private Vector3 m_RaycastOffset1;
	private Vector3 m_RaycastOffset2;
	/// <summary>
	/// Model position relative to the transform root. Its y holds the jump height, while forward
	/// and side travel live in m_CurrentLanePosition.
	/// </summary>
	private Vector3 m_PlayerPos;
	private Quaternion m_PlayerRot;
	/// <summary>
	/// Height the camera follows. UpdateMotion derives it from the camera arc and then keeps it at
	/// or above m_CameraMinHeight on straight General tracks.
	/// </summary>
	private float m_CameraHeight;
	private float m_CameraMinHeight;
	/// <summary>
	/// Remaining real-time seconds of slow motion, and its reciprocal, which is used to turn the
	/// remainder into a 0..1 curve input.
	/// </summary>
	private float m_SlowDownTime;
	private float m_SlowDownDelta;
	private AnimationCurve m_CurrentAnimationCurve;
	private float m_CurrentAnimationTime;
	private float m_CurrentAnimationDecelTime;
	/// <summary>
	/// Distance to the chosen landing hit. It is set to int.MaxValue before each scan so that any
	/// real hit is smaller.
	/// </summary>
	private float m_FloorOffset;
	/// <summary>
	/// Becomes true at the first step where the arc height drops. Landings are only searched for
	/// while it is true, and SetJumpPlatform clears it.
	/// </summary>
	private bool m_Decending;
	private ActionCallback m_ActionCallback;
	private float m_WorldFloorHeight;
	/// <summary>
	/// Platform whose precalculated arc drives the current jump. It also supplies the landing sound
	/// and the arc type read by GameActionCallback.
	/// </summary>
	private PlatformDetails m_CurrentPlatform;
	/// <summary>
	/// Distance travelled since the current jump began. Advance grows it only while Running, and it
	/// is the main input to both arcs.
	/// </summary>
	private float m_CurrentArcDistance;
	/// <summary>
	/// Previous arc start height. Boss levels smooth it toward m_CurrentArcStartHeight so the
	/// camera does not jump when platform heights change.
	/// </summary>
	private float m_CurrentArcStartHeightOLD;
	private float m_CurrentArcStartHeight;
	private float m_CurrentArcEndHeight;
	/// <summary>
	/// How far the lane z was off the platform grid at landing. It is passed into arc evaluation
	/// and also picks hop or jump animations.
	/// </summary>
	private float m_CurrentArcDistanceOffset;
	private float m_ZOffset;
	/// <summary>
	/// One-shot request: the next landing switches to Stopped instead of starting another jump, and
	/// the flag is then cleared.
	/// </summary>
	private bool m_StopJumping;
	[SerializeField]
	private CalculatedArc m_JumpArc;
	[SerializeField]
	private CalculatedArc m_CameraArc;
	/// <summary>
	/// Low-pass filtered tilt written by LeanControl. Side collisions in Boss levels reset it to
	/// zero and in General levels reverse it.
	/// </summary>
	private float m_LS_OurTilt;
	/// <summary>
	/// Platform transform currently being pushed down by a landing. It is null when no bounce is
	/// running.
	/// </summary>
	private Transform m_BounceingPlatform;
	private float m_BounceingPlatformTimer;
	private ePlayerDeaths m_DeathType;
	/// <summary>
	/// Time value for the Generic death flight. It is reset in BeginState(Damaged) and advanced by
	/// UpdateDeath.
	/// </summary>
	private float m_DeathClock;
	private DeathEffectDetails m_DeathEffectDetails;
	private Vector3 m_DeathStartPosition;
	private Vector3 m_DeathMidPosition;
	private Vector3 m_DeathEndPosition;
	private LevelType m_LevelType;
	/// <summary>
	/// Euler rotation applied to the transform root. Boss levels steer with y and Rocket levels
	/// bank with z.
	/// </summary>
	private Vector3 m_LevelRotation;
	private bool m_ShootingActive;
	/// <summary>
	/// Set when a checkpoint platform is landed on. The revive path puts the player back at
	/// m_CheckpointStartPos.
	/// </summary>
	private bool m_CheckpointActive;
	private Vector3 m_CheckpointStartPos;
	/// <summary>
	/// Shields left and seconds of immunity after a shield absorbs a hit. While immunity is above
	/// zero, further hits neither kill nor use a shield.
	/// </summary>
	private ObscuredInt m_ShieldCount;
	private ObscuredFloat m_ImmunityTime;
	private float m_TDistance;
	/// <summary>
	/// Length of the downward landing cast. It grows by however far the player dropped this step,
	/// so fast falls cannot skip through a platform.
	/// </summary>
	private float m_TRayLength;
	private int m_TFlags;
	/// <summary>
	/// Model world position before and after the landing step. They are compared with the platform
	/// top to tell whether the player crossed it from above.
	/// </summary>
	private Vector3 m_CollisionPosOld;
	private Vector3 m_CollisionPosNew;

	[Header("~ Pickup Attraction ~")]
	[SerializeField]
	private float m_CollectablesAttractionRadius = 5f;
	[SerializeField]
	private float m_CoinAttractionRadius = 2.5f;

	[Header("~ Collision ~")]
	[SerializeField]
	private float m_CharacterWalkableHeight = 1f;

	/// <summary>
	/// Written by FixedUpdate and SetInitialPositionAndRotation. m_OldPlayerTransform is refreshed
	/// after every obstacle sweep.
	/// </summary>
	private Vector3 m_OldCollisionTransform = Vector3.zero;
	private Vector3 m_OldPlayerTransform = Vector3.zero;
	/// <summary>
	/// Camera behaviour name chosen by NewGame for the level type. Landings and ReverseGame(false)
	/// return the camera to it.
	/// </summary>
	private string m_CameraFollow = "Follow";
	private Vector3 m_IgnoreUpVector = new Vector3(1f, 0f, 1f);
	private string m_PlayerIntroAnimation = string.Empty;
	/// <summary>
	/// Weight of new tilt input in LeanControl's filter.
	/// </summary>
	private float m_LS_kFilteringFactor = 0.1f;
	private Vector3 m_BounceingPlatformPosition = Vector3.zero;
	/// <summary>
	/// Half-width that Rocket levels clamp the lane x to. NewGame overwrites it from the level's
	/// RocketRoot.
	/// </summary>
	private float m_WorldWidth = 10f;
	private ObscuredInt m_StarSpeckCounter = 0;
	private ObscuredBool m_StopPlayerInput = false;
	/// <summary>
	/// Fraction of the frame that each update step covers. Update sets it below 1 only while
	/// splitting a long frame into sub-steps.
	/// </summary>
	private float m_DeltaTimeMod = 1f;

	/// <summary>
	/// The setter is ignored while Running, so the model cannot be swapped out in the middle of a
	/// run.
	/// </summary>
	public Transform ModelTransform
	{
		get { return m_ModelTransform; }
		set
		{
			if (m_State != eState.Running)
			{
				m_ModelTransform = value;
			}
		}
	}

	/// <summary>
	/// Frame time scaled to the current sub-step. For example, a 0.05 s frame split into 3 steps
	/// gives 0.0167 s per step.
	/// </summary>
	private float PlayerDeltaTime
	{
		get { return Time.deltaTime * m_DeltaTimeMod; }
	}

	public Transform TransformRoot
	{
		get { return m_TransformRoot; }
	}

	public Transform CollisionTransform
	{
		get { return m_CollisionTransform; }
	}

	public Transform CharacterAnchor
	{
		get { return m_CharacterAnchor; }
	}

	public Transform RigTransformRoot
	{
		get { return m_RigTransformRoot; }
	}

	public CharacterHandler CharacterHandler
	{
		get { return m_CharacterHandler; }
	}

	public eAnimationPrefix AnimationPrefix
	{
		get { return m_AnimationPrefix; }
		set { m_AnimationPrefix = value; }
	}

	public bool TargetingActive
	{
		get { return m_ShootingActive; }
		set { m_ShootingActive = value; }
	}

	public Vector3 CurrentLanePosition
	{
		get { return m_CurrentLanePosition; }
	}

	public float TiltAmount
	{
		get { return m_LS_OurTilt; }
	}

	public bool CheckpointActive
	{
		get { return m_CheckpointActive; }
	}

	/// <summary>
	/// The lane position has y forced to 0 by SetPositionAndOrientation, so the height comes
	/// entirely from m_PlayerPos.
	/// </summary>
	public Vector3 CurrentPlayerPosition
	{
		get { return m_CurrentLanePosition + m_PlayerPos; }
	}

	public Vector3 CameraHeight
	{
		get
		{
			Vector3 position = m_CurrentLanePosition;
			position.y += m_CameraHeight;
			return position;
		}
	}

	public Collider DamageCollider
	{
		get { return m_DamageCollider; }
	}

	/// <summary>
	/// The setter also stores the reciprocal so the remaining time can be normalised. For example,
	/// 2 s gives a delta of 0.5, so with 1 s left the curve is sampled at 0.5.
	/// </summary>
	public float SlowDownTime
	{
		get { return m_SlowDownTime; }
		set
		{
			m_SlowDownTime = value;
			m_SlowDownDelta = 1f / m_SlowDownTime;
		}
	}

	public eState PlayerState
	{
		get { return m_State; }
	}

	public bool GameRunning
	{
		get { return m_State == eState.Running; }
	}

	public Transform StandCollisionPoint
	{
		get { return m_CurrentControlSettings.m_CC_StandTransform; }
	}

	public ActionCallback CharacterActionCallback
	{
		get { return m_ActionCallback; }
		set { m_ActionCallback = value; }
	}

	public float TiltSensitivity
	{
		get { return m_CurrentControlSettings.m_TiltSensitivity; }
		set { m_CurrentControlSettings.m_TiltSensitivity = value; }
	}

	/// <summary>
	/// Prefix used for in-game animations. It always resolves to OnFoot.
	/// </summary>
	public eAnimationPrefix GameAnimationPrefix
	{
		get { return eAnimationPrefix.OnFoot; }
	}

	/// <summary>
	/// Writes the velocity into the active control settings and the live speed together, so the
	/// change applies at once and survives ResetVelocity.
	/// </summary>
	public float DebugVelocity
	{
		get { return m_CurrentControlSettings.m_Velocity; }
		set { m_CurrentControlSettings.m_Velocity = m_CurrentVelocity = value; }
	}

	public float GameMinVelocity
	{
		get { return m_MinVelocity; }
		set { m_MinVelocity = value; }
	}

	public float GameMaxVelocity
	{
		get { return m_MaxVelocity; }
		set { m_MaxVelocity = value; }
	}

	public int StarSpecks
	{
		get { return m_StarSpeckCounter; }
	}

	public LevelType LevelType
	{
		get { return m_LevelType; }
	}

	public bool StopJumping
	{
		set { m_StopJumping = value; }
	}

	public bool StopPlayerInput
	{
		get { return m_StopPlayerInput; }
		set { m_StopPlayerInput = value; }
	}

	public int ShieldCount
	{
		get { return m_ShieldCount; }
	}

	/// <summary>
	/// Direction the model faces, built from forward speed plus tilt scaled by sensitivity. For
	/// example, velocity 10, tilt 0.5 and sensitivity 4 give (2,0,10), normalised to about
	/// (0.196,0,0.981), which UpdatePositions turns into a yaw of about 11.3°.
	/// </summary>
	public Vector3 PlayerMovementVector
	{
		get
		{
			Vector3 forward = new Vector3(0f, 0f, m_CurrentVelocity);
			Vector3 side = new Vector3(TiltAmount * TiltSensitivity, 0f, 0f);
			return (forward + side).normalized;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// Uses the first control settings entry until NewGame picks the one for the level type.
		m_CurrentControlSettings = m_ControlSettings[0];
	}

	public override void Start()
	{
		AnimationPrefix = eAnimationPrefix.FrontEnd;
		// The order matters. Game logic is subscribed before audio, so on a Land action
		// GameActionCallback runs first and starts the next jump, the jump sound plays, and only
		// then does AudioActionCallback play the landing sound.
		m_ActionCallback += GameActionCallback;
		m_ActionCallback += AudioActionCallback;
		ControlState = eControlState.Off;
		// The handler is registered on a static event, so OnDestroy must remove it or the event
		// would keep calling a destroyed controller.
		InputManager.OnClick += OnClick;
		base.Start();
	}

	private void OnDestroy()
	{
		InputManager.OnClick -= OnClick;
	}

	public void ResetCamera()
	{
		SetCameraState(m_CameraFollow, false);
	}

	public void BeginGameCamera()
	{
		SetCameraState(m_CameraFollow, true);
	}

	/// <summary>
	/// Prepares a run. It reads the level's type and intro from the root "Level Data" object, picks
	/// control settings and a camera behaviour, places the player, resets shields, immunity,
	/// velocity and counters, then raises StartLevel. Without level data the pivot and player go to
	/// fixed defaults.
	/// </summary>
	public void NewGame()
	{
		m_ShootingActive = true;
		ResetDistance();
		StartMetrics();

		GameObject levelData = GameObject.Find("/Level Data");
		if (levelData != null)
		{
			LevelDataBase levelDataBase = levelData.GetComponent<LevelDataBase>();
			if (levelDataBase != null)
			{
				m_PlayerIntroAnimation = levelDataBase.IntroAnimation;
				m_LevelType = levelDataBase.GetLevelType();
				// The control settings array is indexed by the integer value of LevelType, so it
				// needs an entry at each index used by a level.
				m_CurrentControlSettings = m_ControlSettings[(int)m_LevelType];
				SingletonMonoBehaviour<CameraController>.Instance.CameraLevelType = m_LevelType;

				switch (m_LevelType)
				{
				case LevelType.General:
					m_CameraFollow = "Follow";
					// Input stays locked through the intro until Invoke_StartGameCamera releases
					// it.
					m_StopPlayerInput = true;
					LevelRoot levelRoot = levelDataBase as LevelRoot;
					if (levelRoot != null)
					{
						m_CheckpointStartPos = levelRoot.StartPlatform();
					}
					else
					{
						m_CheckpointStartPos = levelData.transform.position;
					}
					SetPositionAndOrientation(m_CheckpointStartPos);
					// Lines the generated track's row index up with the start position, so
					// row-based platform choice and heights begin at the right row.
					SingletonMonoBehaviour<GeneratedTrackManager>.Instance.FindRowIndex(m_CheckpointStartPos);
					break;

				case LevelType.Boss:
					m_CameraFollow = "FollowCircle";
					m_ShootingActive = false;
					m_StopPlayerInput = true;
					BossRoot bossRoot = levelData.GetComponent<BossRoot>();
					if (bossRoot != null)
					{
						// Boss levels put the player on a ring. The lane z is set to minus the
						// radius (radius 20 gives z = -20), and steering later turns the root
						// about y instead of moving along z.
						Vector3 startPosition = new Vector3(0f, levelData.transform.position.y, 0f);
						SetPositionAndOrientation(startPosition);
						m_CurrentLanePosition.z = -bossRoot.LevelRadius;
						startPosition.z = -bossRoot.LevelRadius;
						startPosition.y = 0f;
						m_TransformRoot.localPosition = startPosition;
						m_CameraPivot.position = m_TransporterIntroCameraPos + startPosition;
					}
					break;

				case LevelType.Rocket:
					m_CameraFollow = "FollowRocket";
					RocketRoot rocketRoot = levelData.GetComponent<RocketRoot>();
					if (rocketRoot != null)
					{
						m_WorldWidth = rocketRoot.WorldWidth;
						m_CameraPivot.position = m_TransporterIntroCameraPos + levelData.transform.position;
						SetPositionAndOrientation(levelData.transform.position);
						if (m_Rocket != null)
						{
							m_Rocket.SetActive(true);
						}
					}
					break;
				}
			}
			// Sends the reset messages to the enemy, collectable, decoration and level roots. This
			// only runs when level data was found.
			ResetBroadcast();
		}
		else
		{
			m_CameraPivot.position = m_TransporterIntroCameraPos;
			SetPositionAndOrientation(new Vector3(0f, 1f, 0f));
		}

		// Shields carry over from an active shield boost. Otherwise the run starts with none.
		if (SingletonMonoBehaviour<BoostManager>.Instance.Shield.BoostActive)
		{
			m_ShieldCount = SingletonMonoBehaviour<BoostManager>.Instance.Shield.ShieldCount;
		}
		else
		{
			m_ShieldCount = 0;
		}

		m_ImmunityTime = 0f;
		ResetVelocity();
		m_StarSpeckCounter = 0;
		m_CheckpointActive = false;
		// Neither callback shown here acts on StartLevel. It only reaches other handlers added
		// through CharacterActionCallback.
		DoAction(eAction.StartLevel);
	}

	/// <summary>
	/// Uses the same start-position lookup as NewGame and clears the checkpoint flag. It calls
	/// GetComponent on the found object without a null check, so "Level Data" must exist.
	/// </summary>
	public void ResestCheckpointToStart()
	{
		GameObject levelData = GameObject.Find("/Level Data");
		LevelDataBase levelDataBase = levelData.GetComponent<LevelDataBase>();
		LevelRoot levelRoot = levelDataBase as LevelRoot;
		if (levelRoot != null)
		{
			m_CheckpointStartPos = levelRoot.StartPlatform();
		}
		else
		{
			m_CheckpointStartPos = levelData.transform.position;
		}
		m_CheckpointActive = false;
	}

	public override void ResetVelocity()
	{
		// Min, max and start speed all take the settings velocity, so the run begins at one fixed
		// speed before the base reset runs.
		m_MinVelocity = m_MaxVelocity = m_StartVelocity = m_CurrentControlSettings.m_Velocity;
		base.ResetVelocity();
	}

	private void BroadcastObject(string lObject, string lMessage)
	{
		GameObject target = GameObject.Find(lObject);
		if (target != null)
		{
			// DontRequireReceiver lets objects without a matching method ignore the message
			// without an error.
			target.BroadcastMessage(lMessage, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Plays the intro and schedules Invoke_PostIntro: after 2.33 s for transporter intros, or 4.3
	/// s for the on-foot intro. The prefix is set to OnFoot at the end, after the intro clip has
	/// already started under its own prefix, so later animation names resolve to OnFoot_*.
	/// </summary>
	public void DoIntro(bool lUseTransporter)
	{
		if (m_LevelType != LevelType.Boss)
		{
			if (lUseTransporter)
			{
				m_CameraPivot.position = m_TransporterIntroCameraPos + m_CheckpointStartPos;
				AnimationPrefix = eAnimationPrefix.Transporter;
				PlayAnimationInstant("Intro", true);
				SingletonMonoBehaviour<Transporter>.Instance.ActivateTransporter(false);
				Invoke("Invoke_PostIntro", 2.33f);
			}
			else
			{
				m_CameraPivot.position = m_JetpackIntroCameraPos + m_CheckpointStartPos;
				AnimationPrefix = eAnimationPrefix.OnFoot;
				PlayAnimationInstant("IntroLevel", true);
				Invoke("Invoke_PostIntro", 4.3f);
			}
		}
		else
		{
			AnimationPrefix = eAnimationPrefix.Transporter;
			PlayAnimationInstant("Intro", true);
			SingletonMonoBehaviour<Transporter>.Instance.ActivateBossTransporter(false);
			Invoke("Invoke_PostIntro", 2.33f);
		}
		AnimationPrefix = eAnimationPrefix.OnFoot;
	}

	/// <summary>
	/// Starts the endless run, then switches to the game camera half a second later.
	/// </summary>
	public void Invoke_PostIntro()
	{
		SingletonMonoBehaviour<GameController>.Instance.StartEndless();
		Invoke("Invoke_StartGameCamera", 0.5f);
	}

	public void Invoke_StartGameCamera()
	{
		BeginGameCamera();
		if (m_LevelType != LevelType.Boss)
		{
			// Boss levels keep input locked here.
			m_StopPlayerInput = false;
		}
	}

	/// <summary>
	/// Replaces the character whose animations and rig this controller drives. When the handler is
	/// null, the previous animation manager is kept. The anchor's FFSequencer, if present, is
	/// pointed at the new Animation.
	/// </summary>
	public void UpdateCharacter(CharacterHandler lCharacterHandler, Transform lAnimationTransform, Transform lRigTransform)
	{
		m_CharacterHandler = lCharacterHandler;
		if (m_CharacterHandler != null)
		{
			m_AnimationManager = lCharacterHandler.CharacterAnimationManager;
		}
		m_AnimationTransform = lAnimationTransform;
		m_RigTransformRoot = lRigTransform;

		if (m_CharacterAnchor != null)
		{
			FFSequencer sequencer = m_CharacterAnchor.GetComponent<FFSequencer>();
			if (sequencer != null)
			{
				sequencer.AnimationReferance = m_AnimationManager.m_Animation;
			}
		}
	}

	/// <summary>
	/// Destroys the current character's objects and clears the references. All animation helpers
	/// use m_AnimationManager directly, so UpdateCharacter must run before any animation plays
	/// again.
	/// </summary>
	public void RemoveCharacter()
	{
		Destroy(m_AnimationManager.gameObject);
		Destroy(m_AnimationTransform.gameObject);
		m_CharacterHandler = null;
		m_AnimationManager = null;
		m_RigTransformRoot = null;
		m_AnimationTransform = null;
	}

	/// <summary>
	/// Switches to Stopped first, which zeroes speed and turns off effects, then stores the
	/// position with y cleared. For example, (3,5,40) becomes lane (3,0,40) with m_PlayerPos
	/// (0,5,0).
	/// </summary>
	public void SetPositionAndOrientation(Vector3 lPosition)
	{
		SetState(eState.Stopped, false);
		m_CurrentLanePosition = lPosition;
		m_CurrentLanePosition.y = 0f;
		m_CurrentArcDistanceOffset = 0f;
		SetInitialPositionAndRotation(lPosition, Quaternion.identity);
		SingletonMonoBehaviour<FollowManager>.Instance.ResetMovement();
	}

	/// <summary>
	/// Resets the height, rotations, tilt, level rotation, arc heights and ground flag for a fresh
	/// start at lPosition. lRotation is not read; every rotation is set to identity.
	/// </summary>
	public void SetInitialPositionAndRotation(Vector3 lPosition, Quaternion lRotation)
	{
		m_PlayerPos = Vector3.zero;
		m_PlayerPos.y = lPosition.y;
		m_PlayerRot = Quaternion.identity;

		m_CharacterAnchor.localPosition = m_AnimationTransform.localPosition = Vector3.zero;
		m_CharacterAnchor.localRotation = m_CollisionTransform.localRotation = m_AnimationTransform.localRotation = m_InterpolatedLaneOrientation = Quaternion.identity;

		m_CameraHeight = m_PlayerPos.y;
		m_OldCollisionTransform = lPosition;
		m_OldPlayerTransform = lPosition;
		m_CurrentArcStartHeightOLD = m_CurrentArcStartHeight = 0f;
		m_OnGround = true;
		m_LevelRotation = m_Accelerometer = Vector3.zero;
		// Clears the inherited contact sets so contacts from before the reset do not count as
		// ongoing after it.
		m_NewCollider.Clear();
		m_LastCollider.Clear();
		m_LS_OurTilt = 0f;
		UpdatePositions();
	}

	/// <summary>
	/// Starts the revive chain. It fades to black, then SaveMeResumeGame_FadeCallback rebuilds the
	/// track, SaveMeResumeGame_LoadCallback puts the player back at the checkpoint and fades in,
	/// and SaveMeResumeGame_PlayCallback starts jumping again. The pending restart popup from
	/// DeathInvoke is cancelled first.
	/// </summary>
	public void SaveMeResumeGame()
	{
		CancelInvoke("Invoke_StartRestartPopup");
		ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeColour = Color.black;
		ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeIn(0.5f, SaveMeResumeGame_FadeCallback);
	}

	public void CancelRestartPopupInvoke()
	{
		CancelInvoke("Invoke_StartRestartPopup");
	}

	public void SaveMeResumeGame_FadeCallback()
	{
		SingletonMonoBehaviour<GeneratedTrackManager>.Instance.EndGeneratedTrack();
		// SaveMeResumeGame_StartLoadInvoke is scheduled through InvokeFrameFF with a count of 2.
		// Time scale is restored here because slow motion may still be applied from the death.
		this.InvokeFrameFF("SaveMeResumeGame_StartLoadInvoke", 2, new object[0]);
		Time.timeScale = 1f;
		ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
	}

	public void SaveMeResumeGame_StartLoadInvoke()
	{
		GeneratedTrackManager trackManager = SingletonMonoBehaviour<GeneratedTrackManager>.Instance;
		// Rebuilds the track for the same Day that was just ended, and the load callback continues
		// the revive.
		trackManager.StartGeneratedTrack(trackManager.Day, SaveMeResumeGame_LoadCallback);
	}

	public void SaveMeResumeGame_LoadCallback()
	{
		SetPositionAndOrientation(m_CheckpointStartPos);
		ResetBroadcast();
		// Restores the inherited target speed, because SetPositionAndOrientation left the speed at
		// zero.
		m_CurrentVelocity = m_TargetVelocity;
		ResetCamera();
		SingletonMonoBehaviour<CameraController>.Instance.MainCamera.gameObject.SetActive(true);
		m_AnimationManager.Stop();
		AnimationPrefix = GameAnimationPrefix;
		PlayAnimationInstant("Cycle", true);
		UpdatePositions();
		UpdateAdvance();
		ShowHudDelay_Invoke();
		SingletonMonoBehaviour<BrivaRo.DesignPatterns.ServiceLocators.ServiceLocator>.Instance.GetService<BrivaRo.PickupManager.FFPickupManager>().PausePickups(false);
		SingletonMonoBehaviour<GameController>.Instance.ResetAmbientToCheckpoint();
		DoAction(eAction.Revive);
		// Cancels any pending jetpack or hide invokes and shows the mesh again, since a death
		// effect may have hidden it.
		CancelInvoke("Invoke_CallDeactivateJetpack");
		CancelInvoke("Invoke_HidePlayer");
		m_CharacterHandler.m_MeshTransform.gameObject.SetActive(true);

		// Boss levels rerun the ring placement from NewGame and keep input locked. Other levels
		// resync the track row to the checkpoint.
		if (m_LevelType != LevelType.Boss)
		{
			SingletonMonoBehaviour<GeneratedTrackManager>.Instance.FindRowIndex(m_CheckpointStartPos);
		}
		else
		{
			m_StopPlayerInput = true;
			GameObject levelData = GameObject.Find("/Level Data");
			BossRoot bossRoot = levelData.GetComponent<BossRoot>();
			if (bossRoot != null)
			{
				Vector3 startPosition = new Vector3(0f, levelData.transform.position.y, 0f);
				SetPositionAndOrientation(startPosition);
				m_CurrentLanePosition.z = -bossRoot.LevelRadius;
				startPosition.z = -bossRoot.LevelRadius;
				startPosition.y = 0f;
				m_TransformRoot.localPosition = startPosition;
			}
		}

		// Looks up the death effect for the same death type and turns it off, undoing what
		// DeathInvoke switched on.
		m_DeathEffectDetails = SingletonMonoBehaviour<ThemeManager>.Instance.FindDeath(m_DeathType);
		if (m_DeathEffectDetails != null)
		{
			m_DeathEffectDetails.DeactivateEffect(this);
		}

		ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeOut(0.5f, SaveMeResumeGame_PlayCallback);
	}

	/// <summary>
	/// Runs after the fade-in. On row 0 the StartLine platform arc is used, otherwise the Normal
	/// arc. The jump is started before switching to Running, and syncing the previous start height
	/// stops the Boss camera from easing in from an old height.
	/// </summary>
	public void SaveMeResumeGame_PlayCallback()
	{
		ControlState = eControlState.Normal;
		if (m_LevelType != LevelType.Boss)
		{
			SingletonMonoBehaviour<GeneratedTrackManager>.Instance.FindRowIndex(m_CheckpointStartPos);
		}

		if (SingletonMonoBehaviour<GeneratedTrackManager>.Instance.RowCurrentIndex == 0)
		{
			SetJumpPlatform(SingletonMonoBehaviour<ThemeManager>.Instance.GetPlatformByName("StartLine"), null);
		}
		else
		{
			SetJumpPlatform(SingletonMonoBehaviour<ThemeManager>.Instance.GetPlatformByName("Normal"), null);
		}

		m_CurrentArcStartHeightOLD = m_CurrentArcStartHeight;
		DoAction(eAction.Jumnp);
		SetState(eState.Running, false);
	}

	private void ResetBroadcast()
	{
		// The follow, object and trigger resets go to each root group in this order.
		BroadcastGroup("ResetFollowObject");
		BroadcastGroup("ResetObject");
		BroadcastGroup("ResetTriggers");
	}

	private void BroadcastGroup(string lMessage)
	{
		BroadcastObject("/Enemies", lMessage);
		BroadcastObject("/Collectables", lMessage);
		BroadcastObject("/Decorations", lMessage);
		BroadcastObject("/Level Data", lMessage);
	}

	/// <summary>
	/// Splits long frames into sub-steps. For example, a deltaTime of 0.05 s gives a ratio of 3.0,
	/// so there are 3 steps with a modifier of 1/3. At 0.017 s the ratio is 1.02, within the 1.05
	/// tolerance, so one step runs. A deltaTime of zero or less (paused) gives one step with a
	/// modifier of 1.
	/// </summary>
	private void Update()
	{
		if (Time.deltaTime <= 0f)
		{
			m_DeltaTimeMod = 1f;
			InnerUpdate();
		}
		else
		{
			// Split long frames into 60 fps sub-steps
			float frameRatio = Time.deltaTime / (1f / 60f);
			if (frameRatio > 1.05f)
			{
				int steps = Mathf.CeilToInt(frameRatio);
				m_DeltaTimeMod = 1f / steps;
				for (int step = 0; step < steps; step++)
				{
					InnerUpdate();
					// An extra obstacle sweep after each sub-step, so obstacles are also tested at
					// every intermediate position within a long frame.
					if (Time.timeScale > 0f && GameRunning)
					{
						UpdateCollisionObsticle();
						m_OldPlayerTransform = m_ModelTransform.position;
					}
				}
				m_DeltaTimeMod = 1f;
			}
			else
			{
				m_DeltaTimeMod = 1f;
				InnerUpdate();
			}
		}
	}

	/// <summary>
	/// Does nothing while GameController is outside LevelGameplay, apart from PostInnerUpdate,
	/// whose own guard also needs Running. While Running with time scale 0, only the height is
	/// updated and nothing advances.
	/// </summary>
	private void InnerUpdate()
	{
		if (SingletonMonoBehaviour<GameController>.Instance.state == GameController.State.LevelGameplay)
		{
			switch (m_State)
			{
			case eState.Running:
				if (Time.timeScale <= 0f)
				{
					UpdateMotion();
				}
				else
				{
					UpdateControllerInput();
					UpdateAdvance();

					// Tilt is clamped to ±0.75, forced to 0 while input is locked, and negated in
					// the inverted control state used by reversed sections.
					float tilt = Mathf.Clamp(m_Accelerometer.x, -0.75f, 0.75f);
					if (m_StopPlayerInput)
					{
						tilt = 0f;
					}
					if (ControlState == eControlState.Invert)
					{
						tilt = -tilt;
					}

					switch (m_LevelType)
					{
					case LevelType.General:
						UpdateMotion();
						// In General levels LeanControl gives the target x, and UpdateSideMotion
						// may clamp it and kill the player if a side cast hits a wall.
						float targetX = LeanControl(m_CurrentLanePosition.x, tilt, m_CurrentControlSettings.m_TiltSensitivity);
						m_CurrentLanePosition.x = UpdateSideMotion(m_CurrentLanePosition.x, targetX);
						break;

					case LevelType.Rocket:
						// Rocket levels have no jump arc. The x is clamped to ±m_WorldWidth, and
						// the root is banked up to 45° by the curve value. The SmoothDamp velocity
						// starts at zero on each call.
						m_CurrentLanePosition.x = Mathf.Clamp(LeanControl(m_CurrentLanePosition.x, tilt, m_CurrentControlSettings.m_TiltSensitivity), -m_WorldWidth, m_WorldWidth);
						float rotationVelocity = 0f;
						m_LevelRotation.z = Mathf.SmoothDamp(m_LevelRotation.z, -(m_CurrentControlSettings.m_LaneChangeZRotationCurve.Evaluate(m_Accelerometer.x) * 45f), ref rotationVelocity, 0.05f);
						break;

					case LevelType.Boss:
						UpdateMotion();
						// Boss tilt is negated and turned into a y angle around the ring. The lane
						// orientation follows it, so the root position rotates around the ring
						// centre.
						float targetAngle = LeanControl(m_LevelRotation.y, -tilt, m_CurrentControlSettings.m_TiltSensitivity);
						m_LevelRotation.y = UpdateSideMotionCircle(m_LevelRotation.y, targetAngle);
						m_InterpolatedLaneOrientation = Quaternion.Euler(m_LevelRotation);
						break;
					}

					UpdatePositions();
				}

				UpdateSlowMotion();
				UpdateBouncingPlatform();

				if (SingletonMonoBehaviour<BoostManager>.Instance.CoinMagnet.BoostActive)
				{
					// While the coin magnet boost is active, every small coin inside its radius is
					// pulled toward the model each step.
					Collider[] colliders = Physics.OverlapSphere(m_ModelTransform.position, SingletonMonoBehaviour<BoostManager>.Instance.CoinMagnet.CoinMagnetRadius);
					for (int i = 0; i < colliders.Length; i++)
					{
						if (colliders[i].gameObject.tag == "Pickup_CoinSmall")
						{
							PickupAttract attract = colliders[i].GetComponent<PickupAttract>();
							attract.Attract(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform, 200f);
						}
					}
				}
				break;

			case eState.Stopped:
			case eState.LevelComplete:
			case eState.Finish:
				break;

			case eState.Damaged:
				UpdateDeath();
				break;
			}

			// Immunity counts down in scaled, sub-stepped time, whatever the player state is.
			if (m_ImmunityTime > 0f)
			{
				m_ImmunityTime = m_ImmunityTime - PlayerDeltaTime;
			}
		}

		PostInnerUpdate();
	}

	/// <summary>
	/// Counts down in unscaled time so that slow motion lasts real seconds. For example, with 2 s
	/// set and 1.5 s left the curve is sampled at 0.75. The time scale goes back to 1 once the
	/// timer drops below zero. The time scale &gt; 0 guard means a full pause freezes the
	/// countdown.
	/// </summary>
	private void UpdateSlowMotion()
	{
		if (Time.timeScale > 0f && m_SlowDownTime > 0f)
		{
			m_SlowDownTime -= Time.unscaledDeltaTime;
			if (m_SlowDownTime < 0f)
			{
				m_SlowDownTime = 0f;
				Time.timeScale = 1f;
			}
			else
			{
				Time.timeScale = m_SlowCurve.Evaluate(m_SlowDownTime * m_SlowDownDelta);
			}
		}
	}

	private void UpdateBouncingPlatform()
	{
		if (m_BounceingPlatform != null)
		{
			m_BounceingPlatformTimer += PlayerDeltaTime;
			Vector3 position = m_BounceingPlatform.position;
			// Lowers the platform by the curve value over normalised time. For example, at 0.25 s
			// into a 0.5 s bounce the curve is sampled at 0.5.
			position.y = m_BounceingPlatformPosition.y + -1f * m_BounceingPlatformCurve.Evaluate(1f / m_BounceingPlatformTime * m_BounceingPlatformTimer);
			m_BounceingPlatform.position = position;

			if (m_BounceingPlatformTimer >= m_BounceingPlatformTime)
			{
				// Once the time is up the platform snaps back to its exact resting position, so
				// curve rounding never leaves it out of place.
				m_BounceingPlatform.position = m_BounceingPlatformPosition;
				m_BounceingPlatform = null;
			}
		}
	}

	private void PostInnerUpdate()
	{
		// Sweeps for obstacles and records the model position after each update step, but only
		// while Running and not paused.
		if (Time.timeScale > 0f && GameRunning)
		{
			UpdateCollisionObsticle();
			m_OldPlayerTransform = m_ModelTransform.position;
		}
	}

	private void FixedUpdate()
	{
		if (Time.timeScale > 0f && GameRunning)
		{
			// Records the collision transform position once per physics step while the run is
			// live.
			m_OldCollisionTransform = m_CollisionTransform.position;
		}
	}

	protected override void UpdateControllerInput()
	{
		if (GameRunning)
		{
			base.UpdateControllerInput();
		}
		else
		{
			// Outside Running the accelerometer is zeroed, so no tilt carries over when a run
			// starts again.
			m_Accelerometer = Vector3.zero;
		}
	}

	protected override bool ControlsTap()
	{
		return true;
	}

	/// <summary>
	/// Reads the model's last local position, then sets the new height: start height + jump
	/// arc(distance, offset) × scale(18 + offset). Boss cameras follow a smoothed start height with
	/// no offset, General cameras use the same scaling as the player, and Rocket levels leave the
	/// camera height as it was. After the apex, a downward capsule cast decides between landing,
	/// bouncing and falling to death.
	/// </summary>
	private void UpdateMotion()
	{
		m_PlayerPos = m_ModelTransform.localPosition;
		m_PlayerRot = Quaternion.identity;
		float oldHeight = m_PlayerPos.y;

		if (m_CurrentPlatform != null)
		{
			m_PlayerPos.y = m_CurrentArcStartHeight + m_JumpArc.EvaluateDistance(m_CurrentArcDistance, m_CurrentArcDistanceOffset) * m_JumpArcScale.Evaluate(18f + m_CurrentArcDistanceOffset);
			float heightVelocity = 0f;
			switch (m_LevelType)
			{
			case LevelType.Boss:
				m_CurrentArcStartHeightOLD = Mathf.SmoothDamp(m_CurrentArcStartHeightOLD, m_CurrentArcStartHeight, ref heightVelocity, 0.1f);
				m_CameraHeight = m_CurrentArcStartHeightOLD + m_CameraArc.EvaluateDistance(m_CurrentArcDistance, 0f);
				break;
			case LevelType.General:
				m_CameraHeight = m_CurrentArcStartHeight + m_CameraArc.EvaluateDistance(m_CurrentArcDistance, m_CurrentArcDistanceOffset) * m_JumpArcScale.Evaluate(18f + m_CurrentArcDistanceOffset);
				break;
			}
		}

		if (m_Decending)
		{
			CalculateCapsuleCollision(oldHeight);
			// Only the platform and enemy layers can stop a fall. m_TRayLength sets how far down
			// the cast reaches.
			m_RaycastHitList = Physics.CapsuleCastAll(m_RaycastOffset1, m_RaycastOffset2, m_CurrentControlSettings.m_WalkableSphereRadius, Vector3.down, m_TRayLength, (int)(LayersFlags.Platforms | LayersFlags.Enemy));

			// The landing scan also runs with no hits once the player is at or below the arc's end
			// height. With no hits m_FloorOffset stays at int.MaxValue, which leads into the fall
			// death below.
			if (m_RaycastHitList.Length > 0 || m_PlayerPos.y <= m_CurrentArcStartHeight + m_JumpArc.EndValue)
			{
				m_FloorOffset = int.MaxValue;
				for (int i = 0; i < m_RaycastHitList.Length; i++)
				{
					// A high-obstacle platform takes priority over every other hit and ends the
					// scan. Otherwise the nearest hit wins, and zero-distance hits (the capsule
					// already overlapping at the start) are accepted.
					if (m_RaycastHitList[i].collider.CompareTag("ObstaclePlatformHigh"))
					{
						m_RaycastHit = m_RaycastHitList[i];
						m_FloorOffset = m_RaycastHit.distance;
						break;
					}
					if (m_RaycastHitList[i].distance == 0f || (m_RaycastHitList[i].distance > 0f && m_RaycastHitList[i].distance < m_FloorOffset))
					{
						m_RaycastHit = m_RaycastHitList[i];
						m_FloorOffset = m_RaycastHit.distance;
					}
				}

				// A hit within the cast length is a landing candidate. With nothing close enough,
				// the player has missed every platform and dies by falling.
				if (m_FloorOffset < m_TRayLength)
				{
					m_CollisionPosOld = m_ModelTransform.position;
					m_CollisionPosNew = m_CurrentLanePosition + m_PlayerPos;

					// A landing only registers when the height dropped this step and the player
					// was airborne, so one contact cannot land twice.
					if (m_PlayerPos.y < m_ModelTransform.localPosition.y && !m_OnGround)
					{
						m_OnGround = true;
						Collider hitCollider = m_RaycastHit.collider;

						// The message goes to the collider's parent when it has one, so scripts on
						// sibling objects of the platform also receive it.
						if (hitCollider.transform.parent != null)
						{
							hitCollider.transform.parent.BroadcastMessage("DoTrigger", "Landing", SendMessageOptions.DontRequireReceiver);
						}
						else
						{
							hitCollider.gameObject.BroadcastMessage("DoTrigger", "Landing", SendMessageOptions.DontRequireReceiver);
						}

						if (hitCollider.gameObject.layer == (int)LayersEnum.Platforms)
						{
							float platformHeight = hitCollider.transform.position.y;
							// When a General landing crosses the platform top from above, lane z
							// is aligned to the arc grid. For example, if RoundDistance returns 41
							// for z 41.4, z snaps to 41 and the offset clears. If it returns 40
							// for z 42.5, z is kept and the offset -2.5 goes into the next arc.
							if (m_LevelType == LevelType.General && m_CollisionPosOld.y >= platformHeight && m_CollisionPosNew.y <= platformHeight)
							{
								float roundedDistance = m_CurrentPlatform.GetPrecalculateArc.RoundDistance(m_CurrentLanePosition.z);
								if (Mathf.Abs(m_CurrentLanePosition.z - roundedDistance) < 1f)
								{
									m_CurrentLanePosition.z = roundedDistance;
									m_CurrentArcDistanceOffset = 0f;
								}
								else
								{
									m_CurrentArcDistanceOffset = roundedDistance - m_CurrentLanePosition.z;
								}
								m_PlayerPos.y = hitCollider.transform.position.y;
								m_FloorOffset = m_RaycastHit.point.y - m_CurrentLanePosition.y;
							}
							else
							{
								m_PlayerPos.y = hitCollider.transform.position.y;
							}

							SetCameraState(m_CameraFollow, true);
							// Takes the landed platform's details from the track pool and builds
							// the next arc from them. The Land action then starts the next jump
							// through GameActionCallback.
							SetJumpPlatform(SingletonMonoBehaviour<GeneratedTrackManager>.Instance.FindPooledObject(hitCollider.gameObject), hitCollider.gameObject);
							DoAction(eAction.Land);
						}
						else
						{
							// Hits that are not on the platform layer, such as enemies, bounce the
							// player with a flat arc from its current height.
							SetJumpBounce();
							DoAction(eAction.Bounce);
						}
					}
				}
				else
				{
					m_FloorOffset = m_WorldFloorHeight;
					KillPlayer(ePlayerDeaths.Fall);
				}
			}
		}
		else
		{
			// The apex is the first step where the height falls. It sets descending, switches to
			// the falling camera if the arc asks for it, and swaps to the descending clip that
			// matches the ascending one.
			if (m_PlayerPos.y < m_ModelTransform.localPosition.y && !m_Decending)
			{
				m_Decending = true;
				if (m_CurrentPlatform.GetPrecalculateArc.FallingCamera)
				{
					SetCameraState("FollowFall", 0.5f);
				}
				if (IsAnimationPlaying("JumpAscending"))
				{
					PlayAnimation("JumpDescending");
				}
				else
				{
					PlayAnimation("HopDescending");
				}
			}
			m_OnGround = false;
		}

		// On General tracks whose next row has branch index 0, the camera never drops below the
		// minimum height. Elsewhere, dropping more than 1 below it switches to the falling camera.
		// For example, with a minimum of 3 a camera height of 1.8 triggers FollowFall.
		if (m_LevelType == LevelType.General && SingletonMonoBehaviour<GeneratedTrackManager>.Instance.RowNext.m_BranchIndex == 0)
		{
			if (m_CameraHeight < m_CameraMinHeight)
			{
				m_CameraHeight = m_CameraMinHeight;
			}
		}
		else if (m_CameraHeight < m_CameraMinHeight - 1f)
		{
			SetCameraState("FollowFall", true);
		}
	}

	/// <summary>
	/// The cast length is the walkable height minus the capsule's diameter, plus any drop this
	/// step. For example, a height of 1 and a radius of 0.25 give 0.5, and a 0.2 drop makes it 0.7.
	/// The capsule spans the walkable length along z, centred on the rotated lane position, and
	/// starts that far above the current height.
	/// </summary>
	private void CalculateCapsuleCollision(float lOldHeight)
	{
		m_TRayLength = m_CharacterWalkableHeight - m_CurrentControlSettings.m_WalkableSphereRadius * 2f;
		float drop = lOldHeight - m_PlayerPos.y;
		if (drop > 0f)
		{
			m_TRayLength += drop;
		}
		m_RaycastOffset1 = m_InterpolatedLaneOrientation * m_CurrentLanePosition;
		m_RaycastOffset1.z -= m_CurrentControlSettings.m_WalkableLenght / 2f;
		m_RaycastOffset1.y += m_PlayerPos.y + m_TRayLength + m_CurrentControlSettings.m_WalkableSphereRadius;
		m_RaycastOffset2 = m_RaycastOffset1;
		m_RaycastOffset2.z += m_CurrentControlSettings.m_WalkableLenght;
	}

	private void UpdatePositions()
	{
		// Pushes the simulated state onto transforms. The model yaw follows the movement vector,
		// clamped to ±85° so the character never faces sideways or back.
		m_ModelTransform.localPosition = m_PlayerPos;

		float angle = Vector3.Angle(Vector3.forward, SingletonMonoBehaviour<PlayerController>.Instance.PlayerMovementVector);
		if (SingletonMonoBehaviour<PlayerController>.Instance.PlayerMovementVector.x < 0f)
		{
			angle = -angle;
		}
		angle = Mathf.Clamp(angle, -85f, 85f);

		m_ModelTransform.rotation = Quaternion.Euler(0f, angle, 0f);
		m_AnimationTransform.localRotation = Quaternion.identity;
		// The collision transform's local position takes the model's world position.
		m_CollisionTransform.localPosition = m_ModelTransform.position;
		// The root sits at the lane position rotated by the lane orientation. This is how Boss
		// steering turns the player around the ring.
		m_TransformRoot.position = m_InterpolatedLaneOrientation * m_CurrentLanePosition;
		m_TransformRoot.rotation = Quaternion.Euler(m_LevelRotation);
		m_YPos = m_PlayerPos.y;
		MoonBug.CustomText(0, "Row Index: " + SingletonMonoBehaviour<GeneratedTrackManager>.Instance.RowCurrentIndex);
	}

	private float LeanControl(float lCurrent, float lTilt, float lTiltSensitivity)
	{
		// One-pole filter: tilt = (input × 0.1 + tilt) × 0.9. For example, with input 0.5 it goes
		// 0.045, then 0.0855, and settles at 0.45. The filter advances once per call, so with
		// sub-steps it settles faster in real time. The step moved is tilt × sensitivity × step
		// time.
		m_LS_OurTilt = (lTilt * m_LS_kFilteringFactor + m_LS_OurTilt) * (1f - m_LS_kFilteringFactor);
		return lCurrent + m_LS_OurTilt * (lTiltSensitivity * PlayerDeltaTime);
	}

	private void UpdateCollisionObsticle()
	{
		m_TFlags = (int)(LayersFlags.EnemyProjectile | LayersFlags.Triggers | LayersFlags.Enemy | LayersFlags.Track);
		// Sweeps a capsule, from the root point to the stand point rotated with the model, forward
		// by the larger of this step's travel and the minimum check distance. The hits go to the
		// inherited CollisionsSystem, which dispatches to OnTriggerEnterInternal and
		// OnTriggerExitInternal.
		m_RaycastHitList = Physics.CapsuleCastAll(
			m_ModelTransform.position + m_ModelTransform.rotation * m_CurrentControlSettings.m_CC_RootTransform.localPosition,
			m_ModelTransform.position + m_ModelTransform.rotation * m_CurrentControlSettings.m_CC_StandTransform.localPosition,
			m_CurrentControlSettings.m_CC_Radius,
			Vector3.forward,
			Mathf.Max(CurrentVelocityDelta * m_DeltaTimeMod, m_CurrentControlSettings.m_CC_Distance),
			m_TFlags);
		CollisionsSystem(m_RaycastHitList, 10);
	}

	private void UpdateAdvance()
	{
		Advance(m_CurrentVelocity * PlayerDeltaTime);
	}

	/// <summary>
	/// Arc distance grows only while Running, so a jump set up beforehand waits for the state
	/// switch. Boss levels never move along z, because their motion is rotation.
	/// </summary>
	private void Advance(float lDistanceDelta)
	{
		if (m_State == eState.Running)
		{
			m_CurrentArcDistance += lDistanceDelta;
		}
		if (m_LevelType != LevelType.Boss)
		{
			m_CurrentLanePosition.z += lDistanceDelta;
		}
	}

	private void UpdateDeath()
	{
		// Death types listed here stay in place, and their effects come from DeathInvoke. Generic
		// flies toward the camera and Fall sinks at 5 units per second.
		switch (m_DeathType)
		{
		case ePlayerDeaths.Liquid:
		case ePlayerDeaths.Explode:
		case ePlayerDeaths.Eaten:
		case ePlayerDeaths.Lava:
		case ePlayerDeaths.Abduct:
		case ePlayerDeaths.Laser:
			break;

		case ePlayerDeaths.Generic:
			// At 2.25 per second the clock reaches 1 after about 0.44 s. The end point is
			// recomputed each step, 1.2 units ahead of the camera and 1 unit lower, so it follows
			// a moving camera.
			m_DeathClock += PlayerDeltaTime * 2.25f;
			m_DeathEndPosition = SingletonMonoBehaviour<CameraController>.Instance.MainCameraTransform.position + SingletonMonoBehaviour<CameraController>.Instance.MainCameraTransform.forward * 1.2f;
			m_DeathEndPosition.y -= 1f;
			Vector3 hitPosition;
			hitPosition.x = Mathf.Lerp(m_DeathStartPosition.x, m_DeathEndPosition.x, m_DeathCameraHitCurveX.Evaluate(m_DeathClock));
			hitPosition.y = Mathf.Lerp(m_DeathStartPosition.y, m_DeathEndPosition.y, m_DeathCameraHitCurveY.Evaluate(m_DeathClock));
			hitPosition.z = Mathf.Lerp(m_DeathStartPosition.z, m_DeathEndPosition.z, m_DeathCameraHitCurveZ.Evaluate(m_DeathClock));
			m_ModelTransform.position = hitPosition;
			break;

		case ePlayerDeaths.Fall:
			Vector3 fallPosition = m_ModelTransform.position;
			fallPosition.y -= PlayerDeltaTime * 5f;
			m_ModelTransform.position = fallPosition;
			break;
		}
	}

	/// <summary>
	/// Casts sideways for the requested angle change on the platform layer. On a hit, the hit point
	/// is turned into a ring angle with Atan2(x, z) + 180 (a point at (20,0,0) gives 270), then
	/// moved back by the lane change size toward the start. Tilt is reset so the player stops
	/// pushing into the wall.
	/// </summary>
	private float UpdateSideMotionCircle(float lStart, float lEnd)
	{
		Vector3 direction;
		bool movingLeft = false;
		if (lEnd > lStart)
		{
			movingLeft = true;
			direction = Vector3.left;
		}
		else
		{
			direction = Vector3.right;
		}

		bool hit = Physics.SphereCast(m_ModelTransform.position + m_CurrentControlSettings.m_LaneChangePosition, m_CurrentControlSettings.m_LaneChangeRadius, m_ModelTransform.rotation * direction, out m_RaycastHit, Mathf.Abs(lStart - lEnd), (int)LayersFlags.Platforms);
		if (hit)
		{
			lEnd = Mathf.Atan2(m_RaycastHit.point.x, m_RaycastHit.point.z) * Mathf.Rad2Deg;
			lEnd += 180f;
			if (movingLeft)
			{
				lEnd -= m_CurrentControlSettings.m_LaneChangeSize;
			}
			else
			{
				lEnd += m_CurrentControlSettings.m_LaneChangeSize;
			}
			m_LS_OurTilt = 0f;
		}
		return lEnd;
	}

	private float UpdateSideMotion(float lStart, float lEnd)
	{
		// No sideways movement means there is no cast.
		if (lStart == lEnd)
		{
			return lEnd;
		}

		Vector3 direction;
		bool movingLeft = true;
		if (lEnd > lStart)
		{
			movingLeft = false;
			direction = Vector3.right;
		}
		else
		{
			direction = Vector3.left;
		}

		// The cast reaches the requested move plus a margin and also tests the track layer. Any
		// hit clamps x to the hit point, offset by radius plus margin, reverses the tilt and kills
		// the player, so side walls are always fatal.
		bool hit = Physics.SphereCast(m_ModelTransform.position + m_CurrentControlSettings.m_LaneChangePosition, m_CurrentControlSettings.m_LaneChangeRadius, m_ModelTransform.rotation * direction, out m_RaycastHit, Mathf.Abs(lStart - lEnd) + m_CurrentControlSettings.m_LaneChangeLength, (int)(LayersFlags.Platforms | LayersFlags.Track));
		if (hit)
		{
			lEnd = m_RaycastHit.point.x;
			if (movingLeft)
			{
				lEnd -= m_CurrentControlSettings.m_LaneChangeRadius + m_CurrentControlSettings.m_LaneChangeLength;
			}
			else
			{
				lEnd += m_CurrentControlSettings.m_LaneChangeRadius + m_CurrentControlSettings.m_LaneChangeLength;
			}
			m_LS_OurTilt = -m_LS_OurTilt;
			KillPlayer(ePlayerDeaths.Generic);
		}
		return lEnd;
	}

	/// <summary>
	/// Switches to Running and starts the first jump for the level type. General levels resync the
	/// row and use the StartLine arc on row 0. Boss levels keep controls off and use the Boss arc.
	/// Rocket levels only change state.
	/// </summary>
	public void StartRunning()
	{
		SetState(eState.Running, false);
		AnimationPrefix = GameAnimationPrefix;

		switch (m_LevelType)
		{
		case LevelType.General:
			ControlState = eControlState.Normal;
			ShowHudDelay_Invoke();
			SingletonMonoBehaviour<GeneratedTrackManager>.Instance.FindRowIndex(m_CurrentLanePosition);
			if (SingletonMonoBehaviour<GeneratedTrackManager>.Instance.RowCurrentIndex == 0)
			{
				SetJumpPlatform(SingletonMonoBehaviour<ThemeManager>.Instance.GetPlatformByName("StartLine"), null);
			}
			else
			{
				SetJumpPlatform(SingletonMonoBehaviour<ThemeManager>.Instance.GetPlatformByName("Normal"), null);
			}
			DoAction(eAction.Jumnp);
			break;

		case LevelType.Boss:
			ControlState = eControlState.Off;
			SetJumpPlatform(SingletonMonoBehaviour<ThemeManager>.Instance.GetPlatformByName("Boss"), null);
			DoAction(eAction.Jumnp);
			break;

		case LevelType.Rocket:
			break;
		}

		m_CurrentArcStartHeightOLD = m_CurrentArcStartHeight;
	}

	public void ShowHudDelay_Invoke()
	{
	}

	/// <summary>
	/// A request for the current state is ignored and returns false unless forced. For example,
	/// repeated KillPlayer calls while Damaged do not restart the death flow. Control states are
	/// cleared between ending the old state and beginning the new one.
	/// </summary>
	private bool SetState(eState lNewState, bool lForce = false)
	{
		if (m_State != lNewState || lForce)
		{
			eState oldState = m_State;
			EndState(oldState, lNewState);
			m_State = lNewState;
			ClearControlStates();
			BeginState(oldState, lNewState);
			return true;
		}
		return false;
	}

	private void EndState(eState lOldState, eState lNewState)
	{
		switch (lOldState)
		{
		case eState.Stopped:
			break;
		case eState.Running:
			break;
		case eState.Damaged:
			break;
		case eState.LevelComplete:
			break;
		case eState.Finish:
			break;
		}
	}

	/// <summary>
	/// Entering Damaged starts the death flow: panels are hidden, the restart screen is shown
	/// unless this is a level test, and DoAction(Death) reaches DeathInvoke through
	/// GameActionCallback. Entering LevelComplete calls EndGame(true). Crashed has no case here.
	/// </summary>
	private void BeginState(eState lOldState, eState lNewState)
	{
		switch (lNewState)
		{
		case eState.Stopped:
			ControlState = eControlState.Off;
			m_CurrentVelocity = 0f;
			SingletonMonoBehaviour<ZoneParticlesController>.Instance.Stop();
			SingletonMonoBehaviour<SwipeInterpreter>.Instance.SwipeActive = false;
			if (m_EffectsRoot)
			{
				m_EffectsRoot.SetActive(false);
			}
			break;

		case eState.Running:
			SingletonMonoBehaviour<ZoneParticlesController>.Instance.Play();
			SingletonMonoBehaviour<SwipeInterpreter>.Instance.SwipeActive = true;
			if (m_EffectsRoot)
			{
				m_EffectsRoot.SetActive(true);
			}
			break;

		case eState.Damaged:
			SingletonMonoBehaviour<UI>.Instance.DisableAllPanels();
			if (!SingletonMonoBehaviour<GameController>.Instance.IsLevelTest)
			{
				SingletonMonoBehaviour<GameController>.Instance.StartRestartScreen();
			}
			AnimationPrefix = eAnimationPrefix.Death;
			m_DeathClock = 0f;
			DoAction(eAction.Death);
			break;

		case eState.Finish:
			SingletonMonoBehaviour<ZoneParticlesController>.Instance.Stop();
			if (m_LevelType != LevelType.Boss)
			{
				SingletonMonoBehaviour<GameController>.Instance.StartLevelSummaryUI();
			}
			else
			{
				SingletonMonoBehaviour<GameController>.Instance.StartBossSummaryUI();
			}
			SingletonMonoBehaviour<GameController>.Instance.SaveLevelData();
			break;

		case eState.LevelComplete:
			EndGame(true);
			break;
		}
	}

	/// <summary>
	/// Runs when the exit fade finishes. It restores time, hides the transporter, cancels pending
	/// hide invokes, shows the mesh, clears the camera, ends the track and ambient audio, and stops
	/// the player. It then goes to the next level or back to the main menu.
	/// </summary>
	private void ExitFadeCallback(bool lTestForNextLevel)
	{
		Time.timeScale = 1f;
		SingletonMonoBehaviour<Transporter>.Instance.HideGameObject();
		CancelInvoke("Invoke_CallDeactivateJetpack");
		CancelInvoke("Invoke_HidePlayer");
		SingletonMonoBehaviour<CharacterManager>.Instance.CurrentCharacterHandler.m_MeshTransform.gameObject.SetActive(true);
		SingletonMonoBehaviour<CameraController>.Instance.ClearCameraBehaviour();
		SingletonMonoBehaviour<GeneratedTrackManager>.Instance.EndGeneratedTrack();
		ZenveVio.Singleton<AudioControllerNew>.Instance.StopAmbient();
		RunEnd();

		if (lTestForNextLevel)
		{
			SingletonMonoBehaviour<GameController>.Instance.GoToNextLevel();
		}
		else
		{
			SingletonMonoBehaviour<GameController>.Instance.BeginExitGame(SingletonMonoBehaviour<UI>.Instance.EndGameCompleteRestartMainMenu);
		}
	}

	/// <summary>
	/// Replay version of the exit fade. It also turns off the jetpack, then starts play again
	/// instead of leaving.
	/// </summary>
	private void ReplayFadeCallback()
	{
		Time.timeScale = 1f;
		SingletonMonoBehaviour<Transporter>.Instance.HideGameObject();
		CancelInvoke("Invoke_CallDeactivateJetpack");
		SingletonMonoBehaviour<JetPack>.Instance.DeactivateJetPack();
		CancelInvoke("Invoke_HidePlayer");
		SingletonMonoBehaviour<CharacterManager>.Instance.CurrentCharacterHandler.m_MeshTransform.gameObject.SetActive(true);
		SingletonMonoBehaviour<CameraController>.Instance.ClearCameraBehaviour();
		SingletonMonoBehaviour<GeneratedTrackManager>.Instance.EndGeneratedTrack();
		RunEnd();
		SingletonMonoBehaviour<UI>.Instance.PlayGame(false, true);
	}

	/// <summary>
	/// Starts a new jump from the current height using a platform's arc. Breakable platforms are
	/// ignored, so the current arc carries on. Finish platforms start the summary without building
	/// an arc. Death platforms kill but still build one. Flip platforms use the side type of their
	/// PlatformFlip and need lGameObject. Checkpoints store the landing position unless this is a
	/// level test.
	/// </summary>
	public void SetJumpPlatform(PlatformDetails lPlatformDetails, GameObject lGameObject)
	{
		if (lPlatformDetails == null)
		{
			if (m_LevelType == LevelType.Boss)
			{
				lPlatformDetails = m_DefaultBossPlatform;
			}
			else
			{
				lPlatformDetails = m_DefaultPlatform;
			}
		}

		if (lPlatformDetails.m_PlatformProperty == ePlatformProperty.Breakable)
		{
			return;
		}

		m_Decending = false;
		m_CurrentArcDistance = 0f;
		m_CurrentArcStartHeightOLD = m_CurrentArcStartHeight;
		m_CurrentArcStartHeight = m_PlayerPos.y;

		switch (lPlatformDetails.m_PlatformProperty)
		{
		case ePlatformProperty.Finish:
			LevelSummary();
			return;

		case ePlatformProperty.Death:
			KillPlayer(ePlayerDeaths.Explode);
			break;

		case ePlatformProperty.Flip:
			switch (lGameObject.GetComponent<PlatformFlip>().SideType)
			{
			case ePlatformProperty.Breakable:
				return;
			case ePlatformProperty.Death:
				KillPlayer(ePlayerDeaths.Explode);
				return;
			default:
				SingletonMonoBehaviour<GeneratedTrackManager>.Instance.FlipPlatforms();
				break;
			}
			break;

		case ePlatformProperty.Checkpoint:
			if (!SingletonMonoBehaviour<GameController>.Instance.IsLevelTest)
			{
				m_CheckpointStartPos = lGameObject.transform.position;
				m_CheckpointActive = true;
				SingletonMonoBehaviour<GameController>.Instance.LevelCheckPoint();
				DoAction(eAction.Checkpoint);
			}
			break;
		}

		float heightDelta = 0f;
		m_CurrentPlatform = lPlatformDetails;

		if (m_LevelType == LevelType.General)
		{
			if (lGameObject != null)
			{
				switch (lPlatformDetails.m_ArcType)
				{
				case eArcType.Normal:
				case eArcType.Finish:
				case eArcType.Trampoline:
					// Steps the track forward by one row, or two for double trampolines. The
					// StartLine arc type does not advance the track.
					SingletonMonoBehaviour<GeneratedTrackManager>.Instance.IncrementRow(lGameObject, m_CurrentLanePosition.z, 1);
					break;
				case eArcType.TrampolineX2:
					SingletonMonoBehaviour<GeneratedTrackManager>.Instance.IncrementRow(lGameObject, m_CurrentLanePosition.z, 2);
					break;
				case eArcType.StartLine:
					break;
				}
			}
			// The arc spans the height change to the next row. For example, a start of 2 with a
			// next row at 5 gives a delta of 3. Other level types keep a delta of 0, which is a
			// flat arc.
			heightDelta = SingletonMonoBehaviour<GeneratedTrackManager>.Instance.RowNext.m_Height - m_CurrentArcStartHeight;
		}

		m_CurrentArcEndHeight = m_CurrentArcStartHeight + heightDelta;
		// The camera floor is the rounded lower end of the jump. With start 2 and end 5 it is 2.
		// With start 2 and end 0.6 it is RoundToInt(0.6) = 1.
		if (heightDelta < 0f)
		{
			m_CameraMinHeight = Mathf.RoundToInt(m_CurrentArcEndHeight);
		}
		else
		{
			m_CameraMinHeight = Mathf.RoundToInt(m_CurrentArcStartHeight);
		}

		CalculateJumpArc(heightDelta);
	}

	/// <summary>
	/// A flat jump in place from the current height using the default platform. It is used when the
	/// player lands on something that is not a platform.
	/// </summary>
	private void SetJumpBounce()
	{
		m_Decending = false;
		m_CurrentArcDistance = 0f;
		m_CurrentArcStartHeightOLD = m_CurrentArcStartHeight;
		m_CurrentArcEndHeight = m_CurrentArcStartHeight = m_PlayerPos.y;
		m_CurrentPlatform = m_DefaultPlatform;
		m_CameraMinHeight = Mathf.RoundToInt(m_CurrentArcStartHeight);
		CalculateJumpArc(0f);
	}

	private void CalculateJumpArc(float lDelta)
	{
		m_JumpArc = m_CurrentPlatform.GetPrecalculateArc.RecalculateJumpArc(lDelta);
		m_CameraArc = m_CurrentPlatform.GetPrecalculateArc.RecalculateCameraArc(lDelta);
	}

	/// <summary>
	/// The death type is stored before the state change, so a later call in the same state replaces
	/// the type without rerunning the death flow.
	/// </summary>
	public void KillPlayer(ePlayerDeaths lDeathType)
	{
		m_DeathType = lDeathType;
		SetState(eState.Damaged, false);
		if (m_PauseOnDeath)
		{
			Debug.Break();
		}
	}

	/// <summary>
	/// Picks the celebration staging from the current camera behaviour's name: a reversed follow, a
	/// circle (boss) outro with the transporter, or the standard finish, which may call the
	/// transporter. The level summary popup appears 5.1 s later in every case.
	/// </summary>
	public void LevelSummary()
	{
		AnimationPrefix = eAnimationPrefix.EndFlow;
		SetState(eState.Finish, false);
		m_AudioCelebration.PlayClip((AudioSource)null, (AudioMixerGroup)null);

		string behaviourName = SingletonMonoBehaviour<CameraController>.Instance.CurrentBehaviour.name;
		if (behaviourName.Contains("Reverse"))
		{
			m_PlayerPos.y += 0.15f;
			PlayAnimationInstant("Celebration", true);
			SetCameraState("FollowCompleteReverse", true);
		}
		else if (behaviourName.Contains("Circle"))
		{
			m_CameraPivot.position = m_ModelTransform.position;
			m_CameraPivot.rotation = m_ModelTransform.rotation;
			m_CameraPivot.Translate(m_TransporterIntroCameraPos);
			SingletonMonoBehaviour<Transporter>.Instance.ActivateBossTransporter(true);
			m_ModelTransform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			PlayAnimationInstant("Celebration", true);
			SetCameraState("FollowOutro", true);
		}
		else
		{
			if (SingletonMonoBehaviour<GameController>.Instance.OutroUseTransporter)
			{
				Invoke("Invoke_CallTransporterAtFinish", 0.05f);
			}
			m_PlayerPos.y += 0.15f;
			PlayAnimationInstant("Celebration", true);
			SetCameraState("FollowComplete", true);
		}

		DoAction(eAction.LevelComplete);
		Invoke("Invoke_DisplayLevelSummary", 5.1f);
	}

	private void Invoke_CallTransporterAtFinish()
	{
		SingletonMonoBehaviour<Transporter>.Instance.ActivateTransporter(true);
	}

	private void Invoke_DisplayLevelSummary()
	{
		SingletonMonoBehaviour<GameController>.Instance.ShowLevelSummaryPopup();
	}

	/// <summary>
	/// The transporter outro is deactivated after 1.53 s. The jetpack outro sets the camera
	/// relative to the model and completes the level after 2.5 s.
	/// </summary>
	public void CallOutroAnim()
	{
		if (SingletonMonoBehaviour<GameController>.Instance.OutroUseTransporter)
		{
			AnimationPrefix = eAnimationPrefix.Transporter;
			PlayAnimationInstant("Outro", true);
			Invoke("Invoke_CallDeactivateTransporter", 1.53f);
		}
		else
		{
			m_CameraPivot.position = m_ModelTransform.position;
			m_CameraPivot.Translate(m_JetpackOutroCameraPos);
			SetCameraState("FollowOutro", true);
			AnimationPrefix = eAnimationPrefix.OnFoot;
			PlayAnimationInstant("OutroLevel", true);
			SingletonMonoBehaviour<JetPack>.Instance.ActivateJetPack();
			Invoke("CompleteLevel", 2.5f);
		}
	}

	private void Invoke_CallDeactivateTransporter()
	{
		SingletonMonoBehaviour<Transporter>.Instance.DeactivateTransporter();
	}

	private void Invoke_CallDeactivateJetpack()
	{
		SingletonMonoBehaviour<JetPack>.Instance.DeactivateJetPack();
		// The mesh is hidden half a second after the jetpack is turned off, and that step also
		// completes the level.
		Invoke("Invoke_HidePlayer", 0.5f);
	}

	private void Invoke_HidePlayer()
	{
		SingletonMonoBehaviour<CharacterManager>.Instance.CurrentCharacterHandler.m_MeshTransform.gameObject.SetActive(false);
		SingletonMonoBehaviour<PlayerController>.Instance.CompleteLevel();
	}

	public void CompleteLevel()
	{
		SetState(eState.LevelComplete, false);
	}

	/// <summary>
	/// Overloads: this one passes a transition flag, while the float overload passes a blend time
	/// to the camera.
	/// </summary>
	private void SetCameraState(string lName, bool lDoTransition)
	{
		SingletonMonoBehaviour<CameraController>.Instance.BeginUse(lName, lDoTransition);
	}

	private void SetCameraState(string lName, float lTime)
	{
		SingletonMonoBehaviour<CameraController>.Instance.BeginUse(lName, lTime);
	}

	/// <summary>
	/// Applies the themed death effect: it may hide the mesh, starts effects, queues a screen
	/// shake, plays the effect's clip and messages the collider that caused the death. The restart
	/// popup comes after the effect's own clock, or at once when the clock is zero or no effect
	/// exists for the type.
	/// </summary>
	public void DeathInvoke()
	{
		float popupDelay = 0f;
		m_DeathEffectDetails = SingletonMonoBehaviour<ThemeManager>.Instance.FindDeath(m_DeathType);

		if (m_DeathEffectDetails != null)
		{
			m_CharacterHandler.m_MeshTransform.gameObject.SetActive(!m_DeathEffectDetails.m_HidePlayer);
			m_DeathEffectDetails.ActivateEffects(this);
			popupDelay = m_DeathEffectDetails.m_DeathClock;

			if (m_DeathEffectDetails.m_ScreenShake)
			{
				Invoke("Death_ScreenShake_Invoke", m_DeathEffectDetails.m_ScreenShakeDelay);
			}
			if (!string.IsNullOrEmpty(m_DeathEffectDetails.m_AnimationName))
			{
				PlayAnimationInstant(m_DeathEffectDetails.m_AnimationName, true);
			}
			if (m_DamageCollider != null && !string.IsNullOrEmpty(m_DeathEffectDetails.m_ColliderBroadcast))
			{
				m_DamageCollider.gameObject.BroadcastMessage(m_DeathEffectDetails.m_ColliderBroadcast, SendMessageOptions.DontRequireReceiver);
			}

			switch (m_DeathType)
			{
			case ePlayerDeaths.Liquid:
				if (m_DamageCollider == null)
				{
					break;
				}
				// Liquid deaths sink the model to 0.4 below the liquid collider's height.
				Vector3 sinkPosition = SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position;
				sinkPosition.y = m_DamageCollider.gameObject.transform.position.y - 0.4f;
				SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position = sinkPosition;
				break;

			case ePlayerDeaths.Explode:
			case ePlayerDeaths.Eaten:
			case ePlayerDeaths.Lava:
			case ePlayerDeaths.Fall:
			case ePlayerDeaths.Abduct:
			case ePlayerDeaths.Laser:
				break;

			case ePlayerDeaths.Generic:
				// Stores the start and first end point of the Generic death flight that
				// UpdateDeath animates.
				m_DeathStartPosition = m_ModelTransform.position;
				m_DeathEndPosition = SingletonMonoBehaviour<CameraController>.Instance.MainCameraTransform.position + SingletonMonoBehaviour<CameraController>.Instance.MainCameraTransform.forward * 1.2f;
				m_DeathEndPosition.y -= 1f;
				break;
			}
		}

		if (popupDelay <= 0f)
		{
			SingletonMonoBehaviour<GameController>.Instance.StartRestartPopup();
		}
		else
		{
			Invoke("Invoke_StartRestartPopup", popupDelay);
		}
	}

	private void Death_ScreenShake_Invoke()
	{
		SingletonMonoBehaviour<CameraController>.Instance.DoCamersShake(m_DeathEffectDetails.m_ScreenShakeTime, m_DeathEffectDetails.m_ScreenShakeIntensity);
	}

	private void Invoke_StartRestartPopup()
	{
		SingletonMonoBehaviour<GameController>.Instance.StartRestartPopup();
	}

	/// <summary>
	/// Stops the run, saves the planet and sector indices, and fades out. A completed level fades
	/// to white and passes lTestForNextLevel on. Any other state fades to black and always returns
	/// to the menu.
	/// </summary>
	public void EndGame(bool lTestForNextLevel)
	{
		SingletonMonoBehaviour<GameController>.Instance.LogRunStatsMetric(lTestForNextLevel);
		SingletonMonoBehaviour<UI>.Instance.DisableAllPanels();
		m_SlowDownTime = 0f;
		m_CurrentVelocity = 0f;
		SingletonMonoBehaviour<BrivaRo.DesignPatterns.ServiceLocators.ServiceLocator>.Instance.GetService<BrivaRo.PickupManager.FFPickupManager>().PausePickups(true);
		SingletonMonoBehaviour<GameController>.Instance.RunEnd();
		AnimationPrefix = eAnimationPrefix.FrontEnd;
		m_CharacterHandler.CharacterAdditiveColour(Color.black);
		transform.rotation = Quaternion.identity;
		if (m_Rocket != null)
		{
			m_Rocket.SetActive(false);
		}
		m_WorldFloorHeight = 0f;

		int planetIndex = SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField.Sector.Planet.Index;
		SingletonMonoBehaviour<User>.Instance.SetSettingCloud("CurrentPlanetIndex", planetIndex);
		int sectorIndex = SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField.Sector.Index;
		SingletonMonoBehaviour<User>.Instance.SetSettingCloud("CurrentSectorIndex", sectorIndex);

		if (m_State == eState.LevelComplete)
		{
			ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeColour = Color.white;
			ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeIn(1f, () => ExitFadeCallback(lTestForNextLevel));
		}
		else
		{
			ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeColour = Color.black;
			ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeIn(1f, () => ExitFadeCallback(false));
		}

		SingletonMonoBehaviour<ScreenEffects>.Instance.HideAllScreenEffects();
	}

	/// <summary>
	/// Same teardown as EndGame but without metrics or saving progress. Both fades lead to
	/// ReplayFadeCallback, and only the colour depends on the state.
	/// </summary>
	public void ReplayLevel()
	{
		SingletonMonoBehaviour<UI>.Instance.DisableAllPanels();
		m_SlowDownTime = 0f;
		m_CurrentVelocity = 0f;
		SingletonMonoBehaviour<BrivaRo.DesignPatterns.ServiceLocators.ServiceLocator>.Instance.GetService<BrivaRo.PickupManager.FFPickupManager>().PausePickups(true);
		SingletonMonoBehaviour<GameController>.Instance.RunEnd();
		AnimationPrefix = eAnimationPrefix.FrontEnd;
		m_CharacterHandler.CharacterAdditiveColour(Color.black);
		transform.rotation = Quaternion.identity;
		if (m_Rocket != null)
		{
			m_Rocket.SetActive(false);
		}
		m_WorldFloorHeight = 0f;

		if (m_State == eState.LevelComplete)
		{
			ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeColour = Color.white;
			ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeIn(1f, () => ReplayFadeCallback());
		}
		else
		{
			ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeColour = Color.black;
			ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.FadeIn(1f, () => ReplayFadeCallback());
		}

		SingletonMonoBehaviour<ScreenEffects>.Instance.HideAllScreenEffects();
	}

	/// <summary>
	/// A reversed section swaps to the reverse camera and inverts tilt. Ending it restores the
	/// level's follow camera and normal controls.
	/// </summary>
	public void ReverseGame(bool lReverse)
	{
		if (lReverse)
		{
			SetCameraState("FollowReverse", true);
			ControlState = eControlState.Invert;
		}
		else
		{
			SetCameraState(m_CameraFollow, true);
			ControlState = eControlState.Normal;
		}
	}

	public void RunEnd()
	{
		SetState(eState.Stopped, false);
	}

	/// <summary>
	/// Hits only count while Running (or the unhandled Crashed state). The raw layer number picks
	/// the handler, and hits on other layers are ignored.
	/// </summary>
	public override void OnTriggerEnterInternal(RaycastHit lRaycastHit, int lTrackLayer)
	{
		Collider hitCollider = lRaycastHit.collider;
		if (hitCollider != null && m_State != eState.Damaged && m_State != eState.LevelComplete && m_State != eState.Finish && m_State != eState.Stopped)
		{
			GameObject hitObject = hitCollider.gameObject;
			switch (hitObject.layer)
			{
			case 11:
				ObstacleHit(hitCollider.tag, hitCollider);
				break;
			case 17:
				EnemyProjectile(hitCollider);
				break;
			case 10:
				ObstacleHit(hitCollider.tag, hitCollider);
				break;
			case 14:
				TriggeEffect(hitCollider);
				break;
			}
		}
	}

	/// <summary>
	/// Passes trigger exits on to the collider's own scripts.
	/// </summary>
	public override void OnTriggerExitInternal(Collider lCollider)
	{
		if (lCollider != null)
		{
			lCollider.SendMessage("OnTriggerExit", lCollider, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Returns whether a hit is absorbed. With no shield and no immunity it returns false. With a
	/// shield and no immunity it uses one shield (2 becomes 1), updates the HUD, starts immunity
	/// and returns true. During immunity it returns true without using a shield.
	/// </summary>
	public bool CheckForShield()
	{
		bool protectedFromHit = true;
		if (m_ShieldCount <= 0)
		{
			if (m_ImmunityTime <= 0f)
			{
				protectedFromHit = false;
			}
		}
		else if (m_ShieldCount > 0 && m_ImmunityTime <= 0f)
		{
			m_ShieldCount--;
			SingletonMonoBehaviour<GameController>.Instance.SetLevelHUDShieldText(m_ShieldCount);
			m_ImmunityTime = SingletonMonoBehaviour<BoostManager>.Instance.Shield.ImmunityTime;
		}
		return protectedFromHit;
	}

	/// <summary>
	/// Maps obstacle tags to death types. Breakable obstacles and unknown tags never kill. Enemies
	/// go through the same shield and immunity check as CheckForShield. A fatal hit is logged with
	/// level, position, tag and row before the player is killed.
	/// </summary>
	public void ObstacleHit(string lTag, Collider lCollider)
	{
		m_DamagedState = false;
		ePlayerDeaths deathType = ePlayerDeaths.Generic;

		switch (lTag)
		{
		case "ObstacleIndestructable":
			deathType = ePlayerDeaths.Generic;
			m_DamagedState = true;
			break;

		case "ObstacleBreakable":
			break;

		case "ObstacleFall":
		case "ObstaclePlatform":
		case "ObstaclePlatformHigh":
			m_DamagedState = true;
			deathType = ePlayerDeaths.Fall;
			break;

		case "ObstacleEnemy":
			if (m_ShieldCount <= 0)
			{
				if (m_ImmunityTime <= 0f)
				{
					m_DamagedState = true;
					deathType = ePlayerDeaths.Generic;
				}
			}
			else if (m_ShieldCount > 0 && m_ImmunityTime <= 0f)
			{
				m_ShieldCount--;
				SingletonMonoBehaviour<GameController>.Instance.SetLevelHUDShieldText(m_ShieldCount);
				m_ImmunityTime = SingletonMonoBehaviour<BoostManager>.Instance.Shield.ImmunityTime;
			}
			break;

		case "ObstacleEaten":
			m_DamagedState = true;
			deathType = ePlayerDeaths.Eaten;
			break;

		case "ObstacleLiquid":
			m_DamagedState = true;
			deathType = ePlayerDeaths.Liquid;
			break;

		case "ObstacleLava":
			m_DamagedState = true;
			deathType = ePlayerDeaths.Lava;
			break;

		case "ObstacleExplode":
			m_DamagedState = true;
			deathType = ePlayerDeaths.Explode;
			break;

		case "ObstacleLaser":
			m_DamagedState = true;
			deathType = ePlayerDeaths.Laser;
			break;

		case "ObstacleAbduct":
			m_DamagedState = true;
			deathType = ePlayerDeaths.Abduct;
			break;
		}

		if (m_DamagedState)
		{
			GeneratedTrackManager trackManager = SingletonMonoBehaviour<GeneratedTrackManager>.Instance;
			if (trackManager.CurrentLevelField != null)
			{
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("LevelName", trackManager.CurrentLevelField.Meta.Name);
				parameters.Add("XYZPosition", m_ModelTransform.position.ToString());
				parameters.Add("CollisionObject", lTag.ToString());
				parameters.Add("RowPath", "Branch Name: " + trackManager.RowCurrent.m_BranchDescription + " Row Index: " + trackManager.RowCurrent.RowIndex.ToString());
				ValvadorMetrics.LogEventWithParameters("Death", parameters);
			}
			m_DamageCollider = lCollider;
			KillPlayer(deathType);
		}
	}

	private void TriggeEffect(Collider lCollider)
	{
		switch (lCollider.tag)
		{
		// Shows the tutorial step named after the trigger, with the instance suffix removed. The
		// end-of-tutorial trigger marks it complete and restarts distance tracking.
		case "Trigger_Tutorial":
			SingletonMonoBehaviour<UI>.Instance.TutorialDisplay(lCollider.name.Replace("(Clone)", string.Empty));
			if (lCollider.name.StartsWith("Tutorial_End"))
			{
				SingletonMonoBehaviour<GameController>.Instance.tutorialComplete = true;
				SingletonMonoBehaviour<MissionManager>.Instance.ToastCurrentProgress();
				ResetDistance();
				StartMetrics();
			}
			break;

		case "Trigger_EndLevel":
			AnimationPrefix = eAnimationPrefix.EndFlow;
			PlayAnimationInstant("Celebration", true);
			SetState(eState.Finish, false);
			m_AudioCelebration.PlayClip((AudioSource)null, (AudioMixerGroup)null);
			// The end-level trigger celebrates straight away, and CompleteLevel runs the exit 4.5
			// s later.
			Invoke("CompleteLevel", 4.5f);
			break;

		default:
			lCollider.SendMessage("OnTriggerEnter", lCollider);
			break;
		}
	}

	/// <summary>
	/// Fire and normal projectiles are handled the same way: absorbed by a shield or immunity, or
	/// else an Explode death logged like ObstacleHit.
	/// </summary>
	private void EnemyProjectile(Collider lCollider)
	{
		if (m_State != eState.Damaged && m_State != eState.Finish && m_State != eState.LevelComplete)
		{
			m_DamagedState = false;
			ePlayerDeaths deathType = ePlayerDeaths.Generic;

			switch (lCollider.tag)
			{
			case "Projectile_Fire":
				if (m_ShieldCount <= 0)
				{
					if (m_ImmunityTime <= 0f)
					{
						deathType = ePlayerDeaths.Explode;
						m_DamagedState = true;
					}
				}
				else if (m_ShieldCount > 0 && m_ImmunityTime <= 0f)
				{
					m_ShieldCount--;
					SingletonMonoBehaviour<GameController>.Instance.SetLevelHUDShieldText(m_ShieldCount);
					m_ImmunityTime = SingletonMonoBehaviour<BoostManager>.Instance.Shield.ImmunityTime;
				}
				break;

			case "Projectile_Normal":
				if (m_ShieldCount <= 0)
				{
					if (m_ImmunityTime <= 0f)
					{
						deathType = ePlayerDeaths.Explode;
						m_DamagedState = true;
					}
				}
				else if (m_ShieldCount > 0 && m_ImmunityTime <= 0f)
				{
					m_ShieldCount--;
					SingletonMonoBehaviour<GameController>.Instance.SetLevelHUDShieldText(m_ShieldCount);
					m_ImmunityTime = SingletonMonoBehaviour<BoostManager>.Instance.Shield.ImmunityTime;
				}
				break;
			}

			if (m_DamagedState)
			{
				GeneratedTrackManager trackManager = SingletonMonoBehaviour<GeneratedTrackManager>.Instance;
				if (trackManager.CurrentLevelField != null)
				{
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("LevelName", trackManager.CurrentLevelField.Meta.Name);
					parameters.Add("XYZPosition", m_ModelTransform.position.ToString());
					parameters.Add("CollisionObject", lCollider.tag.ToString());
					parameters.Add("RowPath", "Branch Name: " + trackManager.RowCurrent.m_BranchDescription + " Row Index: " + trackManager.RowCurrent.RowIndex.ToString());
					ValvadorMetrics.LogEventWithParameters("Death", parameters);
				}
				m_DamageCollider = lCollider;
				KillPlayer(deathType);
			}
		}
	}

	public void StopAnimation()
	{
		m_AnimationManager.Stop();
	}

	public void PlayAnimation(string lName)
	{
		m_AnimationManager.PlayAnimation(AnimationName(lName), false);
	}

	/// <summary>
	/// With lUseIn true the clip starts at once. Otherwise it crossfades from the current clip.
	/// </summary>
	public void PlayAnimationInstant(string lName, bool lUseIn = true)
	{
		if (lUseIn)
		{
			m_AnimationManager.PlayAnimationInstant(AnimationName(lName));
		}
		else
		{
			m_AnimationManager.PlayAnimation(AnimationManager.ePLayType.CrossFade, AnimationName(lName));
		}
	}

	public void PlayAnimationQueued(string lName)
	{
		m_AnimationManager.PlayAnimationQueued(AnimationName(lName));
	}

	public AnimationState GetAnimationState(string lName)
	{
		return m_AnimationManager.GetAnimationState(AnimationName(lName));
	}

	public bool IsAnimationPlaying(string lName)
	{
		return m_AnimationManager.IsPlaying(AnimationName(lName));
	}

	public bool IsAnimationOfTypePlaying(string lName)
	{
		return m_AnimationManager.IsPlayingTypeOf(AnimationName(lName));
	}

	public float AnimationTime(string lName)
	{
		return m_AnimationManager.AnimationTime(AnimationName(lName));
	}

	/// <summary>
	/// Animation names combine the current prefix and the action, for example OnFoot and "Cycle"
	/// give "OnFoot_Cycle". This is why callers change AnimationPrefix before playing a clip.
	/// </summary>
	private string AnimationName(string lName)
	{
		return string.Format("{0}_{1}", AnimationPrefix.ToString(), lName);
	}

	private void AudioActionCallback(eAction lAction)
	{
		switch (lAction)
		{
		case eAction.Jumnp:
			SingletonMonoBehaviour<ThemeManager>.Instance.PlaySound("Jump", null);
			break;
		case eAction.Land:
			// m_CurrentPlatform already holds the landed platform here, because SetJumpPlatform
			// runs before the Land action is raised.
			SingletonMonoBehaviour<ThemeManager>.Instance.PlaySound(m_CurrentPlatform.m_SoundClip, null);
			break;
		case eAction.Death:
			break;
		case eAction.Revive:
			m_AudioRevive.PlayClip((AudioSource)null, (AudioMixerGroup)null);
			break;
		}
	}

	public void ResultMetrics()
	{
	}

	public void StartMetrics()
	{
	}

	/// <summary>
	/// Drives gameplay from actions. A jump picks its clip from the arc type and counts toward jump
	/// missions. A landing pulls in nearby pickups, spawns landing particles, bounces the platform,
	/// and then either stops or jumps again. A death counts toward the level's persistent deaths
	/// before DeathInvoke.
	/// </summary>
	private void GameActionCallback(eAction lAction)
	{
		switch (lAction)
		{
		case eAction.Jumnp:
			switch (m_CurrentPlatform.m_ArcType)
			{
			case eArcType.Normal:
				// An arc offset over 1 means the player landed well off the grid, so a short hop
				// clip plays instead of the full jump.
				if (Math.Abs(m_CurrentArcDistanceOffset) > 1f)
				{
					PlayAnimationInstant("HopAscending", true);
				}
				else
				{
					PlayAnimationInstant("JumpAscending", true);
				}
				break;
			case eArcType.StartLine:
				StopAnimation();
				PlayAnimationInstant("JumpAscending", false);
				break;
			case eArcType.Trampoline:
				PlayAnimationInstant("JumpAscending", true);
				break;
			case eArcType.Boss:
				PlayAnimationInstant("JumpAscending", false);
				break;
			case eArcType.Finish:
				break;
			}
			SingletonMonoBehaviour<MissionManager>.Instance.IncrementMissionScore(Mission.EObjectiveType.k_jumpCount, 1);
			break;

		case eAction.Land:
			// After a landing, pickups other than small coins are pulled in from the wider radius,
			// and small coins from the smaller one.
			Collider[] collectables = Physics.OverlapSphere(m_ModelTransform.position, m_CollectablesAttractionRadius);
			for (int i = 0; i < collectables.Length; i++)
			{
				if (collectables[i].gameObject.tag.Contains("Pickup") && collectables[i].gameObject.tag != "Pickup_CoinSmall")
				{
					PickupAttract attract = collectables[i].GetComponent<PickupAttract>();
					attract.Attract(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform, 100f);
				}
			}

			Collider[] coins = Physics.OverlapSphere(m_ModelTransform.position, m_CoinAttractionRadius);
			for (int i = 0; i < coins.Length; i++)
			{
				if (coins[i].gameObject.tag == "Pickup_CoinSmall")
				{
					PickupAttract attract = coins[i].GetComponent<PickupAttract>();
					attract.Attract(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform, 100f);
				}
			}

			LandingEffect(m_LandParticles, m_TransformRoot.position + m_PlayerPos);

			if (m_CurrentPlatform.m_Bounce)
			{
				PlatformBounce(m_RaycastHit.collider.transform);
			}

			// A pending stop request ends the jump chain here. Finish arcs also do not chain,
			// because the level summary takes over.
			if (m_StopJumping)
			{
				m_StopJumping = false;
				SetState(eState.Stopped, false);
			}
			else if (m_CurrentPlatform.m_ArcType != eArcType.Finish)
			{
				DoAction(eAction.Jumnp);
			}
			break;

		case eAction.Bounce:
			LandingEffect(m_LandParticles, m_TransformRoot.position + m_PlayerPos);
			DoAction(eAction.Jumnp);
			break;

		case eAction.Death:
			if (SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField != null)
			{
				SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField.PersistentData.NumberOfDeathsSinceLastComplete++;
			}
			DeathInvoke();
			break;

		case eAction.Revive:
			break;

		case eAction.LevelComplete:
			SingletonMonoBehaviour<GameController>.Instance.GameOutro();
			break;
		}
	}

	/// <summary>
	/// Uses the first inactive particle object from the pool. When all of them are active, this
	/// landing shows no particles.
	/// </summary>
	private void LandingEffect(GameObject[] lLandParticles, Vector3 lPos)
	{
		if (lLandParticles != null && lLandParticles.Length > 0)
		{
			for (int i = 0; i < lLandParticles.Length; i++)
			{
				if (!lLandParticles[i].activeSelf)
				{
					lLandParticles[i].transform.localPosition = lPos;
					lLandParticles[i].SetActive(true);
					break;
				}
			}
		}
	}

	public void DoAction(eAction lAction)
	{
		if (m_ActionCallback != null)
		{
			m_ActionCallback(lAction);
		}
	}

	/// <summary>
	/// Starts a bounce on the given platform, remembering its resting position so
	/// UpdateBouncingPlatform can restore it.
	/// </summary>
	public void PlatformBounce(Transform lTransform)
	{
		m_BounceingPlatform = lTransform;
		m_BounceingPlatformTimer = 0f;
		m_BounceingPlatformPosition = m_BounceingPlatform.position;
	}

	public void Shoot()
	{
		if (m_State == eState.Running && TargetingActive)
		{
			DoAction(eAction.Shoot);
		}
	}

	private void OnClick(ITouch touch)
	{
		if (m_State == eState.Running && TargetingActive)
		{
			DoAction(eAction.Shoot);
		}
	}

	public delegate void ActionCallback(eAction lAction);

	/// <summary>
	/// Actions passed through ActionCallback. The game and audio callbacks each handle only some of
	/// them.
	/// </summary>
	public enum eAction
	{
		None = 0,
		StartLevel = 1,
		Jumnp = 2,
		Land = 3,
		Death = 4,
		Revive = 5,
		Shoot = 6,
		Checkpoint = 7,
		LevelComplete = 8,
		LevelExit = 9,
		Bounce = 10,
	}

	public enum eAnimationPrefix
	{
		OnFoot = 0,
		FrontEnd = 1,
		Death = 2,
		EndFlow = 3,
		Transporter = 4,
	}

	/// <summary>
	/// Crashed has no case in InnerUpdate or BeginState.
	/// </summary>
	public enum eState
	{
		Stopped = 0,
		Running = 1,
		Damaged = 2,
		LevelComplete = 3,
		Finish = 4,
		Crashed = 5,
	}
}
