/*
 * Moves platform parts between a start pose, a rest pose and an end pose. The base class holds the
 * shared trigger flags and pose fields, and its DoTrigger arms a triggered component by name. The
 * bounce variant loops over time or follows the player's z position. The tween variant plays once
 * as the player approaches, or for a set time after a named trigger, and fires begin and end
 * trigger objects along the way. In both, curve values from 0 to 1 move from start to rest, and
 * values above 1 move from rest toward end.
 */
using UnityEngine;
using System.Collections;
using AdvancedInspector;

[System.Serializable]
[Expandable(true)]
[AdvancedInspector.AdvancedInspector(true, false)]
public abstract class PlatformMovmentBase : MonoBehaviour
{
	[SerializeField]
	[Inspect(-100)]
	protected bool m_Triggered = false;

	/// <summary>
	/// Compared with the argument of DoTrigger; it only matters when m_Triggered is set.
	/// </summary>
	[SerializeField]
	[Inspect("IsTriggered", true, -99)]
	protected string m_TriggerName;

	[SerializeField]
	protected bool m_NoReset = false;

	protected bool m_Init = false;
	protected Vector3 m_ObjectStartPos;
	protected Vector3 m_ObjectMidPos;
	protected Vector3 m_ObjectEndPos;

	protected Vector3 m_ObjectStartRot;
	protected Vector3 m_ObjectMidRot;
	protected Vector3 m_ObjectEndRot;

	protected bool m_TriggerActive = false;
	protected bool m_BeginTriggerActive = false;
	protected bool m_EndTriggerActive = false;

	protected float m_TriggerTimer = -1.0f;

	protected bool IsTriggered()
	{
		return m_Triggered;
	}

	public virtual void ResetObject()
	{
		if (!m_NoReset)
		{
			Init();
		}
	}

	/// <summary>
	/// Overrides do their own setup and call this last. It marks the component initialised and
	/// clears all three trigger flags, which disarms any pending trigger.
	/// </summary>
	public virtual void Init()
	{
		m_Init = true;

		m_TriggerActive = false;
		m_BeginTriggerActive = false;
		m_EndTriggerActive = false;
	}

	public virtual void DoTrigger(string lName)
	{
		// Untriggered components ignore every name; only an exact name match arms a triggered one.
		if (lName == m_TriggerName && m_Triggered)
		{
			m_TriggerActive = true;
		}
	}

}

[System.Serializable]
[ExecuteInEditMode]
[Expandable(true)]
[AdvancedInspector.AdvancedInspector(true, false)]
public class PlatformMovmentBounce : PlatformMovmentBase
{

	[SerializeField]
	Vector3 m_StartPos;

	[SerializeField]
	Vector3 m_EndPos;

	[SerializeField]
	Vector3 m_StartRot;

	[SerializeField]
	Vector3 m_EndRot;

	[SerializeField]
	[Restrict("RestrictCurveName", RestrictDisplay.Toolbox)]
	string m_PosCurveSelection = "_CUSTOM";

	[SerializeField]
	[Inspect("PosCurveSettngs", false)]
	AnimationCurve m_TweenPosCurve = AnimationCurve.Linear(0, 0, 1, 1);

	[SerializeField]
	[Restrict("RestrictCurveName", RestrictDisplay.Toolbox)]
	string m_RotCurveSelection = "_CUSTOM";

	[SerializeField]
	[Inspect("RotCurveSettngs", false)]
	AnimationCurve m_TweenRotCurve = AnimationCurve.Linear(0, 0, 1, 1);

	[SerializeField]
	[Inspect("PlayerSync", true)]
	[Range(0.0f, 1.0f)]
	float m_CurveOffset = 0;

	[SerializeField]
	bool m_PlayerSync = false;

	[SerializeField]
	[Inspect("PlayerSync", false)]
	float m_SpeedSeconds = 1;

	[SerializeField]
	[Inspect("PlayerSync", false)]
	bool m_Reverse = false;

	[SerializeField]
	[Inspect("PlayerSync", false)]
	[Range(0.0f, 1.0f)]
	float m_NormializedStart = 0;

	[SerializeField]
	bool m_Random = false;

