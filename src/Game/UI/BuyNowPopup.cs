/*
 * Builds a purchase prompt from a store item's first cost entry and runs a caller-supplied action
 * when OK is pressed. For an IAPCostItem entry it needs GameSparks to be available, and otherwise
 * shows the no-internet message and hides the buy button; other currencies fill the amount and
 * currency name into the localised template. When the popup was opened after a failed cost check,
 * both buttons log whether the purchase was started before popping.
 */
using UnityEngine;

namespace Game.UI
{
	public class BuyNowPopup : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private UnityEngine.UI.Text m_PopupText;
		[SerializeField]
		private GameObject m_BuyButtonObject;

		private System.Action m_ButtonCallback;
		private bool m_CalledFromCostFail;

		private StoreManagerSystem.StoreItem m_StoreItem;

		#endregion

		#region UIPanel Callbacks

		protected override void OnPushedToStack()
		{
			// The buy button is shown again on each push because the no-internet path in
			// InitialSetup hides it and nothing else re-enables it.
			m_BuyButtonObject.SetActive(true);
		}

		protected override void OnPoppedFromStack()
		{

		}

		protected override void OnShow()
		{

		}

		protected override void OnHide()
		{

		}

		protected override void OnGainedFocus()
		{

		}

		protected override void OnLostFocus()
		{

		}

		#endregion

		public void InitialSetup(StoreManagerSystem.StoreItem lStoreItem, System.Action lButtonCallback, bool lCalledFromCostFail)
		{
			// On a null item the error text is set and the callback and item are cleared, so
			// the buttons only close the popup.
			if (lStoreItem == null)
			{
				Debug.LogError("[BuyNowPopup] Store item provided for setup is null.");
				m_StoreItem = null;
				m_ButtonCallback = null;
				m_CalledFromCostFail = false;
				SetPopupText(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_ProductUnavailable));
				return;
			}

			m_CalledFromCostFail = lCalledFromCostFail;
			m_StoreItem = lStoreItem;

			string lPopupText;

			StoreManagerSystem.IAPCostItem lIAPItem = lStoreItem.GetCostItem(0) as StoreManagerSystem.IAPCostItem;
			if (lIAPItem != null)
			{
				if (GameSparks.Core.GS.Available)
				{
					// On this path the amount and currency slots get empty strings, and only the
					// item's name-with-cost text is filled in.
					lPopupText = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.BuyItemForCost), lStoreItem.ItemScreenNameWithCost, string.Empty, string.Empty);
				}
				else
				{
					lPopupText = ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_NoInternet);
					m_BuyButtonObject.SetActive(false);
				}
			}
			else
			{
				// Normal currencies
				lPopupText = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.BuyItemForCost), lStoreItem.ItemScreenNameWithCost, lStoreItem.GetCostItem(0).GetAmount.ToString(), lStoreItem.GetCostItem(0).GetName);
			}
			
			SetPopupText(lPopupText);
			m_ButtonCallback = lButtonCallback;
		}

		#region Button Callbacks

		public void ButtonEvent_OkButton()
		{
			if (m_CalledFromCostFail)
			{
				m_StoreItem.LogPurchaseStarted_PurchasedIAP(true);
			}

			// The popup is popped before the callback runs, so the callback acts with this popup
			// already off the UI stack.
			ZenveVio.UI.UIManager.Instance.Pop();

			if (m_ButtonCallback != null)
			{
				m_ButtonCallback();
			}
		}

		public void ButtonEvent_CancelButton()
		{
			if (m_CalledFromCostFail)
			{
				m_StoreItem.LogPurchaseStarted_PurchasedIAP(false);
			}

			ZenveVio.UI.UIManager.Instance.Pop();
		}

		#endregion

		private void SetPopupText(string lText)
		{
			m_PopupText.text = lText;
		}
	}
}
