/*
 * Adds a configured number of coins to the "Currency_Coins" cloud setting when granted. It then
 * refreshes the currency display through GameController and logs a "Purchased_SoftCurrency"
 * metrics event tagged with the item name passed in. The amount is an ObscuredInt edited through
 * an inspector proxy. Validate rejects amounts of zero or less, and BeenPurchased stays false so
 * the reward can be repeated.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

using AdvancedInspector;
using ZenveVio.Validation;
using System.Collections.Generic;

namespace StoreManagerSystem
{
    public class CoinRewardItem : RewardItem
    {
		/// #reward item
        [HideInInspector]
        [SerializeField]
		private ObscuredInt m_RewardAmount;

        #region Advanced Inspector Proxy
        [Inspect]
        private int RewardAmount_
        {
            get { return m_RewardAmount; }
            set { m_RewardAmount = value; }
        }
        #endregion

        #region IRewardItem implementation
        public override string GetName
        {
            get { return "Coin"; }
        }

        public override int GetRewardAmount
        {
            get { return m_RewardAmount; }
        }

        public override bool BeenPurchased
        {
            get { return false; }
        }

        public override void GiveReward(string lItemName)
        {
            SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud("Currency_Coins", m_RewardAmount);
            // The display refresh comes after the increment so that it can show the new total.
            SingletonMonoBehaviour<GameController>.Instance.UpdateCurrencyUI();


            ValvadorMetrics.LogEventWithParameters("Purchased_SoftCurrency", new Dictionary<string, string>()
            {
                {"ItemName", lItemName},
            });
        }

        /// #IValidatible
        public override void Validate(ValidationResultBuilder lResult)
        {
            if (!lResult.Valid) return;

            // An amount of 0 or -5 logs an error, while 1 or more passes.
            if (m_RewardAmount <= 0)
            {
                lResult.LogError("[CoinRewardItem] Reward amount cannot be zero or less");
            }
        }
        #endregion

        // #reward item
        public override string ToString()
        {
            return "Coin Reward";
        }
    }
}