	/// <summary>
	/// The direction actually used at run time. It starts from m_Reverse or a random choice, and it
	/// flips on each collision or through Forward and Backward.
	/// </summary>
	bool m_ObjectReverse = false;

	float m_Time = 0;

	float m_DistanceOffset = 0;

	float m_MovmentDelta = 0;

	protected IList RestrictCurveName()
	{
		if (SingletonMonoBehaviour<ThemeManager>.Instance != null)
		{
			return SingletonMonoBehaviour<ThemeManager>.Instance.CurveNames;
		}

		return new string[0];
	}

	bool PlayerSync()
	{
		return m_PlayerSync;
	}

	bool PosCurveSettngs()
	{
		return m_PosCurveSelection != "_CUSTOM";
	}

	bool RotCurveSettngs()
	{
		return m_RotCurveSelection != "_CUSTOM";
	}

	public override void Init()
	{
		// First-time setup only. base.Init leaves m_Init true, so ResetObject skips this block and
		// reuses the captured poses.
		if (!m_Init)
		{
			m_ObjectReverse = m_Reverse;
			if (m_Random)
			{
				// The low bit of a random integer picks the direction.
				m_ObjectReverse = (Random.Range(0, 37) & 0x0001) == 1;

				if (!m_PlayerSync)
				{
					// Player-synced platforms take their phase from position, so only free-running
					// ones get a random start point.
					m_NormializedStart = Random.Range(0.0f, 1.0f);
				}
			}

			m_Init = true;

			InitCurve();

			if (Application.isPlaying)
			{
				// Poses are captured from the transform only in play mode, relative to its current
				// local position and rotation.
				InitPosition();
			}
		}

		if (!m_PlayerSync)
		{
			// For a nonzero speed the factors cancel, so time restarts at the normalised start;
			// 0.3 begins 30% into the curve.
			m_Time = m_SpeedSeconds * m_NormializedStart * (1.0f / m_SpeedSeconds);
		}

		UpdateTime();
		UpdatePosition();
		UpdateRotation();

		base.Init();
	}

	public void InitCurve()
	{
		if (SingletonMonoBehaviour<ThemeManager>.Instance != null)
		{
			if (m_PosCurveSelection != "_CUSTOM")
			{
				m_TweenPosCurve = SingletonMonoBehaviour<ThemeManager>.Instance.GetCurve(m_PosCurveSelection);
			}

			if (m_RotCurveSelection != "_CUSTOM")
			{
				m_TweenRotCurve = SingletonMonoBehaviour<ThemeManager>.Instance.GetCurve(m_RotCurveSelection);
			}
		}
	}

	void InitPosition()
	{
		m_ObjectMidPos = transform.localPosition;
		// Offsets are added to the rest pose, so the object's placed position becomes the middle
		// of the motion.
		m_ObjectStartPos = m_ObjectMidPos + m_StartPos;
		m_ObjectEndPos = m_ObjectMidPos + m_EndPos;

		m_ObjectMidRot = transform.localRotation.eulerAngles;
		m_ObjectStartRot = m_StartRot + m_ObjectMidRot;
		m_ObjectEndRot = m_EndRot + m_ObjectMidRot;

		if (m_PlayerSync)
		{
			// Synced time is (player z minus offset) divided by arc distance. Example: object at z
			// 100, player at 20, arc distance 40, curve offset 0.25. The offset is 80 - 10 = 70,
			// so time runs from 0 to 1 as the player moves from z 70 to z 110.
			m_DistanceOffset = transform.position.z - SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position.z;
			m_MovmentDelta = 1.0f / SingletonMonoBehaviour<GeneratedTrackManager>.Instance.m_ArcDistance;

			m_DistanceOffset -= SingletonMonoBehaviour<GeneratedTrackManager>.Instance.m_ArcDistance * m_CurveOffset;
		}
	}

	void Update()
	{

		if (m_Init)
		{
			// Untriggered platforms always move; triggered ones move only after a matching
			// DoTrigger.
			if (!m_Triggered || (m_Triggered && m_TriggerActive))
			{
				UpdateTime();
				UpdatePosition();
				UpdateRotation();
			}
		}
	}

