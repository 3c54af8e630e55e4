/*
 * Schedules local notifications through a platform object and keeps the pending list in
 * PlayerPrefs as JSON, so they can be cancelled after a restart. At Start the saved list is loaded
 * and then cleared, which cancels notifications scheduled in an earlier session. Pausing builds a
 * fresh set through the subclass's CreateLocalNotifications, and resuming clears it again. A set
 * is built only after RegisterForNotifications has set IsRegistered. Each CreateNotification call
 * turns a day offset and time of day into minutes from now, asks the platform to schedule it, and
 * adds it to the pending list, which every save writes out whole.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;

namespace SoldaTo
{
	#region Notification Models

	/// <summary>
	/// A flat record for one notification; ToJSON and FromJSON convert it to and from a JSON object
	/// with the same five keys.
	/// </summary>
	[System.Serializable]
	public class NotificationData
	{
		public int id;
		public int minutes;
		public string body;
		public string title;
		public string sound;

		/// <summary>
		/// Used by the list loader before FromJSON fills the fields.
		/// </summary>
		public NotificationData(){}
		public NotificationData(int id, int minutes, string body, string title, string sound)
		{
			this.id = id;
			this.minutes = minutes;
			this.body = body;
			this.title = title;
			this.sound = sound;
		}

		public string ToJSON()
		{
			return BrivaRo.MiniJSON.Json.Serialize(new Dictionary<string, object>()
			{
				{ "id", this.id },
				{ "minutes", this.minutes },
				{ "body", this.body },
				{ "title", this.title },
				{ "sound", this.sound }
			});
		}
		/// <summary>
		/// Numbers go through ToString and int.Parse, so whatever numeric type the parser returns
		/// becomes an int; a missing key throws KeyNotFoundException.
		/// </summary>
		public void FromJSON(string json)
		{
			Dictionary<string, object> d = (Dictionary<string, object>)BrivaRo.MiniJSON.Json.Deserialize(json);
			this.id = int.Parse(d["id"].ToString());
			this.minutes = int.Parse(d["minutes"].ToString());
			this.body = (string)d["body"];
			this.title = (string)d["title"];
			this.sound = (string)d["sound"];
		}
	}
	#endregion // Notification Models

	/// <summary>
	/// Main Notifications System
	/// </summary>
	/// 
	public abstract class NotificationMgr<T> : SingletonMonoBehaviour<T> where T : SingletonMonoBehaviour<T>
	{
	    #region Inspector
	    #region Push Notifications
		#region Property: Google Cloud Messaging Project Id
		/// <summary>
		/// Copied into the platform object in Start.
		/// </summary>
		[Header("~ Push Notifications ~")]
		[SerializeField]
		private string[] m_GoogleCloudMessagingProjectIds;
		#endregion
		#endregion // Push Notifications
		#region Internal
		#region Variable: Pending Notifications
		/// <summary>
		/// Filled by LoadNotifications in Start; CreateNotification adds to it without a null
		/// check, so it needs Start to have run.
		/// </summary>
		[Header("Internal")]
		[SerializeField]
		private Notifications pendingNotifications;
		#endregion Variable:Pending Notifications
		#endregion // Internal
		#endregion // Inspector

		/// <summary>
		/// Subclasses schedule their notifications here by calling CreateNotification; it runs only
		/// while registered, and the list is saved right after.
		/// </summary>
		protected abstract void CreateLocalNotifications();

        
	    #region Private and Protected Members
        #region Constants
        /// <summary>
        /// PlayerPrefs key for the saved pending list.
        /// </summary>
        readonly string kPlayerPrefsKey_Notifications = "com.brivaro.localnotifications.notifications";
        #endregion
        #region Variables

        private int nextNotificationId = 0; //  - This gets reset when the player restarts the game. However the IDs should be unique in the notification bar (only one occurence of any ID with the same product name - or app) See http://stackoverflow.com/a/14837435/3416 for more information


        /// <summary>
        /// Set in Start; every call on it is guarded by a null check.
        /// </summary>
        private INotificationPlatform m_NotificationPlatform = null;
        #endregion

        #endregion Private and Protected Members

        #region Variable: IsRegistered
        [SerializeField]
        private bool m_IsRegistered = false;
        public bool IsRegistered { get { return m_IsRegistered; } private set { m_IsRegistered = value; } }
        #endregion Variable:IsRegistered

		#region Events
		protected virtual void Start()
		{
			IsRegistered = false;
        	
			m_NotificationPlatform = new NotificationsGoogle(m_GoogleCloudMessagingProjectIds);
			
			if (m_NotificationPlatform != null)
			{
			    MoonBug.Log("[NotificationMgr] Started with platform: " + m_NotificationPlatform.Name, logToConsole);
			}
			else
			{
			    MoonBug.LogWarning("[NotificationMgr] Platform doesn't support notifications", true);

			}
            
			// Loading then clearing cancels earlier notifications on the platform, saves an empty
			// list and restarts IDs at 0.
			LoadNotifications();
			ClearLocalNotifications();

            
        }

        #region Register / Unregister
        /// <summary>
        /// Registers the device for push notifications, provides a single list of group IDs the player should follow
        /// </summary>
        public void RegisterForNotifications(EvneDor.AuthenticatedFuzzNetter pFuzzNetter, string pLocalisation2CharCode)
        {
			// Platform registration happens only if not yet registered, but the locale message is
			// sent on every call. The offset is local time minus UTC in milliseconds, so UTC+2
			// gives 7,200,000.
			if (!IsRegistered && m_NotificationPlatform != null)
				m_NotificationPlatform.RegisterForNotifications(pFuzzNetter);
			
            EvneDor.Localisation.Core.RegisterUserLocale _message = new EvneDor.Localisation.Core.RegisterUserLocale();
            _message.LanguageCode = pLocalisation2CharCode;
			_message.TimeZoneOffset = (long)(System.DateTime.Now - System.DateTime.UtcNow).TotalMilliseconds;
			pFuzzNetter.Send(_message);

            IsRegistered = true;
			MoonBug.Log("[NotificationMgr] Registered for Notifications", logToConsole);
			
        }

        /// <summary>
        /// Unregister's from device for push notifications - should be called when logging out
        /// </summary>
        public void UnregisterForNotifications()
        {
            // The flag is cleared even without a platform, so later pauses and quits create
            // nothing.
            if (IsRegistered && m_NotificationPlatform != null)
                m_NotificationPlatform.UnregisterForNotifications();
            
            IsRegistered = false;
			MoonBug.Log("[NotificationMgr] Unregistered for Notifications", logToConsole);
        }
        #endregion
        #endregion Events

        #region Sending Notifications
        protected void OnApplicationQuit()
        {
            // Builds a set on quit only if none is pending, so a set already made at pause is not
            // added twice.
            if (!HasCreatedNotitifications())
            {
                CreateLocalNotificationsInternal();
            }
        }

        /// <summary>
        /// Pausing schedules a set and resuming cancels it, so notifications are pending only while
        /// the app is away.
        /// </summary>
        protected void ApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                CreateLocalNotificationsInternal();
            }
            else
            {
                ClearLocalNotifications();
            }
        }

        private bool HasCreatedNotitifications()
        {
            return (pendingNotifications != null && pendingNotifications.notifications.Count > 0);
        }

        //Ensures no Ids Collide, if they do, then a notification won't display
        protected int CreateUniqueNotificationId()
        {
            // IDs count up from 0 and restart at 0 on every clear, so they are unique only within
            // the current pending list.
            int notificationId = nextNotificationId;
            ++nextNotificationId;
            return notificationId;
        }

        void ClearLocalNotifications()
        {
			MoonBug.Log("[NotificationMgr] Clearing all notifications", logToConsole);

            if (pendingNotifications != null)
            {
				if (m_NotificationPlatform != null)
				{
					m_NotificationPlatform.ClearLocalNotifications(pendingNotifications.notifications);
				}
				
                // Cancelled on the platform first, then dropped from the list.
                pendingNotifications.notifications.Clear();
            }

            nextNotificationId = 0;

            // The counter is reset before saving, so the stored list is empty after each clear.
            SaveNotifications();
        }

        /// <summary>
        /// Editor context-menu action that clears and rebuilds the set.
        /// </summary>
        [ContextMenu("Create notifications")]
        private void Test()
        {
            ClearLocalNotifications();
            CreateLocalNotificationsInternal();
        }

        void CreateLocalNotificationsInternal()
        {

            if (!IsRegistered)
            {
				MoonBug.Log("[NotificationMgr] Skipping creation of Local Notifications as we aren't registered for notifications", false);
				return;
			}

            CreateLocalNotifications();
            SaveNotifications();
        }

        protected int CreateNotification(string message, int dayOffset, int timeHours, int timeMinutes, int notificationId = -1)
        {
            // Now is taken as time of day with zero days, and the send time as dayOffset days plus
            // clock time. At 18:30, (0, 20, 0) gives 90 minutes and (1, 9, 0) gives 870, while (0,
            // 9, 0) is negative and returns -1 with nothing scheduled.
            TimeSpan nowTime = new TimeSpan(0, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
            TimeSpan sendTime = new TimeSpan(dayOffset, timeHours, timeMinutes, 0);
            TimeSpan timeFromNow = sendTime.Subtract(nowTime);

            if (timeFromNow.TotalMilliseconds < 0)
            {
				MoonBug.Log("[NotificationMgr] Ignored message as it is in the past:" + dayOffset + "d " + timeHours + "h " + timeMinutes + "m Message:" + message, logToConsole);
                return -1;
            }

            // A notificationId of -1 means the next sequential ID is taken.
            if (notificationId == -1)
            {
                notificationId = CreateUniqueNotificationId();
            }
            //debug purpose
            DateTime nDate = System.DateTime.Now + timeFromNow;
			MoonBug.Log(string.Format("[NotificationMgr] Creating local notification ID:{0} for day:{1} hour:{2} minute:{3} will be shown at: {4:H:mm:ss zzz dd/MM/yy } with message: {5} ", notificationId, dayOffset, timeHours, timeMinutes, nDate, message), logToConsole);

			// Tell the platform to add it
            string notificationSound = m_NotificationPlatform != null ?  m_NotificationPlatform.DefaultSoundResource : null;
			// The title is the product name; minutes are truncated and raised to at least 1, so a
			// send time 30 seconds away becomes 1 minute.
			NotificationData data = new NotificationData(notificationId, Mathf.Max(1, (int)timeFromNow.TotalMinutes), message, Application.productName, notificationSound);
			if (m_NotificationPlatform != null)
			{
				m_NotificationPlatform.CreateLocalNotification(data);
			}
			
            // Added even without a platform, so the saved list always matches what
            // CreateNotification accepted.
            pendingNotifications.notifications.Add(data);

            return notificationId;
        }

        bool logToConsole
        {
            get
            {
                return true;
            }
        }

        [ContextMenu("Load Notifications from PlayerPrefs")]
        void LoadNotifications()
        {
            // A missing key yields null, which FromJSON turns into an empty list.
            string store = PlayerPrefs.GetString(kPlayerPrefsKey_Notifications, null);
            pendingNotifications = new Notifications();
            pendingNotifications.FromJSON(store);

			MoonBug.Log("[NotificationMgr] Loaded " + pendingNotifications.notifications.Count + " notifications", logToConsole);
        }

        void SaveNotifications()
        {
            if (pendingNotifications != null)
            {
                string store = pendingNotifications.ToJSON();
                PlayerPrefs.SetString(kPlayerPrefsKey_Notifications, store);

				MoonBug.Log("[NotificationMgr] Saved " + pendingNotifications.notifications.Count + " notifications", logToConsole);
			}
        }
        #endregion // Sending Notifications

        #region Support Classes
        [System.Serializable]
        class Notifications
        {
            public List<NotificationData> notifications = new List<NotificationData>();

            /// <summary>
            /// Produces a JSON array of strings, each string one notification's own JSON object, so
            /// every object is encoded twice.
            /// </summary>
            public string ToJSON()
			{
                List<string> dictList = new List<string>();
                for (int i = 0; i < notifications.Count; ++i)
                {
                    dictList.Add(notifications[i].ToJSON());
                }
                return BrivaRo.MiniJSON.Json.Serialize(dictList);
			}

            /// <summary>
            /// Replaces any earlier list; null or empty input leaves it empty, and each array
            /// element is turned back into a string and parsed again by NotificationData.FromJSON.
            /// </summary>
            public void FromJSON(string json)
            {
                notifications = new List<NotificationData>();

					if (!string.IsNullOrEmpty(json))
				{
					IList<object> dictList = (IList<object>)BrivaRo.MiniJSON.Json.Deserialize(json);

                    for (int j = 0; j < dictList.Count; ++j)
					{
                        NotificationData data = new NotificationData();
                        data.FromJSON(dictList[j].ToString());
                        notifications.Add(data);
					}
				}
			}

        }
        #endregion // Support Classes
	}
}
