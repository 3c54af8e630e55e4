/*
 * A purchase confirmation for a store item. InitialSetup shows the item name with its cost, spawns
 * 2D icon prefabs for the item and for its first cost item under their parents, and stores buy and
 * cancel callbacks. The inner popup object is hidden on push until ShowPopup is called. The
 * spawned icons are destroyed when the panel is popped.
 */
using StoreManagerSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class ReplicatorPopup : ZenveVio.UI.UIPanel
    {
        //Windows
        [SerializeField] private GameObject m_PopupObject;

        //Texts
        [SerializeField] private Text m_ItemNameText;
        [SerializeField] private Transform m_ObjectToBuyIconParent;
        [SerializeField] private Text m_CostText;
        [SerializeField] private Transform m_CostIconParent;

        private Action m_BuyCallback;
        private Action m_CancelCallback;
        /// <summary>
        /// Both icon fields hold only the most recent instances created by InitialSetup; those are
        /// the ones OnPoppedFromStack destroys.
        /// </summary>
        private GameObject m_ObjectToBuyIcon;
        private GameObject m_CostIcon;
        private StoreItem m_StoreItem;

        protected override void OnPushedToStack()
        {
            // Pushing leaves the panel on the stack but its visible window hidden; a caller has to
            // call ShowPopup to reveal it.
            HidePopup();
        }   
         
        protected override void OnPoppedFromStack()
        {
            GameObject.Destroy(m_ObjectToBuyIcon);
            GameObject.Destroy(m_CostIcon);
        }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void InitialSetup(StoreItem lStoreItem, Action lBuyCallback, Action lCancelCallback)
        {
            m_StoreItem = lStoreItem;
            SetHeaderText(m_StoreItem.ItemScreenNameWithCost);

            // The prefab is loaded from Resources by the item's 2D prefab path and parented under
            // the icon anchor; the cast yields null if the loaded asset is not a GameObject.
            m_ObjectToBuyIcon = Instantiate(Resources.Load(m_StoreItem.Get2DPrefabPath, typeof(GameObject)), m_ObjectToBuyIconParent) as GameObject;
            // Resetting the local transform centres the icon on its parent at unrotated unit
            // scale, whatever the prefab's own transform held.
            m_ObjectToBuyIcon.transform.localPosition = Vector3.zero;
            m_ObjectToBuyIcon.transform.localEulerAngles = Vector3.zero;
            m_ObjectToBuyIcon.transform.localScale = Vector3.one;

            // Only the cost item at index 0 is used, for both the amount text and the cost icon;
            // an amount of 50 shows "50".
            SetCostText(m_StoreItem.GetCostItem(0).GetAmount.ToString());

            m_CostIcon = Instantiate(Resources.Load(m_StoreItem.GetCostItem(0).Get2DPrefabPath, typeof(GameObject)), m_CostIconParent) as GameObject;
            m_CostIcon.transform.localPosition = Vector3.zero;
            m_CostIcon.transform.localEulerAngles = Vector3.zero;
            m_CostIcon.transform.localScale = Vector3.one;

            m_BuyCallback = lBuyCallback;
            m_CancelCallback = lCancelCallback;
        }
        public void ShowPopup()
        {
            m_PopupObject.SetActive(true);
        }

        public void HidePopup()
        {
            m_PopupObject.SetActive(false);
        }

        public void ButtonEvent_OkButton()
        {
            // Unlike Cancel, OK does not pop the panel; closing it after a purchase is left to the
            // buy callback.
            if (m_BuyCallback != null)
            {
                m_BuyCallback();
            }
        }

        public void ButtonEvent_CancelButton()
        {
            // The panel is popped before the cancel callback runs, so the icons are already
            // destroyed when the callback executes.
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            if (m_CancelCallback != null)
            {
                m_CancelCallback();
            }
        }

        private void SetHeaderText(string lText)
        {
            m_ItemNameText.text = lText;
        }

        private void SetCostText(string lText)
        {
            m_CostText.text = lText;
        }
    }
}
