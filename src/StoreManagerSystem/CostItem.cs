/*
 * Defines the costs the store can charge. CostItem is the abstract base: each subclass reads the
 * player's balance from a User setting, decides in CanAfford whether the price is covered, and
 * only subtracts it when DeductCost is called, so callers check first and deduct afterwards. On a
 * failed check, the two coin costs also look through a storefront for a suitable coin pack and
 * offer it in a buy-now popup. The real-money cost instead starts an in-app purchase whose result
 * arrives through the callbacks, and PurchasedItem just carries such a success/failure callback
 * pair.
 */
using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

using ZenveVio;
using ZenveVio.UI;
using ZenveVio.Validation;

using UnityEngine;

using AdvancedInspector;

using Game.UI;

namespace StoreManagerSystem
{
	/// <summary>
	/// Base for every cost; besides the abstract members, it turns the serialized sprite prefab
	/// path into a path inside a Resources folder.
	/// </summary>
	public abstract class CostItem
	{
		[SerializeField]
		[NotNull]
		[Validate]
		private StorePrefabField m_2DSpritePrefabPath;

		public string Get2DPrefabPath
		{
			get
			{
				// Keeps only what follows "/Resources/" and drops everything from the first '.'
				// after it, e.g. "Assets/Art/Resources/UI/Gem.prefab" becomes "UI/Gem", the form
				// Unity's Resources.Load takes.
				string keyword = "/Resources/";
				int assetsPathLength = m_2DSpritePrefabPath.GetPath.IndexOf(keyword);
				string lPathSubString = m_2DSpritePrefabPath.GetPath.Substring(assetsPathLength + keyword.Length);
				string lPath = lPathSubString.Remove(lPathSubString.IndexOf('.'));

				return lPath;
			}
		}

        public abstract string GetName { get; }
        public abstract int GetAmount { get; }
		/// <summary>
		/// In the currency subclasses this is true, with the success callback run first, only when
		/// the cost is above zero and no more than the current balance; it never deducts anything
		/// itself.
		/// </summary>
		public abstract bool CanAfford(Action lCallbackSuccess, Action lCallbackFailure);
		public abstract void DeductCost();
		public abstract int GetPlayersCurrentAmount();
	}

	public class BlueCoinCostItem : CostItem
	{
		/// <summary>
		/// Stored as an ObscuredInt and hidden from the inspector; designers edit it through the
		/// CostAmount_ wrapper below.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private ObscuredInt m_CostAmount;

		[Inspect]
		private int CostAmount_
		{
			get { return (int)m_CostAmount; }
			set { m_CostAmount = value; }
		}

        public override string GetName
        {
            get { return LocalisationManager.Instance.GetLocalisation(LocalisationEnum.CurrencyPremiumSingle); }
        }
        public override int GetAmount
        {
            get { return (int)m_CostAmount; }
        }

