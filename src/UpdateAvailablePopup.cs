/*
 * Popup that offers an app update through the message manager. CreateMessage queues it by screen
 * name, ReadyToDisplayMessage allows it only when the server's required version is newer than the
 * app's version, and the update button opens the store link through the rate screen.
 */
using UnityEngine;

public class UpdateAvailablePopup : UIScreen, MessageScreens.IMessage
{
	protected override string m_ScreenName
	{
		get
		{
			return "UpdateAvailable";
		}
	}

	public void CreateMessage()
	{
		// Nothing is queued when no message manager exists.
		if(MessageScreens.MessageManager.Instance != null)
		{
			MessageScreens.MessageManager.Instance.CreateMessage(m_ScreenName);
		}
	}

	public void MessageSetup(MessageScreens.MessageManager.MessageData pMsg)
	{
	}

	public bool ReadyToDisplayMessage()
	{
		VersionNumber messageVersionNumber = new VersionNumber(HTR2StaticConfig.Instance.requiredServerVersion);	// Server Version.
		VersionNumber appVersionNumber = new VersionNumber(BuildConfig.GetData("AppVersion"));	// Client Version.

		// Ensure new update available by comparing current client version against update version.
		if (messageVersionNumber > appVersionNumber)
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

    public void OnUpdateClicked()
    {
        UISingletonScreen<RateMeScreen>.Instance.OpenAppStoreURL();
    }
}
