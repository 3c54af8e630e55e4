namespace MessageScreens
{
	/// <summary>
	/// A screen that messages may appear over, named after the presentation space the message
	/// priorities list.
	/// </summary>
	public interface IMessageManagerSpace
	{
		/// <summary>
		/// False while the screen wants no messages over it.
		/// </summary>
		bool AllowMessageManagerMessages { get; }

		string MessageManagerSpaceName { get; }
	}
}