        public override bool CanAfford(Action lCallbackSuccess, Action lCallbackFailure)
		{
			int vCurrentAmount;
			// Blue coins are read from the "Currency_Gems" setting, the same key DeductCost and
			// GetPlayersCurrentAmount use.
			User.Instance.GetSetting("Currency_Gems", out vCurrentAmount);
			// A cost of zero or less never counts as affordable, so a free item takes the failure
			// path too.
			if (m_CostAmount > 0 && m_CostAmount <= vCurrentAmount)
			{
				if (lCallbackSuccess != null)
					lCallbackSuccess();
				return true;
			}
			else
			{
				// 1. Execute failure callback
				if (lCallbackFailure != null)
					lCallbackFailure();

				// 2. Offer IAP for failed coin purchase
				StoreItem vItem = null;

				// Holds the reward size of the pack picked so far; starting at 0 makes the first
				// valid pack always qualify.
				int vLowestRewardAmount = 0;
				Storefront vStorefront = StoreDataManager.Instance.GetStorefront("Blue Coins");
				if (vStorefront != null)
				{
					// Find the item with the lowest cost that can cover the cost of the item that the player cant afford
					for (int i = 0; i < vStorefront.StoreItemArrayLength; ++i)
					{
						// Only packs whose single reward is a blue coin reward are considered; the
						// first reward is checked and RewardsArrayLength must be exactly 1.
						StoreItem vPremCoinItem = vStorefront.GetStoreItem(i);
						BlueCoinRewardItem vBlueCoinRewardItem = vPremCoinItem.GetRewardItem(0) as BlueCoinRewardItem;

						// We want a item that gives 1 reward and the reward must be a coin reward item.
						// We dont want an item that gives 2 rewards when 1 reward items exists.
						if (vBlueCoinRewardItem != null && vPremCoinItem.RewardsArrayLength == 1)
						{
							// While the saved amount does not cover the cost, prefer bigger rewards.
							if (vLowestRewardAmount < m_CostAmount)
							{
								// If item is bigger then the saved one, save it
								if (vBlueCoinRewardItem.GetRewardAmount > vLowestRewardAmount)
								{
									vItem = vPremCoinItem;
									vLowestRewardAmount = vBlueCoinRewardItem.GetRewardAmount;
								}
							}
							else
							{
								// If item is smaller then the saved one AND still covers the cost, save it
								if (vBlueCoinRewardItem.GetRewardAmount < vLowestRewardAmount && vBlueCoinRewardItem.GetRewardAmount >= m_CostAmount)
								{
									vItem = vPremCoinItem;
									vLowestRewardAmount = vBlueCoinRewardItem.GetRewardAmount;
								}
							}
						}
						else
						{
							Debug.LogError("Item " + vPremCoinItem.GetName + " does not reward/just reward coins");
						}
					}

					// With no qualifying pack, no popup is shown and the call just fails after
					// logging.
					if (vItem == null)
					{
						Debug.LogError("No item found in storefront " + vStorefront.GetName);
						return false;
					}
				}

				// The purchase starts only when the player confirms in the popup, which then also
				// logs the "BlueCoinCostFail" location; the offer itself is logged right away
				// below.
				GameController.Instance.ShowBuyNowPopup(
					vItem,
					delegate
					{
						vItem.Purchase(lPurchasedItem => lPurchasedItem.ShowSuccessPopup(null), null);
						vItem.LogPurchaseStarted_Location("BlueCoinCostFail");
					}, true
				);

				vItem.LogPurchaseStarted_OfferedIAP(vItem.GetName);

				// Still false even after offering a pack: buying it only shows a success popup and
				// does not retry the original purchase, so the caller has to check again.
				return false;
			}
		}

		/// <summary>
		/// Writes the balance minus the cost back through SetSettingCloud without checking the
		/// result, so it relies on a preceding CanAfford that returned true.
		/// </summary>
		public override void DeductCost()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Currency_Gems", out vCurrentAmount);
			User.Instance.SetSettingCloud("Currency_Gems", vCurrentAmount - m_CostAmount);
		}

		public override int GetPlayersCurrentAmount()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Currency_Gems", out vCurrentAmount);