	void UpdateTime()
	{
		if (m_PlayerSync)
		{
			if (SingletonMonoBehaviour<PlayerController>.Instance != null)
			{
				m_Time = m_MovmentDelta * (SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position.z - m_DistanceOffset);
			}
		}
		else
		{
			if (!m_ObjectReverse)
			{
				// Free-running time advances by one curve unit every m_SpeedSeconds seconds, or
				// runs backwards when reversed. It is not clamped, so the curve's wrap mode
				// decides what happens past its ends.
				m_Time += (1.0f / m_SpeedSeconds) * Time.deltaTime;
			}
			else
			{
				m_Time -= (1.0f / m_SpeedSeconds) * Time.deltaTime;
			}
		}
	}

	void UpdatePosition()
	{
		float lTime = m_TweenPosCurve.Evaluate(m_Time);

		// Curve values above 1 carry the object from rest toward end, so 1.5 lands halfway between
		// them; values from 0 to 1 cover start to rest.
		if (lTime > 1.0f)
		{
			transform.localPosition = Vector3.Lerp(m_ObjectMidPos, m_ObjectEndPos, lTime - 1.0f);
		}
		else
		{
			transform.localPosition = Vector3.Lerp(m_ObjectStartPos, m_ObjectMidPos, lTime);
		}
	}

	void UpdateRotation()
	{
		float lTime = m_TweenRotCurve.Evaluate(m_Time);

		if (lTime > 1.0f)
		{
			transform.localRotation = Quaternion.Euler(Vector3.Lerp(m_ObjectMidRot, m_ObjectEndRot, lTime - 1.0f));
		}
		else
		{
			transform.localRotation = Quaternion.Euler(Vector3.Lerp(m_ObjectStartRot, m_ObjectMidRot, lTime));
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		// Any collision reverses the free-running direction; player-synced time ignores it.
		m_ObjectReverse = !m_ObjectReverse;
	}

	public void Forward()
	{
		m_ObjectReverse = false;
	}

	public void Backward()
	{
		m_ObjectReverse = true;
	}
}

[System.Serializable]
[Expandable(true)]
[AdvancedInspector.AdvancedInspector(true, false)]
public class PlatformMovmentTween : PlatformMovmentBase
{
	/// <summary>
	/// The transform to move; Init falls back to this component's own transform when this is empty.
	/// </summary>
	[SerializeField]
	Transform m_ObjectTransform;

	[SerializeField]
	[Inspect("IsTriggered", true, -98)]
	float m_TriggerTime = 1.0f;

	[SerializeField]
	[Inspect("IsTriggered", true, -98)]
	bool m_MultiTrigger = false;

	[SerializeField]
	[Inspect("IsTriggered", false)]
	float m_ArcDistanceScale = 1.0f;

	/// <summary>
	/// The window, as fractions of the approach distance, during which the tween plays from 0 to 1.
	/// </summary>
	[SerializeField]
	[Inspect("IsTriggered", false)]
	[RangeValue(0.0f, 0.95f)]
	RangeFloat m_Activation;

	[SerializeField]
	Vector3 m_StartPos;

	[SerializeField]
	Vector3 m_EndPos;

	[SerializeField]
	Vector3 m_StartRot;

	[SerializeField]
	Vector3 m_EndRot;

	[SerializeField]
	[Restrict("RestrictCurveName", RestrictDisplay.Toolbox)]
	string m_PosCurveSelection = "_CUSTOM";

	[SerializeField]
	[Inspect("PosCurveSettngs", false)]
	AnimationCurve m_TweenPosCurve = AnimationCurve.Linear(0, 0, 1, 1);

	[SerializeField]
	[Restrict("RestrictCurveName", RestrictDisplay.Toolbox)]
	string m_RotCurveSelection = "_CUSTOM";

	[SerializeField]
	[Inspect("RotCurveSettngs", false)]
	AnimationCurve m_TweenRotCurve = AnimationCurve.Linear(0, 0, 1, 1);

	[SerializeField]
	[Descriptor("Begin Trigger", "")]
	GameObject m_TriggerObject;

	[SerializeField]
	bool m_BraodcastUpdate = false;

