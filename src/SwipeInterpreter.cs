/*
 * Singleton that turns touch, mouse, joystick axes and buttons, and tilt into per-frame states on
 * an InputController, which it creates in Awake and exposes to gameplay code. Each Update runs
 * only while SwipeActive is set and time is not paused. It clears the controller's current states,
 * then feeds pointer events through a Begin/Moving/End/Cancel state machine. That machine raises
 * at most one direction per press once the pointer has moved far enough, or Tap on release without
 * a swipe. Joystick input is read only when no pointer event was handled that frame.
 */
using UnityEngine;

public class SwipeInterpreter : SingletonMonoBehaviour<SwipeInterpreter>
{	
	/// <summary>
	/// Seconds after one tap's release within which the next release counts as a double tap.
	/// </summary>
	public float m_TapTolerance = 1.0f;

	protected enum SwipeState
	{
		Begin,
		Moving,
		End,
		Cancel,
	};

	public delegate bool ProcessPointCallback(Vector3 position);

	/// <summary>
	/// Half-width, on the normalised swipe vector's y, of the band that counts as horizontal; Start
	/// blends the two values into m_Aspect.
	/// </summary>
	public float m_SwipeDelta_4_3 = 0.6f;

	public float m_SwipeDelta_16_9 = 0.6f;

	/// <summary>
	/// Share of the previous acceleration kept each frame on mobile; with 0.3, new = 0.3 * old +
	/// 0.7 * the device reading, per axis.
	/// </summary>
	public Vector3 m_DampenerValue = new Vector3(0.3f, 0.3f, 0.3f);

	public string m_TiltInputName = string.Empty;
	
	public string m_RollInputName = string.Empty;
	
	public string m_PitchInputName = string.Empty;

	public string m_TapInputName = string.Empty;

	public string m_DoubleTapInputName = string.Empty;

	/// <summary>
	/// Pixels a pointer must travel before a swipe counts; Start replaces this with 4% of screen
	/// height, for example 43.2 on a 1080-pixel screen.
	/// </summary>
	private float m_SwipeMinDist = 40;

	[SerializeField]
	private float m_Aspect = 0.6f;

	/// <summary>
	/// True from StartPoint until the End or Cancel that closes the press.
	/// </summary>
	private bool m_IsDown;

	/// <summary>
	/// Screen position where the current press began; swipes are measured from it and it becomes
	/// the tap position.
	/// </summary>
	private Vector3 m_NspDownAt;
	
	/// <summary>
	/// Set once the current press has produced a direction, so later moves add nothing; joystick
	/// input sets it too, and only a Begin clears it.
	/// </summary>
	private bool m_Detected = false;
	
	private InputController m_InputController;

	private ProcessPointCallback m_Debug_StartCallback = null;
	
	private ProcessPointCallback m_Debug_PressCallback = null;

	/// <summary>
	/// timeSinceLevelLoad of the last single tap, or 0 after a double tap so that a third tap
	/// starts a new pair.
	/// </summary>
	private float m_TapTime = 0.0f;
	
	/// <summary>
	/// Starts false, so no input is read until SwipeActive is set.
	/// </summary>
	private bool m_Active = false;

	public InputController InputController
	{
		get
		{
			return m_InputController;
		}
	}

	public ProcessPointCallback Debug_StartCallback
	{
		get
		{
			return m_Debug_StartCallback;
		}
		set
		{
			m_Debug_StartCallback = value;
		}
	}

	public ProcessPointCallback Debug_PressCallback
	{
		get
		{
			return m_Debug_PressCallback;
		}
		set
		{
			m_Debug_PressCallback = value;
		}
	}

	public bool SwipeActive
	{
		get
		{
			return m_Active;
		}
		set
		{
			m_Active = value;
		}
	}

	public Vector3 TouchStartPosition
	{
		get
		{
			return m_NspDownAt;
		}
	}

	public override void Awake()
	{
		base.Awake();

		// Created in Awake so other components can fetch it in their Start.
		m_InputController = new InputController();
	}

	public virtual void Start()
	{
		m_SwipeMinDist = Screen.height * 0.04f;

		// Lerp gives the 4:3 value when AspectDelta is 0 and the 16:9 value when it is 1.
		m_Aspect = Mathf.Lerp(m_SwipeDelta_4_3, m_SwipeDelta_16_9, AspectControl.Instance.AspectDelta);
	}

