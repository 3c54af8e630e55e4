using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs in edit mode too, so the layout refreshes in the editor every frame.
/// </summary>
[ExecuteInEditMode]
[DisallowMultipleComponent]
[RequireComponent (typeof(UIPanel), typeof(UIScrollView), typeof(UICenterOnChild))]
[AddComponentMenu("NGUI/Extension/Swipe Menu/Swipe Menu")]
public class UISwipeMenu : MonoBehaviour
{
	public delegate void SwipeMenuFocusChangeDelegate (UISwipeMenuPanel lTargetPanel);

	[Tooltip("The size of this widget is used to determine the size of the UISwipeMenuPanels.")]
	[SerializeField]
	UIWidget m_SizeWidget;

	[Tooltip("Set to a none zero value to force a fixed spacing between panels.")]
	[SerializeField]
	int m_PanelWidth;
	int m_OldPanelWidth;

	event SwipeMenuFocusChangeDelegate m_OnFocusChangeStarted;
	public event SwipeMenuFocusChangeDelegate OnFocusChangeStarted
	{
		add
		{
			// Removing before adding keeps each handler subscribed at most once, however often it
			// is added.
			this.m_OnFocusChangeStarted -= value;
			this.m_OnFocusChangeStarted += value;
		}
		remove
		{
			this.m_OnFocusChangeStarted -= value;
		}
	}

	event SwipeMenuFocusChangeDelegate m_OnFocusChangeComplete;
	public event SwipeMenuFocusChangeDelegate OnFocusChangeComplete
	{
		add
		{
			this.m_OnFocusChangeComplete -= value;
			this.m_OnFocusChangeComplete += value;
		}
		remove
		{
			this.m_OnFocusChangeComplete -= value;
		}
	}

	// Cached components.
	UIPanel m_Panel;
	UIScrollView m_ScrollView;
	UICenterOnChild m_CenterOnChild;

	/// <summary>
	/// The list of our cached panels.
	/// </summary>
	List<UISwipeMenuPanel> m_ChildPanels;
	List<UISwipeMenuPanel> m_Temp_ActiveChildPanels;
	List<UISwipeMenuPanel> m_Temp_AllChildPanels;

	/// <summary>
	/// Set to false once we're finished all or any changes.
	/// </summary>
	bool m_ChangedLastFrame;

	/// <summary>
	/// The currently focused panel on the center of the screen.
	/// Private variable, should be null if no panel is focused.
	/// </summary>
	UISwipeMenuPanel m_FocusedPanel;

	/// <summary>
	/// The panel we're currently centering on.
	/// Private variable.
	/// </summary>
	UISwipeMenuPanel m_TargetPanel;

	void Awake()
	{
		// Holds the last seen panel width so that inspector edits trigger a relayout.
		m_OldPanelWidth = m_PanelWidth;

		//Initial cached references.
		m_ChildPanels = new List<UISwipeMenuPanel> (16);
		m_Temp_ActiveChildPanels = new List<UISwipeMenuPanel> (16);
		m_Temp_AllChildPanels = new List<UISwipeMenuPanel> (16);

		m_Panel = GetComponent<UIPanel> ();
		// These values overwrite whatever the inspector holds, because the layout depends on them.
		m_Panel.clipping = UIDrawCall.Clipping.None;
		m_Panel.cullWhileDragging = false;
		m_Panel.softBorderPadding = false;

		m_ScrollView = GetComponent<UIScrollView>();
		m_ScrollView.contentPivot = UIWidget.Pivot.Center;
		m_ScrollView.movement = UIScrollView.Movement.Horizontal;
		m_ScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;

		m_CenterOnChild = GetComponent<UICenterOnChild>();
		m_CenterOnChild.onCenter += OnBeginCenter;
		m_CenterOnChild.onFinished += OnCenter;

		ResizeChildren ();
	}

	void OnEnable()
	{
		// Forces a full relayout and focus pass even if nothing else changed.
		m_ChangedLastFrame = true;
		ResizeChildren ();
	}

	void OnDisable()
	{
	}

	void Update()
	{
		ResizeChildren ();
	}

	public int PanelWidth
	{
		get
		{
			// Zero means the size widget's width is used. Negative values are taken as their
			// absolute value.
			if (m_PanelWidth == 0)
			{
				if (m_SizeWidget)
				{
					return m_SizeWidget.width;
				} else
				{
					return 0;
				}
			} else
			{
				return Mathf.Abs(m_PanelWidth);
			}
		}
	}

