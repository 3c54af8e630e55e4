/*
 * Receives EventSystem pointer events and keeps one pooled Touch per pointerId, exposed through
 * static ITouch accessors. OnPointerDown adds a touch as Began, OnDrag sets Moved and marks it
 * dragged, OnEndDrag sets Stationary and OnPointerUp sets Ended. Update then turns Began into
 * Stationary and drops Ended touches, returning them to the pool. OnPointerClick raises the static
 * OnClick for touches that were not dragged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveVio.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : SingletonMonoBehaviour<InputManager>, IPointerClickHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IEndDragHandler
{
	private class Touch : Pool<Touch>.Poolable, ITouch
	{
		public TouchPhase phase { get; set; }

		public Vector2 position { get; set; }

		public int fingerId { get; set; }

		/// <summary>
		/// Set by OnDrag and cleared when the touch is returned to the pool; a dragged touch gets
		/// no OnClick.
		/// </summary>
		public bool m_HasDragged;

		protected override void OnReturnedToPool()
		{
			m_HasDragged = false;
		}
	}
	
	public static int touchCount
	{
		get { return SingletonMonoBehaviour<InputManager>.Instance.m_Touches.Count; }
	}

	public static ITouch[] touches
	{
		// Builds a new array on each call, in the dictionary's enumeration order.
		get { return SingletonMonoBehaviour<InputManager>.Instance.m_Touches.Values.ToArray(); }
	}

	public static ITouch GetTouch(int i)
	{
		if (touchCount > i && i >= 0)
		{
			// Index i is a position in the dictionary's enumeration, not a fingerId; an
			// out-of-range index logs an error and returns null.
			return SingletonMonoBehaviour<InputManager>.Instance.m_Touches.Values.ElementAt(i);
		}
		Debug.LogError("Trying to retrieve touch out of bounds");
		return null;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!m_Touches.ContainsKey(eventData.pointerId))
		{
			Debug.LogError("Trying to drag on unknown touch");
			return;
		}
		Touch touch = m_Touches[eventData.pointerId];
		touch.position = eventData.pointerCurrentRaycast.screenPosition;
		touch.phase = TouchPhase.Moved;
		touch.m_HasDragged = true;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!m_Touches.ContainsKey(eventData.pointerId))
		{
			Debug.LogError("Trying to end a drag on unknown touch");
			return;
		}
		Touch touch = m_Touches[eventData.pointerId];
		// An Ended phase already set by OnPointerUp is kept, so Update still removes the touch.
		if (touch.phase != TouchPhase.Ended)
		{
			touch.phase = TouchPhase.Stationary;
		}
	}

    public void OnPointerClick(PointerEventData eventData)
    {
        bool shouldClick = true;
        Touch touchFromDic = null;
        if (m_Touches.ContainsKey(eventData.pointerId))
        {
            // Ignore touches that have had a drag occur in them
            touchFromDic = m_Touches[eventData.pointerId];
            shouldClick = !touchFromDic.m_HasDragged;
        }
        else
        {
            // In the event theat the release happens the same frame as the click, instance another touch of the same data so we can still make callbacacks
            touchFromDic = PointerEventDataToTouch(eventData);
        }

        if (shouldClick && OnClick != null)
        {
            OnClick(touchFromDic);
        }
    }

	public void OnPointerDown(PointerEventData eventData)
	{
		if (m_Touches.ContainsKey(eventData.pointerId))
		{
			Debug.LogError("Zombie touch found");
			// Removing first keeps Dictionary.Add from throwing on a repeated pointerId.
			m_Touches.Remove(eventData.pointerId);
		}
		
		m_Touches.Add(eventData.pointerId, PointerEventDataToTouch(eventData));
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (!m_Touches.ContainsKey(eventData.pointerId))
		{
			Debug.LogError("Trying to release an unknown touch");
			return;
		}
		Touch touch = m_Touches[eventData.pointerId];
		touch.phase = TouchPhase.Ended;
	}

	private Dictionary<int, Touch> m_Touches = new Dictionary<int, Touch>();

	private List<int> m_DeadTouchIds = new List<int>();
    public static Action<ITouch> OnClick;


	void Start()
	{
		m_TouchPool = new Pool<Touch>(5, () => new Touch());
	}

	void Update()
	{
		// Dead ids are collected and removed after the loop because the dictionary can't be
		// changed while it is being enumerated.
		m_DeadTouchIds.Clear();
		foreach (var touch in m_Touches.Values)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					// Began lasts only until the next pass of this Update.
					touch.phase = TouchPhase.Stationary;
					break;
				case TouchPhase.Ended:
					// fingerId was copied from pointerId, so it matches the dictionary key.
					m_DeadTouchIds.Add(touch.fingerId);
					touch.ReturnToPool();
					break;
			}
		}
		foreach (var deadId in m_DeadTouchIds)
		{
			m_Touches.Remove(deadId);
		}
	}

	private static Touch PointerEventDataToTouch(PointerEventData eventData)
	{
		// Reads the pool created in Start, so Start must have run on the singleton before this is
		// called.
		var touch = SingletonMonoBehaviour<InputManager>.Instance.m_TouchPool.Instance;
		
		touch.phase = TouchPhase.Began;
		touch.position = eventData.pointerCurrentRaycast.screenPosition;
		touch.fingerId = eventData.pointerId;

		return touch;
	}

	private Pool<Touch> m_TouchPool;
}
