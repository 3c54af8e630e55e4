/*
 * Grants a one-time unlock by setting the cloud flag "DoodlerAstroUnlocked", which is built from
 * GetName plus "Unlocked", and reads the same flag back to report ownership. Validate checks
 * nothing, and GetRewardAmount keeps the base value of 0.
 */
using ZenveVio.Validation;

namespace StoreManagerSystem
{
    public class DoodlerAstroRewardItem : RewardItem
    {
        public override string GetName
        {
            get { return "DoodlerAstro"; }
        }

        public override bool BeenPurchased
        {
            get
            {
                bool lUnlocked;
                // Counts as purchased only when GetSetting succeeds and the stored value is true;
                // a failed lookup counts as not owned. Changing GetName changes the key.
                if (SingletonMonoBehaviour<User>.Instance.GetSetting(GetName+"Unlocked", out lUnlocked) && lUnlocked)
                {
                    return true;
                }
                return false;
            }
        }

        public override void GiveReward(string lItemName)
        {
            SingletonMonoBehaviour<User>.Instance.SetSettingCloud(GetName + "Unlocked", true);
        }

        /// #IValidatible
        public override void Validate(ValidationResultBuilder lResult)
        {

        }

        #region IRewardItem implementation

        #endregion

        // #reward item
        public override string ToString()
        {
            return "Astro Doodler";
        }
    }
}