	[SerializeField]
	[Descriptor("End Trigger", "")]
	GameObject m_TriggerEndObject;

	/// <summary>
	/// Cleared when a run finishes or while a triggered platform waits, which stops Update from
	/// touching the transform.
	/// </summary>
	bool m_Update = true;
	float m_StartDistance = 0;
	float m_DistanceDelta = 0;

	protected IList RestrictCurveName()
	{
		if (SingletonMonoBehaviour<ThemeManager>.Instance != null)
		{
			return SingletonMonoBehaviour<ThemeManager>.Instance.CurveNames;
		}

		return new string[0];
	}

	bool PosCurveSettngs()
	{
		return m_PosCurveSelection != "_CUSTOM";
	}

	bool RotCurveSettngs()
	{
		return m_RotCurveSelection != "_CUSTOM";
	}

	public override void Init()
	{
		if (!m_Init)
		{
			InitCurve();

			if (m_ObjectTransform == null)
			{
				m_ObjectTransform = transform;
			}

			m_TriggerTimer = -1.0f;

			if (!m_Triggered)
			{
				// Example: object at z 100, arc distance 40 with scale 1, activation from 0.25 to
				// 0.75. The tween starts when the player reaches z 70, and m_DistanceDelta is
				// 1/20, so it finishes at z 90.
				float lArcDistance = SingletonMonoBehaviour<GeneratedTrackManager>.Instance.m_ArcDistance * m_ArcDistanceScale;

				m_StartDistance = m_ObjectTransform.position.z - lArcDistance + (lArcDistance * m_Activation.min);
				m_DistanceDelta = 1.0f / ((lArcDistance * m_Activation.max) - (lArcDistance * m_Activation.min));

			}

			m_ObjectMidPos = m_ObjectTransform.localPosition;
			m_ObjectStartPos = m_StartPos + m_ObjectMidPos;
			m_ObjectEndPos = m_EndPos + m_ObjectMidPos;

			m_ObjectMidRot = m_ObjectTransform.localRotation.eulerAngles;
			m_ObjectStartRot = m_ObjectMidRot + m_StartRot;
			m_ObjectEndRot = m_ObjectMidRot + m_EndRot;
		}

		// Every Init returns the object to its rest pose. Triggered platforms are then parked at
		// the start pose and wait with updates off.
		m_ObjectTransform.localPosition = m_ObjectMidPos;
		m_ObjectTransform.localRotation = Quaternion.Euler(m_ObjectMidRot);

		if (m_Triggered)
		{
			m_ObjectTransform.localRotation = Quaternion.Euler(m_ObjectStartRot);
			m_ObjectTransform.localPosition = m_ObjectStartPos;
			m_Update = false;
		}
		else
		{
			m_Update = true;
		}

		base.Init();
	}

	public void InitCurve()
	{
		if (m_PosCurveSelection != "_CUSTOM")
		{
			m_TweenPosCurve = SingletonMonoBehaviour<ThemeManager>.Instance.GetCurve(m_PosCurveSelection);
		}

		if (m_RotCurveSelection != "_CUSTOM")
		{
			m_TweenRotCurve = SingletonMonoBehaviour<ThemeManager>.Instance.GetCurve(m_RotCurveSelection);
		}
	}

