/*
 * Pans, pinch-zooms and coasts the attached camera from touch input, measuring against the plane z
 * = 0 while the camera sits at negative z. Each Update either re-anchors the gesture when the set
 * of finger IDs changes, or moves m_TargetPosition relative to that anchor. With no fingers down,
 * it applies momentum instead. The result is clamped, written to the transform and reported to
 * ShipRoomManager. StartTransition runs a coroutine that disables this input, moves the camera
 * along curves and then restores input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenveVio;
using ShipRooms;

[RequireComponent(typeof(Camera))]
public class ShipTouchControls : MonoBehaviour 
{
	private struct TouchData
	{
		private Vector2 m_Position;
		private int m_ID;

		public TouchData(Vector2 lPosition, int lID)
		{
			m_Position = lPosition;
			m_ID = lID;
		}

		public Vector2 Position
		{
			get
			{
				return m_Position;
			}
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
		}
	}

	/// <summary>
	/// Only sets the initial capacity of the touch lists.
	/// </summary>
	private const int MAX_TOUCH_COUNT = 16;

	[SerializeField]
	private float m_MinZoom = 10f;
	[SerializeField]
	private float m_MaxZoom = 120f;

	[SerializeField]
	private float m_MinPanX = -20f;
	[SerializeField]
	private float m_MaxPanX = 70f;
	[SerializeField]
	private float m_MinPanY = -10f;
	[SerializeField]
	private float m_MaxPanY = 22f;

	[SerializeField]
	private AnimationCurve m_TransitionCurve;
	[SerializeField]
	private AnimationCurve m_TransitionZoomCurve;

	[SerializeField]
	private float m_DragThreshold = 10f;
	[SerializeField]
	private float m_Drag = 150f;

	/// <summary>
	/// Rebuilt from InputManager every frame, in the index order that the ID comparison below
	/// relies on.
	/// </summary>
	private List<TouchData> m_TouchData;

	private Camera m_Camera;
	/// <summary>
	/// Finger IDs of the current gesture in touch order; clearing the list forces a re-anchor on
	/// the next touch.
	/// </summary>
	private List<int> m_PrevTouchIDs;
	private Vector2 m_AverageTouch;

	private Vector2 m_LastTouchPosition;
	private Vector3 m_LastTransformPosition;
	private Vector3 m_LastPlanePosition;
	private float m_LastDistance;

	private Vector3 m_TargetPosition;

	/// <summary>
	/// Largest finger count seen since the first touch; reset when all fingers lift.
	/// </summary>
	private int m_TouchCount;

	private bool m_Dragging;

	private float m_ZoomMagnitude;

	private Vector3 m_Momentum;

	private Coroutine m_TransitionCoroutine;

	private bool m_AllowCameraMovement = true;
	public bool AllowCameraMovement{get{return m_AllowCameraMovement;} set{m_AllowCameraMovement = value;}}

	void Awake()
	{
		m_TouchData = new List<TouchData>(MAX_TOUCH_COUNT);

		m_Camera = GetComponent<Camera>();
		m_PrevTouchIDs = new List<int>(MAX_TOUCH_COUNT);
		m_TouchCount = 0;

		m_TargetPosition = transform.position;
		m_Momentum = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While movement is disabled, momentum and the gesture are dropped, so input resumes with
		// a fresh anchor.
		if(!m_AllowCameraMovement)
		{
			m_Momentum = Vector3.zero;
			m_PrevTouchIDs.Clear();
			return;
		}

		m_TouchData.Clear();
		for(int _i = 0; _i < InputManager.touchCount; ++_i)
		{
			m_TouchData.Add(new TouchData(InputManager.GetTouch(_i).position, InputManager.GetTouch(_i).fingerId));
		}

		if(m_TouchData.Count > 0)
		{
			// A touch while movement is allowed stops any running transition.
			if(m_TransitionCoroutine != null)
			{
				StopCoroutine(m_TransitionCoroutine);
				m_TransitionCoroutine = null;
			}

			m_TouchCount = Mathf.Max(m_TouchCount, m_TouchData.Count);
			bool _NewSetOfTouches = false;
			// The gesture is new when the finger count changes or any ID differs at the same
			// index; e.g. lifting one of two fingers re-anchors to the remaining one.
			if(m_TouchData.Count != m_PrevTouchIDs.Count)
			{
				_NewSetOfTouches = true;
			}
			else
			{
				for(int _i = 0; _i < m_TouchData.Count; ++_i)
				{
					if(m_PrevTouchIDs[_i] != m_TouchData[_i].ID)
					{
						_NewSetOfTouches = true;
						break;
					}
				}
			}

			if(_NewSetOfTouches)
			{
				m_PrevTouchIDs.Clear();

				// A single finger counts as a tap until it moves beyond m_DragThreshold.
				m_Dragging = false;

				for(int _i = 0; _i < m_TouchData.Count; ++_i)
				{
					m_PrevTouchIDs.Add(m_TouchData[_i].ID);
				}

				CalculateAverageTouch();
				m_LastTouchPosition = m_AverageTouch;
				m_LastTransformPosition = transform.position;

				Ray _Ray = m_Camera.ScreenPointToRay(m_LastTouchPosition);
				// Scales the ray direction so its z equals the camera's distance to z = 0, giving
				// the touched point on that plane relative to the camera. The camera's position is
				// not added, so only differences between such points are used.
				m_LastPlanePosition = _Ray.direction * Mathf.Abs(transform.position.z) / _Ray.direction.z;
				m_LastPlanePosition.z = 0f;

				// Two or more fingers count as dragging at once and record the widest spread
				// between any pair as the pinch baseline.
				if(m_TouchData.Count > 1)
				{
					m_Dragging = true;

					m_LastDistance = 0f;
					for(int _i = 0; _i < m_TouchData.Count; ++_i)
					{
						for(int _j = 0; _j < m_TouchData.Count; ++_j)
						{
							if(_i == _j)
							{
								continue;
							}
							else
							{
								m_LastDistance = Mathf.Max(m_LastDistance, Vector2.Distance(m_TouchData[_i].Position, m_TouchData[_j].Position));
							}
						}
					}
				}
			}
			else
			{
				CalculateAverageTouch();

				// With a threshold of 10, a finger drifting 12 pixels from the anchor starts a
				// drag.
				if(Vector3.Distance(m_LastTouchPosition, m_AverageTouch) > m_DragThreshold)
				{
					m_Dragging = true;
				}

				if(m_Dragging || m_TouchData.Count > 1)
				{
					Ray _Ray = m_Camera.ScreenPointToRay(m_AverageTouch);
					Vector3 _TouchPlanePos = _Ray.direction * Mathf.Abs(transform.position.z) / _Ray.direction.z;
					_TouchPlanePos.z = 0f;

					// Moving the camera opposite to the finger's movement on the plane keeps the
					// touched point under the finger.
					Vector3 _Diff = m_LastPlanePosition - _TouchPlanePos;

					// Keeps the current z so that panning does not undo the pinch zoom.
					float _Z = m_TargetPosition.z;
					m_TargetPosition = m_LastTransformPosition + _Diff;

					m_TargetPosition.z = _Z;

					// Momentum is this frame's move expressed in units per second; a zero
					// deltaTime divides by 1 instead.
					m_Momentum = m_TargetPosition - transform.position;
					m_Momentum.z = 0f;
					m_Momentum /= (Time.deltaTime == 0f ? 1f : Time.deltaTime);
				}

				if(m_TouchData.Count > 1)
				{
					float _Distance = 0f;
					for(int _i = 0; _i < m_TouchData.Count; ++_i)
					{
						for(int _j = 0; _j < m_TouchData.Count; ++_j)
						{
							if(_i == _j)
							{
								continue;
							}
							else
							{
								_Distance = Mathf.Max(_Distance, Vector2.Distance(m_TouchData[_i].Position, m_TouchData[_j].Position));
							}
						}
					}

					// z scales inversely with the spread. At an anchor z of -60, spreading from
					// 100 to 200 pixels gives a ratio of 2 and z = -30, which is closer. Both
					// spreads must be positive to avoid dividing by zero.
					if(_Distance > 0f && m_LastDistance > 0f)
					{
						float _Diff = (_Distance / m_LastDistance);
						m_TargetPosition.z = m_LastTransformPosition.z / _Diff;
					}
				}
			}
		}
		else
		{
			m_PrevTouchIDs.Clear();
			m_TouchCount = 0;
			m_Dragging = false;

			m_TargetPosition += m_Momentum * Time.deltaTime;
			// Drag grows with distance from the plane: at z = -60, z / -10 is 6, so with m_Drag
			// 150 the speed falls by 900 units per second each second.
			Vector3 _Drag = m_Momentum.normalized * m_Drag * (m_TargetPosition.z / -10f) * Time.deltaTime;

			// Stops when this frame's drag would exceed the remaining speed, rather than reversing
			// direction.
			if(_Drag.magnitude >= m_Momentum.magnitude)
			{
				m_Momentum = Vector3.zero;
			}
			else
			{
				m_Momentum -= _Drag;
			}
		}

		// Keeps z between -m_MaxZoom and -m_MinZoom, which is -120 to -10 by default; values
		// nearer zero are zoomed further in.
		m_TargetPosition.z = Mathf.Clamp(m_TargetPosition.z, -m_MaxZoom, -m_MinZoom);

		transform.position = m_TargetPosition;

		ShipRoomManager.Instance.SetupRoomsBasedOnCameraZoom(transform.position.z);

		// Pan limits clamp only the transform, so m_TargetPosition keeps its x and y; momentum on
		// a clamped axis is cleared.
		Vector3 _NewPos = transform.position;
		if(_NewPos.x < m_MinPanX || _NewPos.x > m_MaxPanX)
		{
			_NewPos.x = Mathf.Clamp(_NewPos.x, m_MinPanX, m_MaxPanX);
			m_Momentum.x = 0f;
		}

		if(_NewPos.y < m_MinPanY || _NewPos.y > m_MaxPanY)
		{
			_NewPos.y = Mathf.Clamp(_NewPos.y, m_MinPanY, m_MaxPanY);
			m_Momentum.y = 0f;
		}

		transform.position = _NewPos;
	}

	/// <summary>
	/// Mean screen position of the current touches, or zero when there are none.
	/// </summary>
	private void CalculateAverageTouch()
	{
		m_AverageTouch = Vector2.zero;
		if(m_TouchData.Count == 0)
		{
			return;
		}

		for(int i = 0; i < m_TouchData.Count; ++i)
		{
			m_AverageTouch += m_TouchData[i].Position;
		}
		m_AverageTouch /= m_TouchData.Count;
	}

	/// <summary>
	/// Places the camera directly and resets target, momentum and gesture, so the next touch starts
	/// a fresh anchor.
	/// </summary>
	public void SetPosition(Vector3 lPosition)
	{
		m_Camera.transform.position = lPosition;
		m_TargetPosition = lPosition;
		m_Momentum = Vector3.zero;
		m_PrevTouchIDs.Clear();
	}

	/// <summary>
	/// Replaces any running transition. m_ZoomMagnitude is the x/y distance between start and end,
	/// e.g. (0,0) to (30,40) gives 50.
	/// </summary>
	public void StartTransition(Vector3 lStart, Vector3 lEnd, float lDuration)
	{
		if(m_TransitionCoroutine != null)
		{
			StopCoroutine(m_TransitionCoroutine);
			m_TransitionCoroutine = null;
		}

		m_ZoomMagnitude = Vector2.Distance(new Vector2(lStart.x, lStart.y), new Vector2(lEnd.x, lEnd.y));
		m_TransitionCoroutine = StartCoroutine(_StartTransition(lStart, lEnd, lDuration));
	}

	/// <summary>
	/// Camera, hub and HUD input stay blocked for the whole transition, so Update ignores touches
	/// until the final step re-enables them.
	/// </summary>
	private IEnumerator _StartTransition(Vector3 lStart, Vector3 lEnd, float lDuration)
	{
		SetPosition(lStart);
		m_AllowCameraMovement = false;

		ShipHubController.Instance.PreventTouchInput();
		GameController.Instance.PreventShipHUDInput();

		float _Time = 0f;
		#region Transition
		while(_Time < lDuration)
		{
			yield return null;

			_Time += Time.deltaTime;

			float _T = _Time / lDuration;
			if(m_TransitionCurve != null)
			{
				_T = m_TransitionCurve.Evaluate(_T);
			}
			SetPosition(Vector3.Lerp(lStart, lEnd, _T));

			if(m_TransitionZoomCurve != null)
			{
				// Uses the raw time fraction and pulls the camera back by the curve value times
				// m_ZoomMagnitude; e.g. 0.4 with a magnitude of 50 moves z 20 further out. The
				// offset goes only on the transform, so the next SetPosition discards it.
				_T = _Time / lDuration;
				_T = m_TransitionZoomCurve.Evaluate(_T)*m_ZoomMagnitude;

				Vector3 _NewPos = transform.position;
				_NewPos.z -= _T;
				transform.position = _NewPos;
			}

			ShipRoomManager.Instance.SetupRoomsBasedOnCameraZoom(transform.position.z);
		}
		#endregion

		// Snaps exactly to lEnd, dropping any zoom-curve offset before input is restored.
		SetPosition(lEnd);

		m_AllowCameraMovement = true;

		ShipHubController.Instance.AllowTouchInput();
		GameController.Instance.AllowShipHUDInput();

		m_TransitionCoroutine = null;
	}
}
