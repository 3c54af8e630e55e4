/*
 * Asks for push notifications through the message manager, and is ready only while the user has
 * them turned off. Accepting sets the flag and starts registration as a coroutine on
 * GameController, so it keeps running after this screen hides. Choosing later just closes the
 * screen.
 */
using MessageScreens;
using UnityEngine;

public class NotificationsUpsellPopup : UISingletonScreen<NotificationsUpsellPopup>, IMessage
{
	private GameController.backButtonDelegate m_prevBackCallback;

	protected override string m_ScreenName => "NotificationsUpsell";

	public static void CreateMessage()
	{
		if (MessageManager.Instance != null)
		{
			MessageManager.Instance.CreateMessage("NotificationsUpsell");
		}
	}

	public void NotifyYesCallback()
	{
		GameController.Instance.UserNotificationsEnabled = true;
		GameController.Instance.StartCoroutine(GameController.Instance.UpdatePushNotificaitonRegistration(0f));
		HideMenu();
	}

	public int IncrementViewsCounter()
	{
		return User.Instance.IncrementSetting("NotificationsUpsell.Views", 1);
	}

	public void NotifyLaterCallback()
	{
		HideMenu();
	}

	public void MessageSetup(MessageManager.MessageData pMsg)
	{
	}

	public bool ReadyToDisplayMessage()
	{
		return !GameController.Instance.UserNotificationsEnabled;
	}

	public void OnMessageManagerWillShow()
	{
	}

	public void OnTestMessage(out object pMessageData)
	{
		pMessageData = null;
	}
}
