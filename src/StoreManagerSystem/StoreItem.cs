/*
 * Describes one purchasable store entry (its name, localisation key, ID, prefab paths, cost items
 * and reward items) and runs a purchase through them. Purchase checks every cost in order and
 * hands the spend step only to the last check. The spend step, DoTransaction, deducts every cost,
 * plays the confirmation sound, grants every reward and logs an ItemPurchased metric.
 * DoIAPTransaction is a separate path for items whose first cost is an IAP cost: it grants rewards
 * without deducting costs and sends a conversion event once per user. A small extension class at
 * the end classifies external storefronts by name.
 */
using AdvancedInspector;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ZenveVio.Validation;
using Facebook.Unity;
using Game.UI;
using ZenveVio;
using ZenveVio.UI;

using UnityEngine;

//! \cond

namespace StoreManagerSystem {
    public class StoreItem : IValidatable {
        private enum eCostType {
            Coin,
            BlueCoin,
            Resource1,
            Resource2,
            Resource3,
            IAP
        }

        private enum eRewardType {
            BlueCoin,
            CheckpointFlagBoost,
            CoinMagnetBoost,
            CoinMultiplierBoost,
	        Coin,
	        Continue,
	        ShieldBoost,
	        DoodlerCowboy,
	        DoodlerSpace,
	        DoodlerRed,
	        DoodlerBlue,
	        DoodlerYellow,
	        DoodlerPropellorHat,
	        DoodlerParty
        }
        //Inspectable properties
        [Inspect]
        private LocalisationEnum LocalisationName_ {
            // The getter parses the stored key string back into the enum on each access, so a
            // stored name missing from LocalisationEnum makes Enum.Parse throw; the setter stores
            // the enum member's name.
            get { return (LocalisationEnum)Enum.Parse(typeof(LocalisationEnum), m_LocalisationName); }
            set { m_LocalisationName = value.ToString(); }
        }
        
        [SerializeField,
		NotNull, StringMinLength(3)]
        private string m_ItemName;
		/// <summary>
		/// Hidden localisation key, edited through LocalisationName_ and read by ItemScreenName.
		/// </summary>
		[SerializeField,
		NotNull,
		HideInInspector]
        private string m_LocalisationName;
		[SerializeField,
		NotNull]
		private StoreItemIDField m_ID;
		[SerializeField,
		NotNull,
		Validate]
		private StorePrefabField m_2DSpritePrefabPath;
		[SerializeField,
		NotNull,
		Validate]
        private StorePrefabField m_3DMeshPrefabPath;
		[SerializeField]
		private bool m_IsConsumable;
        [SerializeField]
        private eCostType m_CostItemType;
		[SerializeField,
		Expandable(true),
		Constructor("AddActionCost"),
		Validate, NotNull(Field = true, Elements = true), MinSize(1)]
        private CostItem[] m_CostsArray;
        [SerializeField,
        Space(20)]
        private eRewardType m_RewardItemType;
        [SerializeField,
        Expandable(true),
        Constructor("AddActionReward"),
        Validate, NotNull(Field = true, Elements = true), MinSize(1)]
        private RewardItem[] m_RewardsArray;
    
        public string GetName { get { return m_ItemName; } }
        
        public string ItemScreenName { get { return ZenveVio.Singleton<LocalisationManager>.Instance.GetLocalisation(m_LocalisationName); } }
        
        public string ItemScreenNameWithCost {
            get {
                // Uses the first reward's amount: an amount of 5 gives "<screen name> x5", while 0
                // or less gives the bare screen name.
                if (m_RewardsArray[0].GetRewardAmount > 0) {
                    return ItemScreenName + " x" + m_RewardsArray[0].GetRewardAmount.ToString();
                }
                else {
                    return ItemScreenName;
                }
            }
        }

        /// <summary>
        /// Resolves the guid through the ID table on every access, so this is null when the guid is
        /// not in the table.
        /// </summary>
        public StoreItemID GetID { get { return m_ID.StoreItemID; } }
        public bool IsConsumable { get { return m_IsConsumable; } }
		public int CostsArrayLength { get { return m_CostsArray.Length; } }

