/*
 * An Android platform variant that reports its own name and leaves push registration empty,
 * inheriting scheduling and cancelling from NotificationsGoogle.
 */
using UnityEngine;

namespace SoldaTo
{
	/// <summary>
	/// Amazon notification platform
	/// </summary>
	/// 
	public class NotificationsAmazon : NotificationsGoogle
	{
        #region Properties
        public override string Name { get { return "NotificationsAmazon"; } }
        #endregion

        #region INotificationPlatform
        
        /// <summary>
        /// Register and unregister do nothing here.
        /// </summary>
        public override void RegisterForNotifications(EvneDor.AuthenticatedFuzzNetter pFuzzNetter)
        {
        }

        public override void UnregisterForNotifications()
        {
        }
        
        #endregion
        
        #region Private and Protected Members

        #endregion
	}
}
