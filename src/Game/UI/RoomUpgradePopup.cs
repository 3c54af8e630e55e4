/*
 * A confirmation popup for upgrading a room that costs doodle beans. InitialSetup writes the room
 * name, hands the cost and the player's current bean count from User to a CostBar, and stores buy
 * and cancel callbacks. Both buttons pop the panel and then run their own callback if it is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZenveVio.UI;

namespace Game.UI
{
    public class RoomUpgradePopup : ZenveVio.UI.UIPanel
    {
        [SerializeField] private Text m_RoomNameText;
        [SerializeField] private CostBar m_CostBar;

        private Action m_BuyCallback;
        private Action m_CancelCallback;

        protected override void OnPushedToStack() { }
        
        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void InitialSetup(string lRoomName, int lDoodleBeanCost, Action lBuyCallback, Action lCancelCallback)
        {
            SetPopupText(lRoomName);
            // The player's balance is read once at setup, so the cost bar does not follow later
            // changes to the balance while the popup is open.
            int lPlayersDoodleBeans = SingletonMonoBehaviour<User>.Instance.PlayersCurrentDoodleBeans;
            // The third argument to Init is passed as null.
            m_CostBar.Init(lDoodleBeanCost, lPlayersDoodleBeans, null);

            m_BuyCallback = lBuyCallback;
            m_CancelCallback = lCancelCallback;
        }

        public void ButtonEvent_OkButton()
        {
            // Popping before the buy callback means the callback runs with this popup already off
            // the stack.
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            if(m_BuyCallback != null)
            {
                m_BuyCallback();
            }
        }

        public void ButtonEvent_CancelButton()
        {    
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            if (m_CancelCallback != null)
            {
                m_CancelCallback();
            }
        }

        public void SetPopupText(string lText)
        {
            m_RoomNameText.text = lText;
        }
    }
}