		public CostItem GetCostItem(int lCostItemIndex) {
	        return m_CostsArray[lCostItemIndex];
		}

		public int RewardsArrayLength { get { return m_RewardsArray.Length; } }

		public RewardItem GetRewardItem(int lRewardItemIndex) {
	        return m_RewardsArray[lRewardItemIndex];
		}

		/// <summary>
		/// Keeps the part of the path after "/Resources/" and drops everything from its first '.',
		/// giving the form Resources.Load expects; e.g. "Assets/Art/Resources/Items/Hat.prefab"
		/// becomes "Items/Hat". A remainder with no '.' makes Remove throw.
		/// </summary>
		public string Get3DPrefabPath() {
		    string lResourceString = "/Resources/";
			int lTipIndex = m_3DMeshPrefabPath.GetPath.IndexOf(lResourceString);
			string lResourcePath = m_3DMeshPrefabPath.GetPath.Substring(lTipIndex + lResourceString.Length);
			string lResourcePathNoExtension = lResourcePath.Remove(lResourcePath.IndexOf('.'));
		    return lResourcePathNoExtension;
		}

		/// <summary>
		/// Same trimming as Get3DPrefabPath, applied to the 2D sprite prefab path.
		/// </summary>
		public string Get2DPrefabPath { get {
		    string lResourceString = "/Resources/";
			int lTipIndex = m_2DSpritePrefabPath.GetPath.IndexOf(lResourceString);
			string lResourcePath = m_2DSpritePrefabPath.GetPath.Substring(lTipIndex + lResourceString.Length);
			string lResourcePathNoExtension = lResourcePath.Remove(lResourcePath.IndexOf('.'));
		    return lResourcePathNoExtension; } }

        /// <summary>
        /// Consumables always report false; a non-consumable counts as bought when any of its
        /// rewards reports BeenPurchased.
        /// </summary>
        public bool NonConsumablePurchased { get {
            if (m_IsConsumable) return false;


            for (int i=0; i < m_RewardsArray.Length; i++)
            {
                if (m_RewardsArray[i].BeenPurchased)
                    return true;
            }
            return false;
        } }

        public void Validate(ValidationResultBuilder lResult) {
           	if (!lResult.Valid) { return; }
           	
           	// Removing all whitespace leaves an empty string only when the name has nothing else
           	// in it.
           	string lTrimmedItemName = Regex.Replace(m_ItemName, @"\s+", String.Empty);
            if (lTrimmedItemName == string.Empty) {
                lResult.LogError("[StoreItem] Name is all whitespace");
            }
            // UTF-8 uses one byte per ASCII character and more for any other, so a mismatch
            // between length and byte count means a non-ASCII character; e.g. a four-letter name
            // with one accented letter gives 4 versus 5.
            if (m_ItemName.Length != Encoding.UTF8.GetByteCount(m_ItemName)) {
                lResult.LogError("[StoreItem] Name is using non-standard ASCII characters");
            }
            
            // Costs are compared by runtime class, so two cost objects of the same class are
            // rejected; each offending pair is visited in both orders and logged twice. Rewards
            // below follow the same rule.
            for (int i = 0; i < m_CostsArray.Length; i++) {
                for (int j = 0; j < m_CostsArray.Length; j++) {
                    if (i != j && m_CostsArray[i].GetType() == m_CostsArray[j].GetType()) {
                        lResult.LogError(string.Format("[StoreItem] Found two CostItems of type {0}", m_CostsArray[i].GetType()));
                    }
                }
            }
            for (int i = 0; i < m_RewardsArray.Length; i++) {
                for (int j = 0; j < m_RewardsArray.Length; j++) {
                    if (i != j && m_RewardsArray[i].GetType() == m_RewardsArray[j].GetType()) {
                        lResult.LogError(string.Format("[StoreItem] Found two RewardItems of type {0}", m_RewardsArray[i].GetType()));
                    }
                }
            }
        }
        