	void Update()
	{
		if (m_Update && m_ObjectTransform != null)
		{
			if (!m_Triggered)
			{
				if (SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position.z >= m_StartDistance)
				{
					DoBeginTrigger();

					// Progress through the window. It keeps growing past 1, and the run ends on
					// the first frame it reaches 1.
					float lNorm = (SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position.z - m_StartDistance) * m_DistanceDelta;

					float lDelta = m_TweenPosCurve.Evaluate(lNorm);
					// Values strictly below 1 lerp from start to rest, and 1 and above lerp from
					// rest to end, so exactly 1 gives the rest pose from either branch.
					if (lDelta < 1.0f)
					{
						m_ObjectTransform.localPosition = Vector3.Lerp(m_ObjectStartPos, m_ObjectMidPos, lDelta);
					}
					else
					{
						m_ObjectTransform.localPosition = Vector3.Lerp(m_ObjectMidPos, m_ObjectEndPos, lDelta - 1.0f);
					}

					lDelta = m_TweenRotCurve.Evaluate(lNorm);
					if (lDelta < 1.0f)
					{
						m_ObjectTransform.localRotation = Quaternion.Euler(Vector3.Lerp(m_ObjectStartRot, m_ObjectMidRot, lDelta));	
					}
					else
					{
						m_ObjectTransform.localRotation = Quaternion.Euler(Vector3.Lerp(m_ObjectMidRot, m_ObjectEndRot, lDelta - 1.0f));
					}

					if (m_BraodcastUpdate)
					{
						// Lets children react to each moved frame, with no error if nothing
						// handles DoUpdate.
						BroadcastMessage("DoUpdate", SendMessageOptions.DontRequireReceiver);
					}


					if (lNorm >= 1.0f)
					{
						DoEndTrigger();
						m_Update = false;
					}
				}
				else
				{
					m_ObjectTransform.localRotation = Quaternion.Euler(m_ObjectStartRot);
					m_ObjectTransform.localPosition = m_ObjectStartPos;
				}
			}
			else
			{
				if (m_TriggerActive)
				{
					m_TriggerTimer -= Time.deltaTime;

					// The timer counts down from m_TriggerTime, so progress runs from 0 to 1; with
					// a 2 second time, 0.5 seconds in gives 0.25.
					float lNorm = 1.0f - ((1.0f / m_TriggerTime) * m_TriggerTimer);

					float lDelta = m_TweenPosCurve.Evaluate(lNorm);
					if (lDelta < 1.0f)
					{
						m_ObjectTransform.localPosition = Vector3.Lerp(m_ObjectStartPos, m_ObjectMidPos, lDelta);
					}
					else
					{
						m_ObjectTransform.localPosition = Vector3.Lerp(m_ObjectMidPos, m_ObjectEndPos, lDelta - 1.0f);
					}

					lDelta = m_TweenRotCurve.Evaluate(lNorm);
					if (lDelta < 1.0f)
					{
						m_ObjectTransform.localRotation = Quaternion.Euler(Vector3.Lerp(m_ObjectStartRot, m_ObjectMidRot, lDelta));	
					}
					else
					{
						m_ObjectTransform.localRotation = Quaternion.Euler(Vector3.Lerp(m_ObjectMidRot, m_ObjectEndRot, lDelta - 1.0f));
					}

					if (m_BraodcastUpdate)
					{
						BroadcastMessage("DoUpdate", SendMessageOptions.DontRequireReceiver);
					}

					if (lNorm >= 1.0f)
					{
						DoEndTrigger();
						m_Update = false;

						// Clearing the flags lets a later DoTrigger replay the run and fire both
						// trigger objects again. Without m_MultiTrigger the active flag stays set,
						// so further triggers are ignored until Init.
						if (m_MultiTrigger)
						{
							m_TriggerActive = false;
							m_BeginTriggerActive = false;
							m_EndTriggerActive = false;

						}
					}
				}
			}
		}

	}

	public override void DoTrigger(string lName)
	{
		// The !m_TriggerActive check drops repeated triggers while a run is playing.
		if (lName == m_TriggerName && m_Triggered && !m_TriggerActive)
		{
			m_TriggerActive = true;
			m_Update = true;
			m_TriggerTimer = m_TriggerTime;

			DoBeginTrigger();
		}
	}

	void DoBeginTrigger()
	{
		// The begin and end objects each fire at most once per activation, since these flags are
		// cleared only by Init or a multi-trigger reset.
		if (!m_BeginTriggerActive)
		{
			m_BeginTriggerActive = true;

			FireTrigger(m_TriggerObject);
		}
	}

	void DoEndTrigger()
	{
		if (!m_EndTriggerActive)
		{
			m_EndTriggerActive = true;

			FireTrigger(m_TriggerEndObject);
		}
	}

	void FireTrigger(GameObject lGameObject)
	{
		if (lGameObject != null)
		{
			// Sends DoTrigger with an empty name to the object and its children, without requiring
			// any of them to have a receiver.
			lGameObject.BroadcastMessage("DoTrigger", string.Empty, SendMessageOptions.DontRequireReceiver);
		}
	}
}
