/*
 * Announces new content once per content version. The message is ready when the global config's
 * version is above the version stored in user settings. Closing it stores the config version, so
 * it does not show again. Before the tutorial is complete, CreateMessage stores the version
 * instead of queuing the message, which marks that content as seen.
 */
using MessageScreens;
using UnityEngine;

public class NewContent : UIScreen, IMessage
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_BoardLabel;

	[SerializeField]
	private UILabel m_Outfit1Label;

	[SerializeField]
	private UILabel m_Outfit2Label;

	protected override string m_ScreenName => "NewContent";

	public override void ShowMenu()
	{
		base.ShowMenu();
	}

	public override void HideMenu()
	{
		WriteNewContentVersion();
		base.HideMenu();
	}

	public void CreateMessage()
	{
		if (!GameController.Instance.tutorialComplete)
		{
			WriteNewContentVersion();
		}
		else if (MessageManager.Instance != null)
		{
			MessageManager.Instance.CreateMessage("NewContent");
		}
	}

	public void MessageSetup(MessageManager.MessageData pMsg)
	{
	}

	public bool ReadyToDisplayMessage()
	{
		int lValue = HTR2GlobalConfig.Instance.NewContentVersion();
		int lValue2 = 0;
		User.Instance.GetSetting("NewContentVersion", out lValue2);
		// For example, config version 3 over stored version 2 shows the message; equal values do
		// not.
		if (lValue > lValue2)
		{
			return true;
		}
		return false;
	}

	public void OnMessageManagerWillShow()
	{
	}

	public void OnTestMessage(out object pMessageData)
	{
		pMessageData = null;
	}

	private void WriteNewContentVersion()
	{
		User.Instance.SetSetting("NewContentVersion", HTR2GlobalConfig.Instance.NewContentVersion());
	}
}
