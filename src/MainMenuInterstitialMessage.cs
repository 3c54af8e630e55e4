using UnityEngine;

/// <summary>
/// Main-menu interstitial: boot sector on the first visit, life-lost sector afterwards, gated so
/// the life-lost one only shows after leaving the result screen.
/// </summary>
public class MainMenuInterstitialMessage : InterstitalMessage, MessageScreens.IMessageManagerSpace
{
	public bool AllowMessageManagerMessages => true;

	public string MessageManagerSpaceName => "MainMenu";

	// If set to true, this is a message triggered by the user dismissing the result screen
	private bool m_LifeLostPending;

	public static void CreateMessage()
	{
		SingletonMonoBehaviour<MessageScreens.MessageManager>.Instance.CreateMessage("Interstitial");
	}

	public override void Start()
	{
		base.Start();

		GameController.Instance.OnDidExitState += OnGameControllerExitState;
	}

	private void OnDestroy()
	{
		if(GameController.Instance != null)
		{
			GameController.Instance.OnDidExitState -= OnGameControllerExitState;
		}
	}

	private void OnGameControllerExitState(GameController.State pOldState, GameController.State pNewState)
	{
		if(pOldState == GameController.State.Result)
		{
			MoonBug.Log("[Adverts] LifeLost interstitial pending", false);

			// Set the pending flag, and create the message.
			// ReadyToDisplayMessage will only return true when the pending flag has been set
			m_LifeLostPending = true;
			CreateMessage();
		}
	}

	protected override MiderelAdverts.AdSector GetAdSector()
	{
		var lCurrentMsgSpaceModel = SingletonMonoBehaviour<MessageScreens.MessageManager>.Instance.FindMsgSpace("MainMenu");

		// Visit count is incremented to 1 assuming that the first visit will always be a bootup
		if(lCurrentMsgSpaceModel.VisitCount <= 1)
		{
			return MiderelAdverts.AdSector.BOOT_INTERSTITIAL;
		}
		else
		{
			return MiderelAdverts.AdSector.LIFELOST_INTERSTITIAL;
		}
	}

	/// <summary>
	/// Returns: boolean - return false if this message should not be displayed; true otherwise
	/// </summary>
	public override bool ReadyToDisplayMessage()
	{
		// Suppress this message until we're exiting a result screen
		// Otherwise this message steals the placement queued by InvestigateLifeLost
		if(GetAdSector() == MiderelAdverts.AdSector.LIFELOST_INTERSTITIAL && !m_LifeLostPending)
		{
			return false;
		}

		return base.ReadyToDisplayMessage();
	}

	public override void OnMessageManagerWillShow()
	{
		base.OnMessageManagerWillShow();

		// Message is about to be displayed, so we're no longer waiting for a LifeLost interstitial
		if(GetAdSector() == MiderelAdverts.AdSector.LIFELOST_INTERSTITIAL)
		{
			// Cleared only for the life-lost sector, so each result-screen exit allows a single
			// life-lost interstitial.
			m_LifeLostPending = false;
		}
	}
}
