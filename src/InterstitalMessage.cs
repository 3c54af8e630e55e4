using UnityEngine;
using System;
using BrivaRo.Adverts;

/// <summary>
/// Base for message-queue screens that fire an interstitial for the sector chosen by the subclass,
/// then close at once.
/// </summary>
public abstract class InterstitalMessage : UIScreen, MessageScreens.IMessage {

	protected abstract MiderelAdverts.AdSector GetAdSector();

	protected override string m_ScreenName
	{
		get
		{
			return name;
		}
	}

	/// <summary>
	/// Displays the menu. Ordinarily this is handled by PanelManager, but
	/// Interstitial is a special case, so we display it without updating PanelManager.
	/// </summary>
	public override void ShowMenu()
	{
		base.ShowMenu();

		// show advert
		var lAdSector = GetAdSector();

		MoonBug.Log ("[Advert] Interstitial  display message activated. triggering interstitial if we have one for sector: " + lAdSector.ToString(), false);

		// Passes a null callback, so nothing here waits for the ad to finish before the menu is
		// hidden.
		if(MiderelAdverts.Instance.IsAdSectorAvailable(lAdSector))
		{
			MiderelAdverts.Instance.DisplayAdvert(lAdSector, null);
		}

		// Hides straight away whether or not an ad was shown, so the screen never stays visible on
		// its own.
		HideMenu();
	}

	#region IMessage overrides
	/// <summary>
	/// Called when message is to be displayed
	/// </summary>
	/// <param name="pMsg">P message.</param>
	public void MessageSetup(MessageScreens.MessageManager.MessageData pMsg) {}

	private float m_LastLoggedTime;

	/// <summary>
	/// Returns: boolean - return false if this message should not be displayed; true otherwise
	/// </summary>
	public virtual bool ReadyToDisplayMessage() {

		var lAdSector = GetAdSector();

		bool lIsUpSell = MiderelAdverts.Instance.IsAdSectorAvailable(lAdSector);

		// Limits the availability log to at most once per second of real time, because the message
		// manager may poll this often.
		if (Time.realtimeSinceStartup - m_LastLoggedTime > 1.0f) {

			MoonBug.Log(string.Format("[Advert] Interstitial for sector {0} is available: {1}", lAdSector, lIsUpSell), false);
			m_LastLoggedTime = Time.realtimeSinceStartup;
		}

		return lIsUpSell;
	}
	
	/// <summary>
	/// Message has been setup and is about to show up (about to enter state closed/opening/open)
	/// </summary>
	public virtual void OnMessageManagerWillShow() {

	}
	
	/// <summary>
	/// Uses this for testing messages (pressing the right mouse button in the developer menu while in the message panel)
	/// </summary>
	public void OnTestMessage(out System.Object pMessageData) { 	pMessageData = null; }
	#endregion
}