	public virtual void Update()
	{
		// With timeScale at 0 the whole frame is skipped, including the state clear, so the last
		// states stay as they were.
		if (m_Active == true && Time.timeScale > 0.0f)
		{
			bool ProcessedSwipe = false;

			// Moves current states into last and clears them, so each SetState below counts for
			// this frame only.
			this.InputController.Update();

			if (Application.isMobilePlatform == true)
			{
				if (InputManager.touchCount > 0)
				{
					// Only the first touch is followed.
					ProcessedSwipe = ProcessSwipeFromTouch(InputManager.touches[0]);		
				}

				m_InputController.m_Acceleration = Vector3.Scale(m_InputController.m_Acceleration, m_DampenerValue) + Vector3.Scale((Vector3.one - m_DampenerValue), Input.acceleration);
			}
			else
			{				
				ProcessedSwipe = ProcessSwipeFromMouse();
			}

			// A frame with pointer activity skips the joystick, including its tilt update.
			if (ProcessedSwipe == false)
			{
				ProcessSwipeFromJoystick();
			}
		}
	}

	/// <summary>
	/// Stationary touches return false, so joystick input is read on frames where the finger rests.
	/// </summary>
	protected virtual bool ProcessSwipeFromTouch(ITouch touch)
	{
		switch (touch.phase)
		{
			case TouchPhase.Began:
			{
				ProcessSwipe(SwipeState.Begin, (Vector3)touch.position);

				return true;
			}

			case TouchPhase.Moved:
			{
				ProcessSwipe(SwipeState.Moving, (Vector3)touch.position);

				return true;
			}

			case TouchPhase.Ended:
			{
				ProcessSwipe(SwipeState.End, (Vector3)touch.position);

				return true;
			}

			case TouchPhase.Canceled:
			{
				ProcessSwipe(SwipeState.Cancel, (Vector3)touch.position);

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Derives phases from button 0 and m_IsDown: a new press begins, a held button moves and a
	/// release ends; with the button up and no press, it returns false.
	/// </summary>
	protected virtual bool ProcessSwipeFromMouse()
	{
		bool IsProcessing = Input.GetMouseButton(0);

		if (IsProcessing && !m_IsDown)
		{
			ProcessSwipe(SwipeState.Begin, Input.mousePosition);

			return true;
		}
		else if (!IsProcessing && m_IsDown)
		{
			ProcessSwipe(SwipeState.End, Input.mousePosition);

			return true;
		}
		else if (IsProcessing && m_IsDown)
		{
			ProcessSwipe(SwipeState.Moving, Input.mousePosition);

			return true;
		}

		return false;
	}

	protected virtual void ProcessSwipeFromJoystick()
	{		
		// An axis beyond ±0.5 raises its direction on every frame it is held.
		if (Input.GetAxis("Horizontal") > 0.5f)
		{
			m_InputController.SetState(InputController.State.Right, true);

			m_Detected = true;
		}
		else if (Input.GetAxis("Horizontal") < -0.5f)
		{
			m_InputController.SetState(InputController.State.Left, true);

			m_Detected = true;
		}
		
		if (Input.GetAxis("Vertical") > 0.5f)
		{
			m_InputController.SetState(InputController.State.Up, true);

			m_Detected = true;
		}
		else if (Input.GetAxis("Vertical") < -0.5f)
		{
			m_InputController.SetState(InputController.State.Down, true);

			m_Detected = true;
		}
				
		// GetButtonDown raises Tap only on the button's first frame; an empty name skips the
		// button.
		if (string.IsNullOrEmpty(m_TapInputName) == false && Input.GetButtonDown(m_TapInputName))
		{
			m_InputController.SetState(InputController.State.Tap, true);
		}
		
		if (string.IsNullOrEmpty(m_DoubleTapInputName) == false && Input.GetButtonDown(m_DoubleTapInputName))
		{
			m_InputController.SetState(InputController.State.DoubleTap, true);
		}
		
		// With an axis name, the axis value is added to the device tilt and the sum is clamped to
		// [-1, 1]; otherwise the raw device reading is used.
		if (string.IsNullOrEmpty(m_TiltInputName) == false)
		{
			m_InputController.m_Acceleration.x = Mathf.Clamp(Input.GetAxis(m_TiltInputName) + Input.acceleration.x, -1.0f, 1.0f);
		}
		else
		{
			m_InputController.m_Acceleration.x = Input.acceleration.x;
		}
		
		if (string.IsNullOrEmpty(m_RollInputName) == false)
		{
			m_InputController.m_Acceleration.y = Mathf.Clamp(Input.GetAxis(m_RollInputName) + Input.acceleration.y, -1.0f, 1.0f);
		}
		else
		{
			m_InputController.m_Acceleration.y = Input.acceleration.y;
		}
		
		if (string.IsNullOrEmpty(m_PitchInputName) == false)
		{
			m_InputController.m_Acceleration.z = Mathf.Clamp(Input.GetAxis(m_PitchInputName) + Input.acceleration.z, -1.0f, 1.0f);
		}
		else
		{
			m_InputController.m_Acceleration.z = Input.acceleration.z;
		}
	}

	protected virtual void ProcessSwipe(SwipeState state, Vector3 position)
	{
		switch (state)
		{
			case SwipeState.Begin:
			{
				// A Begin while already down is ignored, which keeps the original start point.
				if (!m_IsDown)
				{
					StartPoint(position);

					m_Detected = false;
				}

				break;
			}
			case SwipeState.Moving:
			{
				if (!m_Detected)
				{
					// A Moving with no Begin starts the press here.
					if (!m_IsDown)
					{
						StartPoint(position);
					}

					m_Detected = ProcessPoint(position);
				}

				break;
			}
			case SwipeState.End:
			{
				if (m_IsDown)
				{
					// A swipe can still be recognised from the release point alone.
					if (!m_Detected)
					{
						m_Detected = ProcessPoint(position);
					}

					if (!m_Detected)
					{
						// A second release within m_TapTolerance raises DoubleTap as well as Tap.
						// For example, releases at 2.0 s and 2.6 s with tolerance 1 make a double
						// tap, and a third at 3.0 s is single because m_TapTime was reset to 0.
						if (Time.timeSinceLevelLoad - m_TapTime < m_TapTolerance)
						{
							m_InputController.SetState(InputController.State.DoubleTap, true);

							m_TapTime = 0.0f;
						}
						else
						{
							m_TapTime = Time.timeSinceLevelLoad;
						}

						m_InputController.SetState(InputController.State.Tap, true);

						// The tap position is where the press began, not where it was released.
						this.InputController.m_TapPosition = m_NspDownAt;
					}
					else if (m_Debug_PressCallback != null)
					{
						m_Debug_PressCallback(position);
					}
				}

				m_IsDown = false;

				break;
			}
			case SwipeState.Cancel:
			{
				m_IsDown = false;

				break;
			}
		}
	}

	private void StartPoint(Vector3 position)
	{
		m_IsDown = true;

		m_NspDownAt = position;
		
		if (m_Debug_StartCallback != null)
		{
			m_Debug_StartCallback(position);
		}
	}

	private bool ProcessPoint(Vector3 position)
	{
		// The distance uses only x and y.
		float Distance = Vector2.Distance(position, m_NspDownAt);

		if (Distance > m_SwipeMinDist)
		{
			Vector2 Delta = (Vector2)(position - m_NspDownAt);

			Delta.Normalize();

			// A vector with |y| ≤ m_Aspect counts as horizontal, otherwise vertical. With 0.6, a
			// move of (30, 40) normalises to (0.6, 0.8) and gives Up, while (40, 30) gives Right.
			if (Delta.x < 0.0f && Delta.y >= -m_Aspect && Delta.y <= m_Aspect)
			{
				m_InputController.SetState(InputController.State.Left, true);
			}
			else if (Delta.x > 0.0f && Delta.y >= -m_Aspect && Delta.y <= m_Aspect)
			{
				m_InputController.SetState(InputController.State.Right, true);
			}
			else if (Delta.y > 0.0f)
			{
				m_InputController.SetState(InputController.State.Up, true);
			}
			else if (Delta.y < 0.0f)
			{
				m_InputController.SetState(InputController.State.Down, true);
			}
			else
			{
				return false;
			}

			if (m_Debug_PressCallback != null)
			{
				m_Debug_PressCallback(position);
			}

			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Alternative classifier with twice the distance threshold. For diagonal moves it can raise a
	/// vertical and a horizontal direction together, whenever a normalised component exceeds 0.25.
	/// </summary>
	private bool ProcessPointSquare(Vector3 position)
	{
		float Distance = Vector2.Distance(position, m_NspDownAt);
		
		if (Distance > m_SwipeMinDist * 2)
		{
			Vector2 Delta = (Vector2)(position - m_NspDownAt);
			
			Delta.Normalize();
			
			float Square = 0.25f;
			
			if (Delta.y > Square)
			{
				m_InputController.SetState(InputController.State.Up, true);
			}
			else if (Delta.y < -Square)
			{
				m_InputController.SetState(InputController.State.Down, true);
			}
			
			if (Delta.x < -Square)
			{
				m_InputController.SetState(InputController.State.Left, true);
			}
			else if (Delta.x > Square)
			{
				m_InputController.SetState(InputController.State.Right, true);
			}
			
			if (m_Debug_PressCallback != null)
			{
				m_Debug_PressCallback(position);
			}
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Clears both state arrays, any press in progress and the last tap time.
	/// </summary>
	public void Reset()
	{
		m_InputController.Reset();
		
		m_Detected = false;
		
		m_IsDown = false;
		
		m_NspDownAt = Vector3.zero;
		
		m_TapTime = 0.0f;
	}
}
