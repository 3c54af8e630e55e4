using UnityEngine;

/// <summary>
/// Interstitial for sub-menus; m_SubMenus lists the screens that count as sub-menus when checking
/// the UI stack.
/// </summary>
public class SubMenuInterstitialMessage : InterstitalMessage, MessageScreens.IMessageManagerSpace {

	public bool AllowMessageManagerMessages => m_SubMenusActive;

	public string MessageManagerSpaceName => kSubMenuSpaceName;

	static string kSubMenuSpaceName = "SubMenuInterstitials";
	static string kSubMenuInterstialMsgName = "Interstitial";

	[SerializeField] UIScreen[] m_SubMenus;

	// True if we have any submenus in the stack and want to track this in the message space
	private bool m_SubMenusActive;

	private bool m_CheckPending;

	public static void CreateMessage()
	{
		SingletonMonoBehaviour<MessageScreens.MessageManager>.Instance.CreateMessage(kSubMenuInterstialMsgName);
	}

	protected override MiderelAdverts.AdSector GetAdSector()
	{
		return MiderelAdverts.AdSector.SUBMENU_INTERSTITIAL;
	}
		
	public override void Start()
	{
		// Don't do anything on start.  In our setup, this class is an active component in the scene and
		// hence it's Start method is called at some unknown point during initialization.  However, we don't yet
		// know what state GameController is in, and what submenus are already on the stack.
	}

	/// <summary>
	/// Only flags the check here; the actual stack inspection is deferred to a later frame.
	/// </summary>
	private void OnUIPanelChanged(UIPanel pPanel)
	{
		// If we're not on the main menu, we don't care, so exit
		if(SingletonMonoBehaviour<GameController>.Instance.state != GameController.State.MainMenu)
		{
			return;
		}
		
		// Set the flag to check which panel is displayed on the next Update call
		m_CheckPending = true;
	}
	
	void Update()
	{
	}

	/// <summary>
	/// True as soon as any listed sub-menu is on the screen stack; with an empty m_SubMenus this is
	/// always false.
	/// </summary>
	private bool HasSubmenusInStack()
	{
		for(var i=0; i<m_SubMenus.Length; i++)
		{
			if(UIScreenBase.IsScreenInStack(m_SubMenus[i]))
			{
				return true;
			}
		}

		return false;
	}
}
