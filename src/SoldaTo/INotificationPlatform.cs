using System.Collections.Generic;

namespace SoldaTo
{
	/// <summary>
	/// The platform side of local and push notifications.
	/// </summary>
	public interface INotificationPlatform
	{
		string Name { get; }

		/// <summary>
		/// The sound a notification plays when it names none.
		/// </summary>
		string DefaultSoundResource { get; }

		/// <summary>
		/// Cancels these scheduled notifications with the platform.
		/// </summary>
		void ClearLocalNotifications(IList<NotificationData> pNotifications);

		/// <summary>
		/// Schedules the notification with the platform.
		/// </summary>
		void CreateLocalNotification(NotificationData pNotification);

		void RegisterForNotifications(EvneDor.AuthenticatedFuzzNetter pFuzzNetter);

		void UnregisterForNotifications();
	}
}
