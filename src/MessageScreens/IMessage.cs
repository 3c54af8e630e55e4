namespace MessageScreens
{
	/// <summary>
	/// A popup the MessageManager can queue and show.
	/// </summary>
	public interface IMessage
	{
		/// <summary>
		/// Hands the screen the message it is about to show.
		/// </summary>
		void MessageSetup(MessageManager.MessageData pMsg);

		/// <summary>
		/// False when the message should not be shown now; the manager skips it.
		/// </summary>
		bool ReadyToDisplayMessage();

		/// <summary>
		/// The message has been set up and the screen is about to open.
		/// </summary>
		void OnMessageManagerWillShow();

		/// <summary>
		/// Gives the data a forced test of this message is created with.
		/// </summary>
		void OnTestMessage(out object pMessageData);
	}
}
