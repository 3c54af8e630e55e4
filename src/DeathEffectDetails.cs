/***********************************************/
// DeathEffectDetails
//
// Details for the PlayerController of what to do when death occurs
/***********************************************/
using System;
using UnityEngine;
using AdvancedInspector;

/// <summary>
/// Death effect details.
/// 
/// This will describe the effect, camera behaviour and screen shake
/// used for a type of death
/// </summary>
[AdvancedInspector]
[Expandable]
[Serializable]
public class DeathEffectDetails
{
	#region Overrides

	public override string ToString()
	{
		// Shown as "name (type)" in inspector lists.
		return string.Format("{0} ({1})", m_Name, m_Type.ToString());
	}

	#endregion

	#region Fields

	/// <summary>
	/// The name of this effect detail element
	/// </summary>
	public string m_Name;

	/// <summary>
	/// The type of death we're describing
	/// </summary>
	public ePlayerDeaths m_Type;

	/// <summary>
	/// Do not show the player.
	/// This will turn off the player renderer while the effect is running!
	/// </summary>
	public bool m_HidePlayer = false;

	#region Screen Shake

	[Group("- Screen Shake -", 1)]
	public bool m_ScreenShake = false;
	[Group("- Screen Shake -")]
	[Inspect("ScreenShake", true)]
	public float m_ScreenShakeDelay = 0f;

	[Group("- Screen Shake -")]
	[Inspect("ScreenShake", true)]
	public float m_ScreenShakeTime = 0.5f;

	[Group("- Screen Shake -")]
	[Inspect("ScreenShake", true)]
	public float m_ScreenShakeIntensity = 1f;

	#endregion

	/// <summary>
	/// The death clock (0 to deactivate triggering camera)
	/// </summary>
	public float m_DeathClock = 1f;

	/// <summary>
	/// If set, this will sent the collider broadcast animation command
	/// </summary>
	public string m_ColliderBroadcast = string.Empty;

	[Expandable(true)]
	public DeathEffectObject m_Effect;

	/// <summary>
	/// Player animation to use
	/// </summary>
	public string m_AnimationName = string.Empty;

	/// <summary>
	/// The camera behaviour to switch too.
	/// </summary>
	public string m_CameraBehaviour = string.Empty;

	/// <summary>
	/// Named to match the "ScreenShake" condition on the shake fields, which decides whether they
	/// are shown.
	/// </summary>
	private bool ScreenShake
	{
		get
		{
			return m_ScreenShake;
		}
	}

	#endregion

	#region Methods

	public void InitEffectObjects()
	{
		// m_Effect must be assigned before this call; there is no null check.
		m_Effect.InitEffectObject();
	}

	public void ActivateEffects(MonoBehaviour lMonoBehaviour)
	{
		// Activate camera setting
		if (SingletonMonoBehaviour<CameraController>.Instance != null && !string.IsNullOrEmpty(m_CameraBehaviour))
		{
			CameraBehaviourBase v_CameraBehaviour = SingletonMonoBehaviour<CameraController>.Instance.GetBehaviour(m_CameraBehaviour);
			if (v_CameraBehaviour != null)
			{
				SingletonMonoBehaviour<CameraController>.Instance.BeginUse(m_CameraBehaviour, true);
			}
		}

		m_Effect.ActivateEffect(lMonoBehaviour);
	}

	public void DeactivateEffect(MonoBehaviour lMonoBehaviour)
	{

		m_Effect.DeactivateEffect(lMonoBehaviour);
	}

	#endregion
}
