using UnityEngine;


/// <summary>
/// Menu of child pages chosen by centring a swipeable wheel; each wheel item's name must match a
/// child screen's name.
/// </summary>
public class MultiChildMenu<T> : UISingletonScreen<MultiChildMenu<T>>
{
	//
	// -- Control --------------------------
	//
    [Header("-= Control =-")]
    [SerializeField]
    protected GameObject m_SelectionWheel;

    //
	// -- Content --------------------------
	//
	[Header("-= Content =-")]
	[SerializeField]
	protected FFWindow[] m_ChildScreens;
	[SerializeField]
	protected FFGridWrap m_WheelGrid;

	protected FFWindow m_NextScreen;
	protected FFWindow m_ActiveScreen;
	protected string m_NextFocus;

	public void ShowMenuWithTarget (string lInitialTarget)
	{
        m_NextFocus = lInitialTarget;
        ShowMenu();
    }

    public override void ShowMenu()
    {
        base.ShowMenu();
	}

	public override void ShowMenu_InvokeNextFrame()
	{
		base.ShowMenu_InvokeNextFrame();

        // With no requested focus, the first child screen is used, so m_ChildScreens must not be
        // empty.
        if (string.IsNullOrEmpty(m_NextFocus))
            m_NextFocus = m_ChildScreens[0].name;
        
		if (m_WheelGrid == null)
        {
			m_WheelGrid = m_SelectionWheel.GetComponentInChildren<FFGridWrap>();
		}

		if (m_WheelGrid != null)
        {
			// Setup Callbacks to tell this script when the grid has stopped moving.
			m_WheelGrid.CenterOnChildCallback(_FinishedMovingCallback, _CenterOnChildCallback);

			// Setup Callbacks to tell this script when the grid is being dragged / is free moving.
			m_WheelGrid.DragCallback(_OnDragStart, _OnDragFinish);

			// Check we have all the nessecary pages and look up references to them.
			Transform wheelGridTransform = m_WheelGrid.transform;
			// Only logs mismatched names; a missing page surfaces later as a null page.
			for(int x=0; x<wheelGridTransform.childCount; x++)
            {
				if (GetChildPage(wheelGridTransform.GetChild(x).name) == null)
                {
					Debug.LogError("Unable to find child window matching the menu item name '" + wheelGridTransform.GetChild(x).name + "'");
				}
			}

			// Select the screen menu we requested to see
			m_WheelGrid.CenterOnChild(m_NextFocus);
		}
	}

	public override void HideMenu()
    {
        base.HideMenu();

		// Every page is deactivated and the focus is cleared, so the next open starts from a fresh
		// state.
		for(int i=0; i<m_ChildScreens.Length; i++)
        {
			m_ChildScreens[i].gameObject.SetActive(false);
		}
        m_NextFocus = string.Empty;
		m_NextScreen = null;
		m_ActiveScreen = null;
	}

	protected FFWindow GetChildPage(string lName)
    {
		for(int i=0; i<m_ChildScreens.Length; i++)
        {
			if (m_ChildScreens[i].name.Equals(lName))
            {
				return m_ChildScreens[i];
			}
		}
		return null;
	}

	protected virtual void _FinishedMovingCallback()
    {
		// Opens the page only once movement stops, and only when the target has changed.
		if (m_NextScreen != m_ActiveScreen)
        {
			m_ActiveScreen = m_NextScreen;

			if (!m_ActiveScreen.gameObject.activeInHierarchy)
            {
                m_ActiveScreen.gameObject.SetActive(true);	// Calls awake().  Only currently displayed screens are awake()'ed.
			}

            m_ActiveScreen.OpenWindow();
		}
	}

	protected virtual void _CenterOnChildCallback(GameObject lChild)
    {
		m_NextScreen = GetChildPage(lChild.name);

		// Start screen exit animation
		if (m_NextScreen != m_ActiveScreen)
        {
			_OnDragStart();
		}

		if (m_NextScreen == null)
        {
			Debug.LogError("CRITICAL ERROR: Unable to find child page matching the menu item name '" + lChild.name + "'");
		}
	}

	protected virtual void _OnDragStart()
    {
		if (m_ActiveScreen != null)
        {
			m_ActiveScreen.CloseWindow(m_ActiveScreen.name);
			m_ActiveScreen = null;
		}
	}

	protected void _OnDragFinish()
    {

	}
}
