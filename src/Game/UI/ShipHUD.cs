/*
 * A ship HUD with two currency labels, buttons that open a buy-now popup for the first item of the
 * "Coins" or "Blue Coins" storefront, and a way to switch every child Button's interactability.
 * Showing the HUD disables the MainCamera component.
 */
using ZenveVio;
using StoreManagerSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class ShipHUD : ZenveVio.UI.UIPanel
    {
        [Header("~Text~")]
        [SerializeField] private Text m_CoinsText;
        [SerializeField] private Text m_BlueCoinsText;
    
        protected override void OnPushedToStack()
        {
            // On each push the labels show fixed numbers until SetCoinsText or SetBlueCoinsText is
            // called.
            SetCoinsText(1234);
            SetBlueCoinsText(4321);
        }
        protected override void OnPoppedFromStack() { }

        protected override void OnShow()
        {
            // Only the MainCamera component is disabled; its GameObject stays active, and nothing
            // in this panel enables it again.
            SingletonMonoBehaviour<MainCamera>.Instance.enabled = false;
        }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void ButtonEvent_AddCoins()
        {
            Storefront lStore = ZenveVio.Singleton<StoreDataManager>.Instance.GetStorefront("Coins");
            // Always offers the storefront item at index 0.
            StoreItem lStoreItem = lStore.GetStoreItem(0);

            SingletonMonoBehaviour<GameController>.Instance.ShowBuyNowPopup(lStoreItem, () =>
                                                                                           {
                                                                                               // The purchase starts only when the buy-now popup's
                                                                                               // confirm callback runs; on success the purchased
                                                                                               // item shows its own success popup.
                                                                                               lStoreItem.Purchase(lPurchasedItem => { lPurchasedItem.ShowSuccessPopup(null); }, null);
                                                                                               // The location tag is logged right after Purchase is
                                                                                               // called, in the same callback.
                                                                                               lStoreItem.LogPurchaseStarted_Location("ShipHUDAddCoins");
                                                                                           }, false
                                                                               );

        }

        public void ButtonEvent_AddBlueCoins()
        {
            Storefront lStore = ZenveVio.Singleton<StoreDataManager>.Instance.GetStorefront("Blue Coins");
            StoreItem lStoreItem = lStore.GetStoreItem(0);

            SingletonMonoBehaviour<GameController>.Instance.ShowBuyNowPopup(lStoreItem, () => {
                // Same flow as the coins button, using the "Blue Coins" storefront and its own
                // location tag.
                lStoreItem.Purchase(lPurchasedItem => { lPurchasedItem.ShowSuccessPopup(null); }, null);
                lStoreItem.LogPurchaseStarted_Location("ShipHUDAddBlueCoins");
            }, false
            );
        }

        public void DisableButtons()
        {
            // The lambda sets interactable to false on whatever Button the call passes it.
            transform.UnknownReceiver<Button>(lButton => PreventInteraction(lButton));
        }

        private void PreventInteraction(Button lButton)
        {
            lButton.interactable = false;
        }

        public void EnableButtons()
        {
            // Mirrors DisableButtons by setting interactable back to true.
            transform.UnknownReceiver<Button>(lButton => AllowInteraction(lButton));
        }

        private void AllowInteraction(Button lButton)
        {
            lButton.interactable = true;
        }

        public void SetCoinsText(int lCoinsCollected)
        {
            m_CoinsText.text = lCoinsCollected.ToString();
        }

        public void SetBlueCoinsText(int lBlueCoinsAmount)
        {
            m_BlueCoinsText.text = lBlueCoinsAmount.ToString();
        }
    }
}
