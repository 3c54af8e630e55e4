/*
 * Abstract base for store rewards. Each subclass supplies a name, an ownership check, a grant
 * action taking the item name, and validation through IValidatable.
 */
using System.Runtime.CompilerServices;
using ZenveVio.Validation;

namespace StoreManagerSystem
{
    public abstract class RewardItem : IValidatable
    {
        #region Purchase
        public abstract string GetName { get; }

        /// <summary>
        /// Defaults to 0 for rewards that have no quantity, such as the one-time doodler unlocks.
        /// </summary>
        public virtual int GetRewardAmount
        {
            get
            {
                return 0;
            }
        }

        public abstract bool BeenPurchased { get; }
        #endregion

        #region Reward
        public abstract void GiveReward(string lItemName);
        #endregion

        #region IValidatible
        public abstract void Validate(ValidationResultBuilder lResult); // #IValidatible
        #endregion
    }
}
