/*
 * Holds the four boost components and switches them on or off, spending one from a boost's
 * quantity when it turns on and giving one back when it turns off. If a boost is requested with
 * none left, it looks the boost up by BoostName in the "Boosts" storefront and opens the buy-now
 * popup instead. A finished purchase comes back through BoostPurchaseSucess, which pops the top UI
 * screen and tries the activation again. Start switches every boost off, the checkpoint flag
 * included.
 */
using ZenveVio;
using ZenveVio.UI;
using StoreManagerSystem;
using UnityEngine;


public class BoostManager : SingletonMonoBehaviour<BoostManager>
{
    #region Private
    /// <summary>
    /// These are assigned in the inspector, and TurnOffAllBoosts uses all four, so each must be set
    /// before Start runs.
    /// </summary>
    [SerializeField]
    private CheckpointFlag  m_CheckpointFlag;
    [SerializeField]
    private CoinMagnet      m_CoinMagnet;
    [SerializeField]
    private CoinMultiplier  m_CoinMultiplier;
    [SerializeField]
    private Shield          m_Shield;
    #endregion

    #region Content
    public CheckpointFlag   CheckpointFlag  => m_CheckpointFlag;
    public CoinMagnet       CoinMagnet      => m_CoinMagnet;
    public CoinMultiplier   CoinMultiplier  => m_CoinMultiplier;
    public Shield           Shield          => m_Shield;
    #endregion

    #region Unity
    //---------------------------------------------------------------------------
    // Name: Start
    // Desc:
    //---------------------------------------------------------------------------
    void Start()
    {
        TurnOffAllBoosts(true);
    }
    #endregion

    #region Boost Control
    //---------------------------------------------------------------------------
    // Name: ToggleBoost
    // Desc:
    //---------------------------------------------------------------------------
    public bool ToggleBoost(BoostBase lBoost, bool lShouldBeActive)
    {
        // If already doing that, ignore
        if (lBoost.BoostActive == lShouldBeActive)
            return false;

        // Only activation can be blocked by stock; turning a boost off goes ahead and refunds
        // below. Example: activating with a quantity of 0 opens the purchase flow and returns
        // false, while a quantity of 3 falls through to the toggle.
        if (lShouldBeActive)
        {
            int lBoostCount = lBoost.GetBoostQuantity();
            if (lBoostCount <= 0)
            {
                // grab the boosts storefront
                StoreItem lStoreItem = StoreDataManager.Instance.GetStorefront("Boosts").GetStoreItem(lBoost.BoostName);
                // A missing storefront entry logs an error and returns false without toggling
                // anything.
                if (lStoreItem == null)
                {
                    Debug.LogError("[BoostManager] StoreItem could not be found");
                    return false;
                }

                //Show buy now popup
                GameController.Instance.ShowBuyNowPopup(
                    lStoreItem,
                    () => {
                        // If purchased, suceeded
                        lStoreItem.Purchase(
                        (StoreItem lPurchasedItem) => {
                            // Grant item
                            lPurchasedItem.ShowSuccessPopup(() => {
                                BoostPurchaseSucess(lBoost);
                            });
                        }, null); 
                        lStoreItem.LogPurchaseStarted_Location("BoostPopup");
                    },false);
                // Returns false straight away, and the boost stays off while the popup is open, so
                // callers must not treat this as a successful toggle.
                return false;
            }
        }

        lBoost.ToggleBoost(lShouldBeActive);

        // The toggle runs before the quantity changes, so a boost spent on activation is given
        // back on deactivation.
        if (lShouldBeActive)
            lBoost.DecreaseBoostQuantity();
        else
            lBoost.IncreaseBoostQuantity();
        return true;
    }

    //---------------------------------------------------------------------------
    // Name: BoostPurchaseSucess
    // Desc:
    //---------------------------------------------------------------------------
    public void BoostPurchaseSucess(BoostBase lBoost)
    {
        // Closes the top UI screen before trying the activation again.
        UIManager.Instance.Pop();
        ToggleBoost(lBoost,true);
    }

    //---------------------------------------------------------------------------
    // Name: TurnOffAllBoosts
    // Desc:
    //---------------------------------------------------------------------------
    public void TurnOffAllBoosts(bool lFlagBoost)
    {
        // Passing false leaves the checkpoint flag as it is, while the other three are switched
        // off. These calls go straight to each boost's own ToggleBoost, so no quantity is refunded
        // here.
        if (lFlagBoost)
            m_CheckpointFlag.ToggleBoost(false);

        m_CoinMagnet.ToggleBoost(false);
        m_CoinMultiplier.ToggleBoost(false);
        m_Shield.ToggleBoost(false);
    }
    #endregion
}