        //If user has enough cost to purchase the items, call the DoTransaction function
        //Can pass in a callback that will be called afterwards (for purchase confirmation)
        public void Purchase(Action<StoreItem> lCallbackSuccess, Action lCallbackFailure) {
            // With a success callback, the spend step runs DoTransaction first and then reports
            // this item.
            Action tOnSpendMoney;
            if(lCallbackSuccess != null) {
                tOnSpendMoney = () => { DoTransaction(); lCallbackSuccess(this); };
            }
            else {
                tOnSpendMoney = DoTransaction;
            }

            if (m_CostsArray.Length > 0)
            {
                for (int i = 0; i < m_CostsArray.Length; i++)
                {
                    // Only the last cost's check receives the spend step, and earlier checks get
                    // null, so nothing is spent unless every earlier cost passed; an earlier
                    // failure logs a metric and returns before the last check.
                    if (i == m_CostsArray.Length - 1)
                    {
                        if (m_CostsArray[i].CanAfford(
                            tOnSpendMoney,
                            lCallbackFailure)) { LogPurchaseStarted_CanAfford(true); }
                        else LogPurchaseStarted_CanAfford(false);
                    }
                    else
                    {
                        //If we don't have enough, stop here to avoid a charge
                        if (!m_CostsArray[i].CanAfford(
                           null,
                           lCallbackFailure)) { LogPurchaseStarted_CanAfford(false); return; }
                    }
                }
            }
            else
            {
                Debug.LogError("[StoreItem] CostsArray is empty");
            }
        }



        public void ShowSuccessPopup(Action m_PopupCallback)
        {
            // Pushes a text alert onto the UI stack showing the item name with its reward count,
            // followed by the localised purchase-complete text.
            TextAlertPopup tSuccessPopup = (TextAlertPopup)ZenveVio.SingletonMonoBehaviour<UIManager>.Instance.Push<TextAlertPopup>();
            tSuccessPopup.InitialSetup(ItemScreenNameWithCost + " " + ZenveVio.Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.PurchaseComplete), m_PopupCallback);
        }

        //Spend costItems and award rewardItems
        private void DoTransaction() {
            //Spend cost items
            for (int i = 0; i < m_CostsArray.Length; i++) {
                // Deducts every cost, not only the one whose check ran the spend step.
                m_CostsArray[i].DeductCost();
            }
            
            SingletonMonoBehaviour<ThemeManager>.Instance.PlaySound("PurchaseConfirmed", null);

            //Award rewards items
            for (int i = 0; i < m_RewardsArray.Length; i++) {
                m_RewardsArray[i].GiveReward(m_ItemName);
            }

			LogPurchase();
        }

        public void DoIAPTransaction()
        {
            // The as-cast yields null for any first cost that is not an IAPCostItem, so such items
            // return before granting anything; costs are never deducted on this path.
            if ((m_CostsArray[0] as IAPCostItem) == null)
            {
                Debug.LogError("Cost of item " + m_ItemName + " is not an IAP so will not give out rewards.");
                return;
            }

            //Award rewards items
            for (int i = 0; i < m_RewardsArray.Length; i++)
            {
                m_RewardsArray[i].GiveReward(m_ItemName);
            }

            SingletonMonoBehaviour<ThemeManager>.Instance.PlaySound("PurchaseConfirmed", null);


            //Log the purchase
            LogPurchase();

            bool tMadeFirstPurchase;
            // The "MadeIAPPurchase" setting records that a conversion event was already sent; it
            // is set to true after the first one, so later IAP purchases skip
            // LogPurchaseConversion.
            SingletonMonoBehaviour<User>.Instance.GetSetting("MadeIAPPurchase", out tMadeFirstPurchase);

            //Do we need to do a conversion log?
            if (!tMadeFirstPurchase)
            {
                LogPurchaseConversion();
                SingletonMonoBehaviour<User>.Instance.SetSettingCloud("MadeIAPPurchase", true);
            }
        }


