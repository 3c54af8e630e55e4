using UnityEngine;


/// <summary>
/// Simple script that can be placed on a panel. Once a drag has moved far enough it decides whether the drag
/// is horizontal or vertical, and passes horizontal drags to the swipe menu panel and vertical drags to the scroll view.
/// </summary>

[DisallowMultipleComponent]
[AddComponentMenu("NGUI/Extension/Swipe Menu/Swipe Menu Drag Scroll View")]
public class UISwipeMenuDragScrollView : MonoBehaviour
{
	/// <summary>
	/// OPTIONAL. The UISwipeMenu panel that is a child if the UISwipeMenu to be dragged.
	/// This will be automatically found in parent if left null.
	/// </summary>
	
	[Tooltip("OPTIONAL. The UISwipeMenu panel that is a child if the UISwipeMenu to be dragged.\nThis will be automatically found in parent if left null.")]
	public UISwipeMenuPanel			m_SwipePanel;
	
	/// <summary>
	/// The UIScrollView that is the target of vertical draggin.
	/// </summary>

	[Tooltip("The UIScrollView that is the target of vertical draggin.")]
	public UIScrollView				m_ScrollView;
	
	void Start ()
	{
		if(m_SwipePanel == null)
		{
			m_SwipePanel = CheckForComponent<UISwipeMenuPanel>(this.m_SwipeAutoDetect);
		}
		
		if(m_ScrollView == null)
		{
			m_ScrollView = CheckForComponent<UIScrollView>(this.m_ScrollAutoDetect);
		}
		
		// The scroll view is kept only if it is the swipe panel's object or sits below it;
		// otherwise it is cleared, so vertical drags, releases and wheel scrolls have no target.
		if(m_ScrollView != null)
		{
			bool lFound = false;
			
			Transform lT = m_ScrollView.transform;
			
			while(lT != null)
			{
				if(m_SwipePanel != null && lT == m_SwipePanel.transform)
				{
					lFound = true;
					break;
				}
				
				lT = lT.parent;
			}
			
			if(!lFound)
			{
				m_ScrollView = null;
			}
		}
		
		m_DragState				= false;
	}
	
	/// <summary>
	/// If disabled mid-drag, release both targets so neither is left thinking a touch is still
	/// held.
	/// </summary>
	void OnDisable()
	{
		if(m_DragState)
		{
			if(m_SwipePanel)		m_SwipePanel	.Press(false);
			if(m_ScrollView)		m_ScrollView	.Press(false);
			
			m_DragState				= false;
		}
	}
	
	/// <summary>
	/// Handle the press and reset the drag detection.
	/// </summary>

	void OnPress (bool pressed)
	{
		// On release, only the target that owned the drag gets Press(false); while the direction
		// is still None neither target was pressed.
		if(!pressed)
		{
			m_DragState				= false;
		}
		
		if(m_ScrollView && !pressed && m_DragDirection == DragDirection.Vertical)
		{
			m_ScrollView.Press(pressed);
		}
		
		if(m_SwipePanel && !pressed && m_DragDirection == DragDirection.Horizontal)
		{
			m_SwipePanel.Press(pressed);
		}
		
		// Each new press or release restarts direction detection from zero at the current touch
		// point.
		m_AccumulativeDelta		= Vector2.zero;
		
		m_DragDirection			= DragDirection.None;
		
		m_InitialTouchPosition	= UICamera.lastWorldPosition;
	}
	
	/// <summary>
	/// Perform the dragging.
	/// </summary>

