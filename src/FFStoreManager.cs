using BrivaRo.Store;
using EvneDor.MiderelTrollRace2.StoreItems;
using EvneDor.Store.Core;
using UnityEngine;

/// <summary>
/// The game's store (NeedMorePopup names it), on the scene object beside the IAPManager. When it starts, the store
/// data cache fetches the store fronts over the game's FuzzNet connection (the cached ones when the server cannot be
/// reached); once they are ready the store is initialised with them, which prepares the purchase provider.
/// </summary>
public class FFStoreManager : MonoBehaviour
{
    private StoreManager m_Store;

    private void Start()
    {
        StoreDataCacheManager.GetCachedStoreData(GameController.Instance.fuzzNetter, lResponse =>
        {
            m_Store = new StoreManager();
            m_Store.Init(lResponse.StoreFronts);
        });
    }

    /// <summary>
    /// A bought item gives its coins and gems.
    /// </summary>
    private class StoreManager : StoreManagerBase
    {
        public override void ProcessItemRewards(StoreItem lItem)
        {
            foreach (StoreRewardPackage lReward in lItem.Rewards)
            {
                if (lReward is CoinRewardPackage)
                {
                    User.Instance.IncrementSettingCloud("Currency_Coins", ((CoinRewardPackage)lReward).decryptedCoins);
                }
                else if (lReward is GemRewardPackage)
                {
                    User.Instance.IncrementSettingCloud("Currency_Gems", ((GemRewardPackage)lReward).decryptedGems);
                }
            }
        }
    }
}
