/*
 * Grants shield boosts by adding the configured count to the "ShieldQuantity" cloud setting; the
 * item name passed to GiveReward is not used. The count is an ObscuredInt exposed through a
 * private inspector proxy. Validate rejects counts of zero or less, and BeenPurchased always
 * returns false so the boost can be bought again.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

using AdvancedInspector;
using ZenveVio.Validation;

namespace StoreManagerSystem
{
    public class ShieldBoostRewardItem : RewardItem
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
            get { return "Shield"; }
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
            SingletonMonoBehaviour<User>.Instance.IncrementSettingCloud("ShieldQuantity", m_RewardAmount);
        }

        /// #IValidatible
        public override void Validate(ValidationResultBuilder lResult)
        {
            // An already-invalid builder returns straight away, so this item adds no further error
            // to it.
            if (!lResult.Valid) return;

            if (m_RewardAmount <= 0)
            {
                lResult.LogError("[ShieldBoostRewardItem] Reward amount cannot be zero or less");
            }
        }
        #endregion

        // #reward item
        public override string ToString()
        {
            return "Shield";
        }
    }
}