	/// <summary>
	/// Runs every frame. Without a size widget the component disables itself. Children lacking an
	/// enabled UISwipeMenuPanel, or already inactive, are deactivated. Sibling order sets the menu
	/// order.
	/// </summary>
	void ResizeChildren()
	{
		if (m_SizeWidget == null)
		{
			Debug.LogError("[FFSwipeMenu] Swipe menu has no target size widget set.");
			this.enabled = false;
			return;
		}

		m_Temp_ActiveChildPanels.Clear ();
		m_Temp_AllChildPanels.Clear ();

		for (int ix = 0; ix < this.transform.childCount; ++ix)
		{
			Transform child = this.transform.GetChild (ix);
			var panel = child.GetComponent<UISwipeMenuPanel> ();
			if (panel == null || !panel.enabled || !child.gameObject.activeSelf)
			{
				child.gameObject.SetActive (false);
			} else
			{
				m_Temp_ActiveChildPanels.Add (panel);
			}

			// Inactive panels are still collected so they get resized and match when shown again.
			if (panel)
			{
				m_Temp_AllChildPanels.Add (panel);
			}
		}

		// Flag whether or not we need to re-arrange child panels.
		bool lLayoutChanged = false;

		// The comparison is by index, so reordering siblings counts as a change.
		if (m_ChildPanels.Count == m_Temp_ActiveChildPanels.Count)
		{
			for (int ix = 0; ix < m_ChildPanels.Count; ++ix)
			{
				if (m_ChildPanels[ix] != m_Temp_ActiveChildPanels[ix])
				{
					lLayoutChanged = true;
					break;
				}
			}
		} else
		{
			lLayoutChanged = true;
		}

		// Check the fixed panel width value.
		if (m_OldPanelWidth != m_PanelWidth)
		{
			m_OldPanelWidth = m_PanelWidth;
			lLayoutChanged = true;
		}

		// Check the size widget, if the size has changed, re-adjust all children sizes.
		if (!lLayoutChanged)
		{
			for (int ix = 0; ix < m_Temp_AllChildPanels.Count; ++ix)
			{
				UISwipeMenuPanel panel = m_Temp_AllChildPanels[ix];
				if (panel.width != m_SizeWidget.width || panel.height != m_SizeWidget.height)
				{
					lLayoutChanged = true;
					break;
				}
			}
		}

		// After a change one more full pass runs, then later passes stop here until something
		// changes again.
		if (!lLayoutChanged && !m_ChangedLastFrame)
		{
			m_Temp_AllChildPanels.Clear ();
			return;
		}

		for (int ix = 0; ix < m_Temp_AllChildPanels.Count; ++ix)
		{
			UISwipeMenuPanel panel = m_Temp_AllChildPanels[ix];
			panel.SetDimensions(m_SizeWidget.width, m_SizeWidget.height);
			panel.MarkAsChanged();
		}

		for (int ix = 0; ix < m_Temp_ActiveChildPanels.Count; ++ix)
		{
			UISwipeMenuPanel panel = m_Temp_ActiveChildPanels[ix];

			// Set the new positions of the panels.
			Transform panelTransform = panel.transform;
			Vector3 panelPos = panelTransform.localPosition;
			// Panel ix is placed at ix times the width: with width 400, panels sit at 0, 400 and
			// 800.
			panelPos.x = ix * PanelWidth;
			panelTransform.localPosition = panelPos;

			// Always tell the child panels that they are changed.
			panel.MarkAsChanged();
		}

		// Center on child and inform state for each panel.
		UISwipeMenuPanel currentPanelToFocusOn = m_TargetPanel ?? m_FocusedPanel ?? m_Temp_ActiveChildPanels.FirstOrDefault ();

		if (!m_Temp_ActiveChildPanels.Contains (currentPanelToFocusOn)) {
			currentPanelToFocusOn = null;
		}

		if (currentPanelToFocusOn == null)
		{
			m_TargetPanel = null;
			m_FocusedPanel = null;
			this.transform.localPosition = Vector3.zero;
		} else
		{
			int index = m_Temp_ActiveChildPanels.IndexOf (currentPanelToFocusOn);
			// Moves the menu so the chosen panel sits at the origin. Index 2 with width 400 gives
			// x = -800.
			this.transform.localPosition = new Vector3 (index * -PanelWidth, 0f, 0f);

			SpringPanel springPanel = this.GetComponent<SpringPanel> ();
			if (springPanel != null)
			{
				// Stops any running spring so it does not pull the menu away from the snapped
				// position.
				springPanel.enabled = false;
			}

			//Mark the focused panel as as being 'active'.
			m_FocusedPanel = currentPanelToFocusOn;

			//The panel we are on top of is done, as we're able to re-arrange panels instantly
			m_TargetPanel = null;

			// GainedFocus and OnFocusChangeComplete fire on every relayout pass that has a panel,
			// not only when focus moves.
			m_FocusedPanel.GainedFocus();

			if (m_OnFocusChangeComplete != null)
			{
				m_OnFocusChangeComplete.Invoke (m_FocusedPanel);
			}
		}

		//The new list of known child panels.
		List<UISwipeMenuPanel> swap = m_ChildPanels;
		m_ChildPanels = m_Temp_ActiveChildPanels;
		m_Temp_ActiveChildPanels = swap;

		//Clear all temp variables.
		m_Temp_ActiveChildPanels.Clear ();
		m_Temp_AllChildPanels.Clear ();

		//Wooo any extra changes will be detected next frame.
		m_ChangedLastFrame = lLayoutChanged;

		// Lets anchored widgets follow the repositioned panels.
		BroadcastMessage ("UpdateAnchors", SendMessageOptions.DontRequireReceiver);
	}


