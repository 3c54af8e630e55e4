using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;

namespace SoldaTo
{
	/// <summary>
	/// Android notification platform
	/// </summary>
	/// 
	public class NotificationsGoogle : INotificationPlatform
	{
        #region Variables
        private string[] m_GoogleCloudMessagingProjectIds;
        private AndroidJavaObject _currentActivity;
        #endregion

        #region Constructors
        protected NotificationsGoogle()
        {
            m_GoogleCloudMessagingProjectIds = null;
        }

        public NotificationsGoogle(string[] pGoogleCloudMessagingProjectIds)
        {
            m_GoogleCloudMessagingProjectIds = new string[pGoogleCloudMessagingProjectIds.Length];
            Array.Copy(pGoogleCloudMessagingProjectIds, m_GoogleCloudMessagingProjectIds, pGoogleCloudMessagingProjectIds.Length);
        }
        #endregion

        #region Properties
        public virtual string Name { get { return "NotificationsGoogle"; } }
        public string DefaultSoundResource { get { return "push_notification.mp3"; } }
        #endregion

        #region INotificationPlatform
        public void ClearLocalNotifications(IList<NotificationData> pNotifications)
        {
        	foreach (NotificationData data in pNotifications)
            {
                CancelNotification(data.id, data.minutes, data.body, data.title, data.sound);
            }
        }

        public void CreateLocalNotification(NotificationData pNotification)
        {
            ScheduleNotification(pNotification.id, pNotification.minutes, pNotification.body, pNotification.title, pNotification.sound);
        }
        
        
        public virtual void RegisterForNotifications(EvneDor.AuthenticatedFuzzNetter pFuzzNetter)
        {
        }

        public virtual void UnregisterForNotifications()
        {
        }
        #endregion


        #region Private and Protected Members

        #region Private Implementation
		static private string ByteArrayToString(byte[] ba)
		{
			StringBuilder hex = new StringBuilder(ba.Length * 2);
			foreach (byte b in ba)
				hex.AppendFormat("{0:x2}", b);
			return hex.ToString();
		}
		#endregion

		void ScheduleNotification(int ID, int timeFromNowInMins, string body, string title = null, string sound = null)
		{
			CallActivityFunction("ScheduleNotification", ID, timeFromNowInMins, title, body, sound);
		}

		void CancelNotification(int ID, int timeFromNowInMins, string body, string title = null, string sound = null)
		{
            CallActivityFunction("CancelNotification", ID, timeFromNowInMins, title, body, sound);
		}
        
        void CallActivityFunction(string methodName, params object[] args)
{
#if UNITY_ANDROID
	if (Application.platform != RuntimePlatform.Android)
				return;

			{
				try
				{
					var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					var nativeBridge = new AndroidJavaClass("com.brivaro.localnotifications.AndroidNativeBridge");

					if(_currentActivity == null)
					{
						_currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
						Debug.LogWarning("Attempting to set main activity for AndroidNative Bridge");
				        _currentActivity.Call( "runOnUiThread", new AndroidJavaRunnable( () => 
				        {
				            nativeBridge.CallStatic("SetMainActivity", _currentActivity);
				        }));
			    	}

			        _currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
			        {
						nativeBridge.CallStatic(methodName, args);

					}));
				}
				catch (Exception ex)
				{
					Debug.LogError(ex.Message);
				}
	        }
#endif
        }
        #endregion // Private and Protected Members
	}
}