	void OnDrag (Vector2 delta)
	{
		switch (m_DragDirection)
		{
			case DragDirection.None:
				m_AccumulativeDelta += delta;	// Accumulate movement distance since the drag started.
				
				
				// The threshold's sign is ignored. With the default 20, a total of (15, 14) has
				// magnitude about 20.5 and picks Horizontal; a tie between x and y goes Vertical.
				if (m_AccumulativeDelta.magnitude > Mathf.Abs(m_DragStartThreshold))
				{
					m_DragState		= true;
					
					if (Mathf.Abs(m_AccumulativeDelta.x) > Mathf.Abs(m_AccumulativeDelta.y))
					{
						m_DragDirection 		= DragDirection.Horizontal;
						
						Vector3 lPos			= m_InitialTouchPosition - UICamera.lastWorldPosition;
						
						UICamera.lastWorldPosition	= m_InitialTouchPosition;
						UICamera.lastWorldPosition	+= lPos;
						
						if(m_SwipePanel)
						{
							m_SwipePanel.Press(true);
						}
				
						// Prevent the drag from taking place by hijacking the totalDelta here
						// This prevents vertical interferance while horizotal drag is taking place
						Vector2 lTotalDelta					= UICamera.currentTouch.totalDelta;
						
						// Zeroed only for the Press(false) call and restored straight after, so
						// the current touch keeps its real total movement.
						UICamera.currentTouch.totalDelta	= Vector3.zero;
						
						if(m_ScrollView)
						{
							m_ScrollView.Press(false);
						}
						
						// Restore totalDelta
						UICamera.currentTouch.totalDelta	= lTotalDelta;
					}
					else
					{
						m_DragDirection			= DragDirection.Vertical;
						
						Vector3 lPos			= m_InitialTouchPosition - UICamera.lastWorldPosition;
						
						UICamera.lastWorldPosition	= m_InitialTouchPosition;
						UICamera.lastWorldPosition	+= lPos;
						
						if(m_ScrollView)
						{
							m_ScrollView.Press(true);
						}
				
						// Prevent the drag from taking place by hijacking the totalDelta here
						// This prevents horizontal interferance while vertical drag is taking place
						Vector2 lTotalDelta					= UICamera.currentTouch.totalDelta;
						
						UICamera.currentTouch.totalDelta	= Vector2.zero;

						if(m_SwipePanel)
						{
							m_SwipePanel.Press(false);
						}
						
						// Restore totalDelta
						UICamera.currentTouch.totalDelta	= lTotalDelta;
					}
				}
			break;
			case DragDirection.Horizontal:
				// Drags are forwarded only while this component's object is active, so a hidden
				// menu does not move.
				if(m_SwipePanel && NGUITools.GetActive(this))
				{
					m_SwipePanel.Drag();
				}
			break;
			case DragDirection.Vertical:
				if(m_ScrollView && NGUITools.GetActive(this))
				{
					m_ScrollView.Drag();
				}
			break;
		}
	}
	
	/// <summary>
	/// If the object should support the scroll wheel, do it.
	/// </summary>
	
	void OnScroll (float delta)
	{
		if(m_ScrollView != null && NGUITools.GetActive(this))
		{
			m_ScrollView.Scroll(delta);
		}
	}
	
	#region Private
	
	/// <summary>
	/// Automatically find a component. Returns the component found, or null if none is found
	/// </summary>
	
	private T CheckForComponent<T>(AutoDetect lMode) where T : MonoBehaviour
	{
		T lC = null;
		
		switch(lMode)
		{
			case AutoDetect.None:
			break;
			
			case AutoDetect.ParentOnly:
				// GetComponentInParent also checks this object before walking up.
				lC = GetComponentInParent <T>();
			break;
			
			case AutoDetect.SiblingsOnly:
				lC = GetComponentInSiblings <T>() ;
			break;
			
			case AutoDetect.ParentThenSiblings:
				lC = GetComponentInParent <T>();
				
				if(lC == null)
				{
					lC = GetComponentInSiblings <T>() ;
				}
			break;
			
			case AutoDetect.SiblingsThenParent:
				lC = GetComponentInSiblings <T>() ;
				
				if(lC == null)
				{
					lC = GetComponentInParent <T>();
				}
			break;
		}
		
		// Mode None returns null without logging; any other mode that finds nothing logs an error
		// and returns null.
		if(lMode != AutoDetect.None && (lC == null))
		{
			Debug.LogError(string.Format("Unable to autodetect component of type {0} with autodetect mode set to {1}", typeof(T).Name, lMode.ToString()));
		}
		
		return lC;
	}
	
	private T GetComponentInSiblings<T>() where T: MonoBehaviour
	{
		T lC = null;
		
		if(transform.parent != null )
		{
			for(int i=0;i<transform.parent.childCount;i++)
			{
				lC = transform.parent.GetChild(i).GetComponent<T>();
				
				if(lC != null)
				{
					break;	// If found exit, else continue looking
				}
			}
		}
		
		return lC;
	}
	
	enum DragDirection
	{
		None		= 0,
		Horizontal	= 1,
		Vertical	= 2
	}
	
	private enum AutoDetect
	{
		None,
		SiblingsOnly,
		ParentOnly,
		SiblingsThenParent,
		ParentThenSiblings
	}
	
	[SerializeField]
	private AutoDetect				m_ScrollAutoDetect;
	
	private DragDirection			m_DragDirection;
	
	
	/// <summary>
	/// How many NGUI units must be moved before we dicide if this is a horizintal or vertical drag.
	/// </summary>
	
	[Tooltip("How many NGUI units must be moved before we dicide if this is a horizintal or vertical drag.")]
	public float					m_DragStartThreshold		= 20;
	
	[SerializeField]
	private AutoDetect				m_SwipeAutoDetect			= AutoDetect.ParentOnly;
	
	private bool					m_DragState;
	private Vector2					m_AccumulativeDelta			= Vector2.zero;
	private Vector3					m_InitialTouchPosition		= Vector3.zero;
	#endregion
}