			return vCurrentAmount;
		}

		/// <summary>
		/// Fixed label, independent of the localised name returned by GetName.
		/// </summary>
		public override string ToString()
		{
			return "Blue Coin";
		}
	}

	/// <summary>
	/// Works the same way as BlueCoinCostItem but uses the "Currency_Coins" balance and the "Coins"
	/// storefront for the fallback offer.
	/// </summary>
	public class CoinCostItem : CostItem
	{
		[SerializeField]
		[HideInInspector]
		private ObscuredInt m_CostAmount;

		[Inspect]
		private int CostAmount_
		{
			get { return (int)m_CostAmount; }
			set { m_CostAmount = value; }
		}

        public override string GetName
        {
			get { return "Coin"; }
        }
        public override int GetAmount
        {
            get { return (int)m_CostAmount; }
        }

        public override bool CanAfford(Action lCallbackSuccess, Action lCallbackFailure)
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Currency_Coins", out vCurrentAmount);
			// As with blue coins, a zero cost is treated as unaffordable.
			if (m_CostAmount > 0 && m_CostAmount <= vCurrentAmount)
			{
				if (lCallbackSuccess != null)
					lCallbackSuccess();
				return true;
			}
			else
			{
				// 1. Execute failure callback
				if (lCallbackFailure != null)
					lCallbackFailure();

				// 2. Offer IAP for failed coin purchase
				StoreItem vItem = null;

				// Same selection as the blue coin version: take bigger packs until one covers the
				// cost, then prefer the smallest pack that still covers it.
				int vLowestRewardAmount = 0;
				Storefront vStorefront = StoreDataManager.Instance.GetStorefront("Coins");
				if (vStorefront != null)
				{
					// Find the item with the lowest cost that can cover the cost of the item that the player cant afford
					for (int i = 0; i < vStorefront.StoreItemArrayLength; ++i)
					{
						StoreItem vPremCoinItem = vStorefront.GetStoreItem(i);
						CoinRewardItem vBlueCoinRewardItem = vPremCoinItem.GetRewardItem(0) as CoinRewardItem;

						// We want a item that gives 1 reward and the reward must be a coin reward item.
						// We dont want an item that gives 2 rewards when 1 reward items exists.
						if (vBlueCoinRewardItem != null && vPremCoinItem.RewardsArrayLength == 1)
						{
							// While the saved amount does not cover the cost, prefer bigger rewards.
							if (vLowestRewardAmount < m_CostAmount)
							{
								// If item is bigger then the saved one, save it
								if (vBlueCoinRewardItem.GetRewardAmount > vLowestRewardAmount)
								{
									vItem = vPremCoinItem;
									vLowestRewardAmount = vBlueCoinRewardItem.GetRewardAmount;
								}
							}
							else
							{
								// If item is smaller then the saved one AND still covers the cost, save it
								if (vBlueCoinRewardItem.GetRewardAmount < vLowestRewardAmount && vBlueCoinRewardItem.GetRewardAmount >= m_CostAmount)
								{
									vItem = vPremCoinItem;
									vLowestRewardAmount = vBlueCoinRewardItem.GetRewardAmount;
								}
							}
						}
						else
						{
							Debug.LogError("Item " + vPremCoinItem.GetName + " does not reward/just reward coins");
						}
					}

					if (vItem == null)
					{
						Debug.LogError("No item found in storefront " + vStorefront.GetName);
						return false;
					}
				}

				// Confirming the popup starts the purchase and logs the "CoinCostFail" location;
				// the offer log below fires as soon as the popup is requested.
				GameController.Instance.ShowBuyNowPopup(
					vItem,
					delegate
					{
						vItem.Purchase(
							lPurchasedItem =>
							{
								lPurchasedItem.ShowSuccessPopup(null);
							},
							null
						);

						vItem.LogPurchaseStarted_Location("CoinCostFail");
					},
					true
				);

				vItem.LogPurchaseStarted_OfferedIAP(vItem.GetName);
			}

			// Only the failure path reaches this point, because the affordable case has already
			// returned true.
			return false;
		}

		public override void DeductCost()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Currency_Coins", out vCurrentAmount);
			// Subtracts the cost from the coin balance with no check of its own, so it belongs
			// after a successful CanAfford.
			User.Instance.SetSettingCloud("Currency_Coins", vCurrentAmount - m_CostAmount);
		}

		public override int GetPlayersCurrentAmount()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Currency_Coins", out vCurrentAmount);

			return vCurrentAmount;
		}

		public override string ToString()
		{
			return "Coin";
		}
	}

	/// <summary>
	/// Cost paid with actual money through an in-app purchase.
	/// </summary>
	public class IAPCostItem : CostItem
	{
		[SerializeField]
		private string m_IAPProductID;
        /// <summary>
        /// There is no counted currency here, so the name is empty, the amount is 0, and the
        /// player's current amount is always 0.
        /// </summary>
        public override string GetName
        {
			get { return string.Empty; }
        }

		public string IAPProductID { get { return m_IAPProductID; } }
        public override int GetAmount
        {
            get { return 0; }
        }

        /// <summary>
        /// True means the purchase was handed to the store, not that it went through; the outcome
        /// comes later through the callbacks given to BuyIAP.
        /// </summary>
        public override bool CanAfford(Action lCallbackSuccess, Action lCallbackFailure)
		{
			// Without a GameSparks connection no purchase is attempted.
			if (GameSparks.Core.GS.Available)
			{
				StoreDataManager.Instance.BuyIAP(
					m_IAPProductID,
					lCallbackSuccess,
					lCallbackFailure
				);

				return true;
			}
			else
			{
				// Shows a no-internet alert and returns false without calling either callback.
				TextAlertPopup vPopup = UIManager.Instance.Push<TextAlertPopup>();
				vPopup.InitialSetup(LocalisationManager.Instance.GetLocalisation(LocalisationEnum.Error_NoInternet), null);
			}

			return false;
		}

		/// <summary>
		/// Does nothing, because the payment is handled by the in-app purchase itself.
		/// </summary>
		public override void DeductCost()
		{ }

		public override int GetPlayersCurrentAmount()
		{
			return 0;
		}

		public override string ToString()
		{
			return "IAP";
		}
	}

	/// <summary>
	/// Checks the "Resource1" setting; unlike the coin costs, a failed check only runs the failure
	/// callback and offers no store pack.
	/// </summary>
	public class Resource1CostItem : CostItem
	{
		[SerializeField]
		[HideInInspector]
		private ObscuredInt m_CostAmount;

        public override string GetName
        {
            get { return "Resource 1"; }
        }
        public override int GetAmount
        {
            get { return (int)m_CostAmount; }
        }

		[Inspect]
		private int CostAmount_
		{
			get { return (int)m_CostAmount; }
			set { m_CostAmount = value; }
		}

		public override bool CanAfford(Action lCallbackSuccess, Action lCallbackFailure)
		{
			int vCurrentAmount;
			// Reads the balance from the same key that DeductCost later decrements.
			User.Instance.GetSetting("Resource1", out vCurrentAmount);
			if (m_CostAmount > 0 && m_CostAmount <= vCurrentAmount)
			{
				if (lCallbackSuccess != null)
					lCallbackSuccess();
				return true;
			}
			else
			{
				if (lCallbackFailure != null)
					lCallbackFailure.Invoke();
				return false;
			}
		}

		public override void DeductCost()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Resource1", out vCurrentAmount);
			User.Instance.SetSettingCloud("Resource1", vCurrentAmount - m_CostAmount);
		}

		public override int GetPlayersCurrentAmount()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Resource1", out vCurrentAmount);

			return vCurrentAmount;
		}

		public override string ToString()
		{
			return "Resource 1";
		}
	}
	/// <summary>
	/// Same pattern as Resource1CostItem but works on the "Resource2" setting.
	/// </summary>
	public class Resource2CostItem : CostItem
	{
		[SerializeField]
		[HideInInspector]
		private ObscuredInt m_CostAmount;

        public override string GetName
        {
            get { return "Resource 2"; }
        }
        public override int GetAmount
        {
            get { return (int)m_CostAmount; }
        }

		[Inspect]
		private int CostAmount_
		{
			get { return (int)m_CostAmount; }
			set { m_CostAmount = value; }
		}

		public override bool CanAfford(Action lCallbackSuccess, Action lCallbackFailure)
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Resource2", out vCurrentAmount);
			// A cost of zero or less fails here as well, so the failure callback runs.
			if (m_CostAmount > 0 && m_CostAmount <= vCurrentAmount)
			{
				if (lCallbackSuccess != null)
					lCallbackSuccess();
				return true;
			}
			else
			{
				if (lCallbackFailure != null)
					lCallbackFailure.Invoke();
				return false;
			}
		}

		public override void DeductCost()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Resource2", out vCurrentAmount);
			User.Instance.SetSettingCloud("Resource2", vCurrentAmount - m_CostAmount);
		}

		public override int GetPlayersCurrentAmount()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Resource2", out vCurrentAmount);

			return vCurrentAmount;
		}

		public override string ToString()
		{
			return "Resource 2";
		}
	}
	/// <summary>
	/// Same pattern again, this time on the "Resource3" setting.
	/// </summary>
	public class Resource3CostItem : CostItem
	{
		[SerializeField]
		[HideInInspector]
		private ObscuredInt m_CostAmount;

        public override string GetName
        {
            get { return "Resource 3"; }
        }
        public override int GetAmount
        {
            get { return (int)m_CostAmount; }
        }

		[Inspect]
		private int CostAmount_
		{
			get { return (int)m_CostAmount; }
			set { m_CostAmount = value; }
		}

		public override bool CanAfford(Action lCallbackSuccess, Action lCallbackFailure)
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Resource3", out vCurrentAmount);
			if (m_CostAmount > 0 && m_CostAmount <= vCurrentAmount)
			{
				if (lCallbackSuccess != null)
					lCallbackSuccess();
				return true;
			}
			else
			{
				if (lCallbackFailure != null)
					lCallbackFailure.Invoke();
				return false;
			}
		}

		public override void DeductCost()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Resource3", out vCurrentAmount);
			// Saves the reduced balance through the cloud setting call; nothing stops it from
			// going negative if CanAfford was skipped.
			User.Instance.SetSettingCloud("Resource3", vCurrentAmount - m_CostAmount);
		}

		public override int GetPlayersCurrentAmount()
		{
			int vCurrentAmount;
			User.Instance.GetSetting("Resource3", out vCurrentAmount);

			return vCurrentAmount;
		}
		
		public override string ToString()
		{
			return "Resource 3";
		}
	}
}

/// <summary>
/// Immutable pair of callbacks set in the constructor and exposed read-only; either one may be
/// null.
/// </summary>
public class PurchasedItem
{
	Action m_SuccessCallback;
	Action m_FailureCallback;

	public PurchasedItem(Action lSuccessCallback, Action lFailureCallback)
	{
		m_SuccessCallback = lSuccessCallback;
		m_FailureCallback = lFailureCallback;
	}

	public Action SuccessCallback { get { return m_SuccessCallback; } }
	public Action FailureCallback { get { return m_FailureCallback; } }
}