	void OnBeginCenter(GameObject lGo)
	{
		// The focused panel loses focus as soon as centering begins, before the target is known.
		if (m_FocusedPanel != null)
		{
			m_FocusedPanel.LostFocus();
			m_FocusedPanel = null;
		}

		if (lGo == null)
		{
			m_TargetPanel = null;
			return;
		}

		UISwipeMenuPanel lTargetPanel = lGo.GetComponent<UISwipeMenuPanel> ();

		// Targeting callbacks and OnFocusChangeStarted fire only when the target actually changes.
		if (m_TargetPanel != lTargetPanel)
		{
			if (m_TargetPanel != null)
			{
				m_TargetPanel.LostTargeting ();
			}

			if (lTargetPanel != null)
			{
				lTargetPanel.GainedTargeting();

				if (m_OnFocusChangeStarted != null)
				{
					m_OnFocusChangeStarted.Invoke(lTargetPanel);
				}
			}
		}

		m_TargetPanel = lTargetPanel;
	}

	void OnCenter()
	{
		m_FocusedPanel = m_TargetPanel;
		m_TargetPanel = null;

		if (m_FocusedPanel != null)
		{
			m_FocusedPanel.GainedFocus();

			if (m_OnFocusChangeComplete != null)
			{
				m_OnFocusChangeComplete.Invoke(m_FocusedPanel);
			}
		}
	}

	/// <summary>
	/// Centers the menu on a panel child
	/// </summary>
	/// <returns><c>true</c>, if on panel was centered, <c>false</c> otherwise.</returns>
	/// <param name="lPanel">Panel.</param>
	public bool CenterOnPanel(UISwipeMenuPanel lPanel)
	{
		if (lPanel == null)
		{
			return false;
		}

		// Refreshing first means only panels that are currently active are accepted.
		ResizeChildren();
		if (!m_ChildPanels.Contains(lPanel))
		{
			return false;
		}

		m_CenterOnChild.CenterOn(lPanel.transform);
		return true;
	}

	public bool CenterOnPanelNow(UISwipeMenuPanel lPanel)
	{
		if (lPanel == null)
		{
			return false;
		}

		ResizeChildren();
		if (!m_ChildPanels.Contains(lPanel))
		{
			return false;
		}

		m_CenterOnChild.CenterOn(lPanel.transform);
		// CenterOn sets the target through onCenter. The forced relayout then snaps to that target
		// at once and disables the spring.
		m_ChangedLastFrame = true;
		ResizeChildren();
		return true;
	}

	/// <summary>
	/// Gets the focused panel on the center screen.
	/// </summary>
	/// <value>The focused panel.</value>
	public UISwipeMenuPanel FocusedPanel
	{
		get
		{
			return m_FocusedPanel;
		}
	}

	/// <summary>
	/// Gets the target panel we're centering on.
	/// </summary>
	/// <value>The target panel.</value>
	public UISwipeMenuPanel TargetPanel
	{
		get
		{
			return m_TargetPanel;
		}
	}

	/// <summary>
	/// Retrieves a panel by name.
	/// </summary>
	/// <returns></returns>
	public UISwipeMenuPanel GetPanelFromName(string lName)
	{
		if (lName == null)
		{
			return null;
		}

		ResizeChildren();

		for (int ix = 0; ix < m_ChildPanels.Count; ++ix)
		{
			UISwipeMenuPanel panel = m_ChildPanels[ix];
			if (panel == null)
			{
				continue;
			}

			if (panel.name == lName)
			{
				return panel;
			}
		}

		return null;
	}

	/// <summary>
	/// Get the panel of type T.
	/// </summary>
	public UISwipeMenuPanel GetPanelFromType<T>()
		where T : ISwipeMenuPanel
	{
		ResizeChildren();

		// Returns the first active panel that carries a component of type T.
		List<ISwipeMenuPanel> lPanels = new List<ISwipeMenuPanel> (2);
		for (int ix = 0; ix < m_ChildPanels.Count; ++ix)
		{
			UISwipeMenuPanel panel = m_ChildPanels[ix];
			if (panel == null)
			{
				continue;
			}

			lPanels.Clear ();
			panel.GetComponents<ISwipeMenuPanel> (lPanels);

			for (int iy = 0; iy < lPanels.Count; ++iy)
			{
				ISwipeMenuPanel lSwipeMenuPanel = lPanels[iy];
				if (lSwipeMenuPanel is T)
				{
					return panel;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Value representing the effective index of the menu.
	/// </summary>
	public float Position
	{
		get
		{
			// Index of the panel at the centre, fractional while dragging. With x = -800 and width
			// 400 it is 2.
			return -this.transform.localPosition.x / this.PanelWidth;
		}
	}
}
