/*
 * Pause-time tuning screen that binds sliders to camera, player and projectile values. Each
 * DebugEntry maps a 0..1 slider onto a float between its min and max, and keeps the value captured
 * at Init as a baseline. Start schedules InitInvoke after one second to capture the baselines.
 * When auto-load is on, it also schedules LoadCallback after 1.5 seconds, so saved values apply
 * after the baselines exist. Slider callbacks write the mapped value into the target and refresh
 * the label. Save and Load persist live values through User settings under each entry's save name,
 * and ModifiedCheck shows a HUD when any live value differs from its baseline.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, true)]
public class DebugPage : UISingletonScreen<DebugPage>
{
	public enum eDebugTypes
	{
		CameraFOV,
		CameraHeight,
		CameraDistance,
		CameraPitch,
		GameMinV,
		CameraRoof,
		GameSensitivity,
		CameraLerp,
		CameraView,
		GameHeight,
		GameMaxV,
		GameShotCooldown
	}

	#region Data
	/// <summary>
	/// Indexed by eDebugTypes cast to int throughout, so the array must follow the enum's order;
	/// reordering either pairs sliders with the wrong targets.
	/// </summary>
	[Collection(typeof(eDebugTypes))]
	public DebugEntry[] m_DebugEntries;

	public CameraBehaviourFollowCenter m_CameraBehaviour;

	public GameObject m_DebugHud;
	public GameObject m_ModifiedHud;

	public UIToggle m_AutoLoadToggle;

	#endregion

	[System.Serializable]
	[Expandable]
	public class DebugEntry
	{
		public string m_SaveName;
		public UISlider m_Slider;
		public UILabel m_Label;

		public float m_MinFloat;
		public float m_MaxFloat;

		/// <summary>
		/// Baseline set only by Init; Force moves just the slider, so loads leave it unchanged and
		/// ModifiedCheck keeps comparing against it.
		/// </summary>
		float m_OldValue;

		float Range
		{
			get
			{
				return m_MaxFloat - m_MinFloat;
			}
		}

		/// <summary>
		/// Returns the Init baseline, not the slider's current position.
		/// </summary>
		public float Value
		{
			get
			{
				return m_OldValue;
			}
		}

		public void Init( float lValue )
		{
			m_OldValue = lValue;
			Force( lValue );
		}

		public void Force( float lValue )
		{
			// Maps a value into slider space: with min 30 and max 90, a value of 60 gives (60 -
			// 30) / 60 = 0.5.
			m_Slider.value = 1.0f / Range * ( lValue - m_MinFloat );

			UpdateText();
		}

		public float GetValue()
		{
			// Inverse of Force: slider 0.5 with min 30 and max 90 gives 0.5 * 60 + 30 = 60.
			return m_Slider.value * Range + m_MinFloat;
		}

		public void UpdateText()
		{
			// Shows two decimals, so 60 appears as 60.00.
			m_Label.text = GetValue().ToString( "f2" );
		}

		/// <summary>
		/// Puts the slider back at the baseline and returns that value, so the caller can restore
		/// its target in one assignment.
		/// </summary>
		public float Reset()
		{
			m_Slider.value = 1.0f / Range * ( m_OldValue - m_MinFloat );

			UpdateText();

			return m_OldValue;
		}
	}

	#region Init
	protected override string m_ScreenName
	{
		get
		{
			return "DebugInternal";
		}
	}

	public override void Start()
	{
		base.Start();

		bool lAutoLoad = false;
		// GetSetting reports whether the key exists; a missing key means auto-load is off.
		if ( !SingletonMonoBehaviour<User>.Instance.GetSetting( "DEBUG_AutoLoad", out lAutoLoad ) )
		{
			lAutoLoad = false;
		}

		if ( m_AutoLoadToggle != null )
		{
			m_AutoLoadToggle.value = lAutoLoad;
		}

		// The half-second gap lets baselines be captured before saved values load, so loaded
		// values then show as modified against the captured ones.
		Invoke( "InitInvoke", 1.0f );

		if ( lAutoLoad )
		{
			Invoke( "LoadCallback", 1.5f );
		}
	}

	void InitInvoke()
	{
		// Only these seven entries get a baseline and slider position here; the rest keep the
		// default baseline of 0.
		m_DebugEntries[(int)eDebugTypes.CameraFOV].Init( m_CameraBehaviour.fieldOfView );
		m_DebugEntries[(int)eDebugTypes.CameraHeight].Init( m_CameraBehaviour.m_Height );
		m_DebugEntries[(int)eDebugTypes.CameraDistance].Init( m_CameraBehaviour.m_Distance );
		m_DebugEntries[(int)eDebugTypes.CameraPitch].Init( m_CameraBehaviour.m_Pitch );

		m_DebugEntries[(int)eDebugTypes.GameSensitivity].Init( SingletonMonoBehaviour<PlayerController>.Instance.TiltSensitivity );
		m_DebugEntries[(int)eDebugTypes.GameMinV].Init( SingletonMonoBehaviour<PlayerController>.Instance.DebugVelocity );

		m_DebugEntries[(int)eDebugTypes.GameShotCooldown].Init( SingletonMonoBehaviour<ProjectileManager>.Instance.m_BasicShotReference.m_CoolDown );
	}
	#endregion

	public override void ShowMenu()
	{
		// Freezes game time while tuning; HideMenu restores it to 1 after refreshing the modified
		// indicator.
		Time.timeScale = 0;
		base.ShowMenu();
	}

	public override void HideMenu()
	{
		base.HideMenu();

		ModifiedCheck();

		Time.timeScale = 1;
	}

	public void CameraFOV_SliderUpdateCallback()
	{
		m_CameraBehaviour.fieldOfView = m_DebugEntries[(int)eDebugTypes.CameraFOV].GetValue();
		m_DebugEntries[(int)eDebugTypes.CameraFOV].UpdateText();
	}

	public void CameraHeight_SliderUpdateCallback()
	{
		m_CameraBehaviour.m_Height = m_DebugEntries[(int)eDebugTypes.CameraHeight].GetValue();
		m_DebugEntries[(int)eDebugTypes.CameraHeight].UpdateText();
	}

	public void CameraDistance_SliderUpdateCallback()
	{
		m_CameraBehaviour.m_Distance = m_DebugEntries[(int)eDebugTypes.CameraDistance].GetValue();
		m_DebugEntries[(int)eDebugTypes.CameraDistance].UpdateText();
	}

	public void CameraPitch_SliderUpdateCallback()
	{
		m_CameraBehaviour.m_Pitch = m_DebugEntries[(int)eDebugTypes.CameraPitch].GetValue();
		m_DebugEntries[(int)eDebugTypes.CameraPitch].UpdateText();
	}

	public void CameraLerp_SliderUpdateCallback()
	{
	}

	public void CameraView_SliderUpdateCallback()
	{
		m_DebugEntries[(int)eDebugTypes.CameraView].UpdateText();
	}

	public void GameMinV_SliderUpdateCallback()
	{
		SingletonMonoBehaviour<PlayerController>.Instance.DebugVelocity = m_DebugEntries[(int)eDebugTypes.GameMinV].GetValue();
		m_DebugEntries[(int)eDebugTypes.GameMinV].UpdateText();
	}

	public void GameSensitivity_SliderUpdateCallback()
	{
		SingletonMonoBehaviour<PlayerController>.Instance.TiltSensitivity = m_DebugEntries[(int)eDebugTypes.GameSensitivity].GetValue();
		m_DebugEntries[(int)eDebugTypes.GameSensitivity].UpdateText();
	}

	public void GameShotCooldown_SliderUpdateCallback()
	{
		SingletonMonoBehaviour<ProjectileManager>.Instance.m_BasicShotReference.m_CoolDown = m_DebugEntries[(int)eDebugTypes.GameShotCooldown].GetValue();
		m_DebugEntries[(int)eDebugTypes.GameShotCooldown].UpdateText();
	}

	public void DefaultCallback()
	{
		// Each Reset both moves its slider and returns the baseline that is assigned back to the
		// target.
		m_CameraBehaviour.fieldOfView = m_DebugEntries[(int)eDebugTypes.CameraFOV].Reset();
		m_CameraBehaviour.m_Height = m_DebugEntries[(int)eDebugTypes.CameraHeight].Reset();
		m_CameraBehaviour.m_Distance = m_DebugEntries[(int)eDebugTypes.CameraDistance].Reset();
		m_CameraBehaviour.m_Pitch = m_DebugEntries[(int)eDebugTypes.CameraPitch].Reset();

		SingletonMonoBehaviour<PlayerController>.Instance.DebugVelocity = m_DebugEntries[(int)eDebugTypes.GameMinV].Reset();
		SingletonMonoBehaviour<PlayerController>.Instance.TiltSensitivity = m_DebugEntries[(int)eDebugTypes.GameSensitivity].Reset();
	}

	public void DebugHUD_ToggleUpdateCallback()
	{
		// UIToggle.current is the toggle that raised this event.
		m_DebugHud.SetActive( UIToggle.current.value );
	}

	public void AutoLoad_ToggleUpdateCallback()
	{
		// Stored setting read by Start on the next launch of this screen.
		SingletonMonoBehaviour<User>.Instance.SetSetting( "DEBUG_AutoLoad", UIToggle.current.value );
	}

	public void LoadCallback()
	{
		{
			// Same steps as LoadItem, written inline: a stored value updates both the player value
			// and the slider, and a missing key changes neither.
			float lOutput = 0.0f;
			if ( SingletonMonoBehaviour<User>.Instance.GetSetting( m_DebugEntries[(int)eDebugTypes.GameMinV].m_SaveName, out lOutput ) )
			{
				SingletonMonoBehaviour<PlayerController>.Instance.DebugVelocity = lOutput;
				m_DebugEntries[(int)eDebugTypes.GameMinV].Force( lOutput );
			}
		}

		// LoadItem writes through the ref straight into the target field.
		LoadItem( eDebugTypes.CameraDistance, ref m_CameraBehaviour.m_Distance );
		LoadItem( eDebugTypes.CameraFOV, ref m_CameraBehaviour.fieldOfView );
		LoadItem( eDebugTypes.CameraHeight, ref m_CameraBehaviour.m_Height );
		LoadItem( eDebugTypes.CameraPitch, ref m_CameraBehaviour.m_Pitch );

		LoadItem( eDebugTypes.GameShotCooldown, ref SingletonMonoBehaviour<ProjectileManager>.Instance.m_BasicShotReference.m_CoolDown );

		{
			float lOutput = 0.0f;
			if ( SingletonMonoBehaviour<User>.Instance.GetSetting( m_DebugEntries[(int)eDebugTypes.GameSensitivity].m_SaveName, out lOutput ) )
			{
				SingletonMonoBehaviour<PlayerController>.Instance.TiltSensitivity = lOutput;
				m_DebugEntries[(int)eDebugTypes.GameSensitivity].Force( lOutput );
			}
		}

		ModifiedCheck();
	}

	public void SaveCallback()
	{
		// Saves the live target values rather than slider positions, so values changed outside
		// this screen are saved too.
		SaveItem( eDebugTypes.CameraFOV, m_CameraBehaviour.fieldOfView );
		SaveItem( eDebugTypes.CameraHeight, m_CameraBehaviour.m_Height );
		SaveItem( eDebugTypes.CameraDistance, m_CameraBehaviour.m_Distance );
		SaveItem( eDebugTypes.CameraPitch, m_CameraBehaviour.m_Pitch );

		SaveItem( eDebugTypes.GameMinV, SingletonMonoBehaviour<PlayerController>.Instance.DebugVelocity );
		SaveItem( eDebugTypes.GameSensitivity, SingletonMonoBehaviour<PlayerController>.Instance.TiltSensitivity );

		SaveItem( eDebugTypes.GameShotCooldown, SingletonMonoBehaviour<ProjectileManager>.Instance.m_BasicShotReference.m_CoolDown );
	}

	public void ModifiedCheck()
	{
		// The whole check is skipped when no modified HUD is assigned.
		if ( m_ModifiedHud != null )
		{
			bool lModified = false;

			// Exact float comparison against the Init baselines; any single difference turns the
			// indicator on.
			if ( m_CameraBehaviour.fieldOfView != m_DebugEntries[(int)eDebugTypes.CameraFOV].Value )
				lModified = true;

			if ( m_CameraBehaviour.m_Height != m_DebugEntries[(int)eDebugTypes.CameraHeight].Value )
				lModified = true;

			if ( m_CameraBehaviour.m_Distance != m_DebugEntries[(int)eDebugTypes.CameraDistance].Value )
				lModified = true;

			if ( m_CameraBehaviour.m_Pitch != m_DebugEntries[(int)eDebugTypes.CameraPitch].Value )
				lModified = true;

			if ( SingletonMonoBehaviour<PlayerController>.Instance.TiltSensitivity != m_DebugEntries[(int)eDebugTypes.GameSensitivity].Value )
				lModified = true;

			if ( SingletonMonoBehaviour<PlayerController>.Instance.DebugVelocity != m_DebugEntries[(int)eDebugTypes.GameMinV].Value )
				lModified = true;

			if ( SingletonMonoBehaviour<ProjectileManager>.Instance.m_BasicShotReference.m_CoolDown != m_DebugEntries[(int)eDebugTypes.GameShotCooldown].Value )
				lModified = true;

			m_ModifiedHud.SetActive( lModified );
		}
	}

	void LoadItem( eDebugTypes lType, ref float lOutput )
	{
		float lSaveItem = 0.0f;
		// The field and slider change only when the key exists; the baseline stays as captured.
		if ( SingletonMonoBehaviour<User>.Instance.GetSetting( m_DebugEntries[(int)lType].m_SaveName, out lSaveItem ) )
		{
			m_DebugEntries[(int)lType].Force( lSaveItem );

			lOutput = lSaveItem;
		}
	}

	void SaveItem( eDebugTypes lType, float lOutput )
	{
		SingletonMonoBehaviour<User>.Instance.SetSetting( m_DebugEntries[(int)lType].m_SaveName, lOutput );
	}
}