        //The metrics methods
		private void LogPurchase() {
            string lStorefrontName = string.Empty;
            //Loop through all storefronts to find the one containing the currently used item
            for (int i = 0; i < Singleton<StoreDataManager>.Instance.NumberOfStorefronts; i++)
            {
                Storefront lCurrentStorefront = Singleton<StoreDataManager>.Instance.GetStorefront(i);
                StoreItem lStoreItem = lCurrentStorefront.GetStoreItem(m_ItemName);
                if (lStoreItem != null)
                {
                    lStorefrontName = lCurrentStorefront.GetName;
                }
            }

            ValvadorMetrics.LogEventWithParameters("ItemPurchased", new Dictionary<string, string> {
				{"StoreFront", lStorefrontName},
				{"ItemName", m_ItemName}
			});
		}

		/// <summary>
		/// Sends the same event name with a Yes/No parameter; Purchase calls it at the first
		/// failing cost check or at the last cost's check.
		/// </summary>
		private void LogPurchaseStarted_CanAfford(bool lCouldAfford) {
		    if (lCouldAfford) {
		        ValvadorMetrics.LogEventWithParameters("PurchaseStarted_CanAfford", new Dictionary<string, string> {
                    {"CouldAfford", "Yes"},
                });
		    }
		    else {
		        ValvadorMetrics.LogEventWithParameters("PurchaseStarted_CanAfford", new Dictionary<string, string> {
                    {"CouldAfford", "No"},
                });
            }
		}
		
		public void LogPurchaseStarted_Location(string lLocation) {
		    ValvadorMetrics.LogEventWithParameters("PurchaseStarted_Location", new Dictionary<string, string> {
                {"PurchaseLocation", lLocation},
            });
		}
		
		public void LogPurchaseStarted_OfferedIAP(string lIAPOffered) {
		    ValvadorMetrics.LogEventWithParameters("PurchaseStarted_OfferedIAP", new Dictionary<string, string> {
                {"OfferedIAP", lIAPOffered},
            });
		}
		
		public void LogPurchaseStarted_PurchasedIAP(bool lIAPPurchased) {
		    if (lIAPPurchased) {
		        ValvadorMetrics.LogEventWithParameters("PurchaseStarted_PurchasedIAP", new Dictionary<string, string> {
                    {"PurchasedIAP", "Yes"},
                });
		    }
		    else {
		        ValvadorMetrics.LogEventWithParameters("PurchaseStarted_PurchasedIAP", new Dictionary<string, string> {
                    {"PurchasedIAP", "No"},
                });
            }
		}
		
		public void LogPurchaseConversion() {
		    float tTimePlayedInSeconds;
		    SingletonMonoBehaviour<User>.Instance.GetSetting("TimePlayedInSeconds", out tTimePlayedInSeconds);
		    // Divides by 86400 seconds per day and rounds down; e.g. 200000 seconds played gives
		    // 2.
		    int tNumberOfDays = Mathf.FloorToInt(tTimePlayedInSeconds / (60 * 60 * 24));
		    ValvadorMetrics.LogEventWithParameters("PurchaseConversion", new Dictionary<string, string> {
                {"FirstConversionPurchase", m_ItemName},
                {"TotalGameTimeDays", tNumberOfDays.ToString()}
            });
		}

		public override string ToString() {
    	    return m_ItemName ?? "(Missing Name)";
		}
    }
}public static class StoreFrontExtensions
{
	/// <summary>
	/// Returns true only for storefronts named exactly "Gear", "Skateboard" or "Headgear"; any
	/// other name, including a differently cased one, returns false.
	/// </summary>
	public static bool IsClothing(this EvneDor.Store.Core.StoreFront pStoreFront)
	{
		switch (pStoreFront.Name)
		{
			case "Gear":
			case "Skateboard":
			case "Headgear":
			return true;
		}

		return false;
	}
}

//! \endcond
