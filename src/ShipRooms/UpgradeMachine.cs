/*
 * Room machine that forwards ship clicks to an action assigned by other code, and shows or hides
 * its upgrade notification object.
 */
using System;
using UnityEngine;
using ShipRooms;

namespace ShipRooms
{
    public class UpgradeMachine : InRoomObject
    {
        [SerializeField]
        private GameObject m_UpgradeNotification;

        /// <summary>
        /// Write-only through ShipClickAction; a click before it is assigned only logs an error.
        /// </summary>
        private Action m_ShipClickAction;

        public Action ShipClickAction
        {
            set
            {
                m_ShipClickAction = value;
            }
        }

        public void ShipClick()
        {
            if(m_ShipClickAction != null)
            {
                m_ShipClickAction();
            }
            else
            {
                Debug.LogError("m_ShipClickAction has not been set up.");
            }
        }
        
        /// <summary>
        /// Activates the notification GameObject; HideUpgradeNotification deactivates it again.
        /// </summary>
        public void ShowUpgradeReadyNotification()
        {
            m_UpgradeNotification.gameObject.SetActive(true);
        }
        
        public void ShowUpgradePendingNotification()
        {
            m_UpgradeNotification.gameObject.SetActive(true);
        }
        
        public void HideUpgradeNotification()
        {
            m_UpgradeNotification.gameObject.SetActive(false);
        }
    }
}
