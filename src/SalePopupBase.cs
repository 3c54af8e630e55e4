/*
 * Shows a timed sale popup built from a SalesBulletin. SetupFromBulletin fills the name, icons,
 * quantity and old and new price labels, and records when the sale ends. ShowMenu and MessageSetup
 * both pass the active bulletin through that setup. CheckReadyToUpdatePanelPrices then writes a
 * percent-off into the save label once an old cost string is known and the new-cost label reports
 * it has its costs. Update hides the screen and drops the sale once the end time has passed. While
 * shown, the screen listens to the IAP provider's purchase-complete event and unsubscribes in
 * HideMenu.
 */
using EvneDor;
using EvneDor.MiderelTrollRace2.GameBulletins;
using EvneDor.MiderelTrollRace2.StoreItems;
using ZenveVio;
using BrivaRo;
using BrivaRo.MiniJSON;
using BrivaRo.Store;
using MessageScreens;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Base class for both Flash Sales and Online Proximity Offers.
/// </summary>
public abstract class SalePopupBase<T> : UISingletonScreen<T>, IMessage where T : class
{
    [Header("Sale Popup Base Variables")]
    [SerializeField] private UILabel m_SaveLabel;
    [SerializeField] private UISprite m_PopupIcon;
    [SerializeField] private UILabel m_NameLabel;
    [SerializeField] private UISprite m_ProductIcon;
    [SerializeField] private PriceRewardLabel m_NewCost;
    [SerializeField] private PriceRewardLabel m_OldCost;
    [SerializeField] private UIButton m_BuyButton;
    [SerializeField] private UILabel m_Quantity;
    /// <summary>
    /// JSON text that GetDebugBulletin deserialises into a test bulletin. It must hold a JSON
    /// object, because the parsed result is cast to a string-keyed dictionary.
    /// </summary>
    [SerializeField, Multiline] private string debugSalesBulletinJSON;

    /// <summary>
    /// Price strings captured by SetupFromBulletin and reset to empty at the start of each setup.
    /// IsReadyToDisplay counts only null as missing, while ReadyToDisplayMessage also counts an
    /// empty old cost as missing.
    /// </summary>
    private string newCostFound;
    private string oldCostFound;

    /// <summary>
    /// The local target time that the Sale ends and this page should no longer be shown.
    /// </summary>
    protected DateTime _targetTime;
    /// <summary>
    /// The bulletin currently shown, or null for none. ShowMenu and a completed purchase rebuild
    /// the popup only when it is set. Update and an expired bulletin clear it.
    /// </summary>
    protected SalesBulletin _activeSale;

    public override void ShowMenu()
    {
        // The save label is cleared before the price check, so a percent from an earlier sale is
        // not left showing when the check finds nothing to display.
        m_SaveLabel.text = string.Empty;
        CheckReadyToUpdatePanelPrices();
        // Subscribed on every show and removed in HideMenu, so the handler is attached only while
        // the popup is open.
        IAPManager.Provider.OnPurchaseComplete += InAppPurchaseComplete;

        if (_activeSale != null)
        {
            SetupFromBulletin(_activeSale);
        }

        base.ShowMenu();
    }

    public override void HideMenu()
    {
        base.HideMenu();
        IAPManager.Provider.OnPurchaseComplete -= InAppPurchaseComplete;
    }

    private void InAppPurchaseComplete(IAPManager.IAPProvider.PurchaseResult result)
    {
        // The purchase result is not inspected, so any completed purchase, successful or not,
        // closes the popup.
        PurchaseComplete(null, null);
    }

    private void PurchaseComplete(object sender, EvneDor.Store.Core.StoreItem item)
    {
        // The popup is hidden first and the bulletin is then applied again, so the labels are
        // rebuilt for the next time it is shown.
        HideMenu();
        if (_activeSale != null)
        {
            SetupFromBulletin(_activeSale);
        }
    }

    /// <summary>
    /// Checks that we have both values to show in UI, after which we update the saving label.
    /// </summary>
    private void CheckReadyToUpdatePanelPrices()
    {
        Debug.Log("[FLASHSALE] CheckReadyToShow");
        if (ReadyToDisplayMessage())
        {
            Debug.Log("[FLASHSALE] Got old and new cost so making visible");
            // Content swap: Calculating money as % difference on a CoinRewardPackage minus a GemRewardPackage is silly, so we default to no value, and
            // only display % off when the prices are in the same currency.
            if (_activeSale.RewardItem.Costs[0].GetType() != _activeSale.OldCosts[0].GetType())
            {
                m_SaveLabel.text = string.Empty;
            }
            else
            {
                decimal oldCost, newCost;
                // The regex keeps only digits, '.', ',' and '-', so "$4.99" becomes "4.99". The
                // result is then parsed with the current culture.
                var oldParsed = decimal.TryParse(Regex.Replace(oldCostFound, "[^0-9.,\\-]", string.Empty), out oldCost);
                var newParsed = decimal.TryParse(Regex.Replace(newCostFound, "[^0-9.,\\-]", string.Empty), out newCost);

                if (oldParsed && newParsed)
                {
                    // 1.0 - (3.99m/Decimal.Parse("4.99", Localization.languageInfo.CultureInfo)) gives us the percent difference, then we have to point the value
                    int percentOff = Mathf.RoundToInt((float)((1M - (newCost / oldCost)) * 100M));
                    // The localised "SavePercent" text has its newlines replaced with spaces and
                    // receives the percent as format argument 0.
                    m_SaveLabel.text = string.Format(Singleton<LocalisationManager>.Instance.GetLocalisation("SavePercent").Replace('\n', ' '), percentOff);
                }
                else
                {
                    m_SaveLabel.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when both the old and the new costs are acquired.
    /// </summary>
    public bool IsReadyToDisplay()
    {
        // SetupFromBulletin sets both strings to empty rather than null, so after any setup this
        // returns true even if no price was found.
        return oldCostFound != null && newCostFound != null;
    }

    public virtual void Update()
    {
        // The expiry check runs only while the screen is active.
        if (!IsScreenActive)
            return;

        if (_targetTime < FuzzNetTime.UtcNow)
        {
            // The screen is hidden before the sale is cleared, and the cleared sale keeps ShowMenu
            // from rebuilding it.
            HideMenu();
            _activeSale = null;
        }
    }
    
    /// <summary>
    /// Try and extract the Sale Bulletin from the MessageData, else use an empty one.
    /// </summary>
    public virtual void MessageSetup(MessageManager.MessageData pMsg)
    {
        // A null message is ignored. A message with no data logs an error and keeps the current
        // sale.
        if (pMsg != null)
        {
            if (pMsg.messageData == null)
            {
                Debug.LogError("[SalePopupBase] Expected some server data with the MessageManager MessageData for:" + name, gameObject);
                return;
            }
            _activeSale = pMsg.messageData as SalesBulletin;
            SetupFromBulletin(_activeSale);
            // The price check runs after setup, so the save label reflects the prices just
            // gathered.
            CheckReadyToUpdatePanelPrices();
        }
    }

    public void OnTestMessage(out object pMessageData)
    {
        pMessageData = GetDebugBulletin();
    }

    public virtual SalesBulletin GetDebugBulletin()
    {
        // debug sale
        SalesBulletin debugSale = new SalesBulletin();
        
        // An empty string only logs an error here; deserialisation is still attempted.
        if (string.IsNullOrEmpty(debugSalesBulletinJSON))
        {
            Debug.LogError("Debug sales bulletin is empty in " + name + " set this with JSON from the Server to test", gameObject);
        }
        debugSale.Deserialise((Dictionary<string, object>)Json.Deserialize(debugSalesBulletinJSON));

        // The debug sale starts now and ends 60 minutes later, so it stays live for an hour.
        debugSale.StartTimestamp = FuzzNetTime.ConvertToEpoch(DateTime.Now, true);
        debugSale.EndTimestamp = FuzzNetTime.ConvertToEpoch(DateTime.Now + new TimeSpan(0, 60, 0), true);

        return debugSale;
    }

    public virtual bool SetupFromBulletin(SalesBulletin sb)
    {
        _activeSale = sb;

        // Both strings are reset before the expiry test, so an expired bulletin leaves them empty
        // and ReadyToDisplayMessage false.
        newCostFound = string.Empty;
        oldCostFound = string.Empty;
        // The end timestamp is converted and then compared with FuzzNetTime.UtcNow, the same clock
        // that Update checks every frame.
        _targetTime = FuzzNetTime.ConvertToDateTime(_activeSale.EndTimestamp, false);

        // Double check that we didn't get passed a bulletin that has already expired.
        if (_targetTime < FuzzNetTime.UtcNow)
        {
            _activeSale = null;
            return false;
        }

        // Reward tile
        newCostFound = m_NewCost.SetFromItem(_activeSale.RewardItem);

        // Old cost tile
        if (_activeSale.OldCosts[0] is CoinPackage)
        {
            m_OldCost.Set(oldCostFound = (_activeSale.OldCosts[0] as CoinPackage).decryptedCoins.ToString(), PriceRewardLabel.PriceRewardType.Coins, null);
        }
        else if (_activeSale.OldCosts[0] is GemPackage)
        {
            m_OldCost.Set(oldCostFound = (_activeSale.OldCosts[0] as GemPackage).decryptedGems.ToString(), PriceRewardLabel.PriceRewardType.Gems, null);
        }
        else if (_activeSale.OldCosts[0] is EvneDor.Store.Core.InAppPurchaseCost)
        {
            // An IAP old cost shows the localised loading text first. The provider is then asked
            // for the price by the bulletin's Identifier, and the label is overwritten with that
            // string.
            m_OldCost.Set(Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Loading.ToString()), PriceRewardLabel.PriceRewardType.IAP, null);
            Debug.Log("[FLASHSALE] Looking up old cost");
            string oldCostString = IAPManager.Provider.GetCostOfItem(_activeSale.Identifier);
            Debug.Log("[FLASHSALE] Found old cost " + oldCostString);
            oldCostFound = oldCostString;
            m_OldCost.Set(oldCostFound, PriceRewardLabel.PriceRewardType.IAP, null);
            // Only the IAP branch runs the price check inside setup. The other branches rely on
            // the caller: ShowMenu runs it before setup and MessageSetup runs it after.
            CheckReadyToUpdatePanelPrices();
        }

        // Cost tile
        m_NameLabel.text = Singleton<LocalisationManager>.Instance.GetLocalisation(string.Format("Store_{0}", _activeSale.RewardItem.Name));

        // Popup icon.
        m_Quantity.text = string.Empty;
        if (_activeSale.RewardItem.Rewards[0] is EvneDor.MiderelTrollRace2.StoreItems.CoinRewardPackage)
        {
            m_Quantity.text = "x" + ((EvneDor.MiderelTrollRace2.StoreItems.CoinRewardPackage)_activeSale.RewardItem.Rewards[0]).decryptedCoins;
            UI.Instance.SetSprite(m_PopupIcon, "Icon_Graphic_Coin");
        }
        else if (_activeSale.RewardItem.Rewards[0] is EvneDor.MiderelTrollRace2.StoreItems.GemRewardPackage)
        {
            m_Quantity.text = "x" + ((EvneDor.MiderelTrollRace2.StoreItems.GemRewardPackage)_activeSale.RewardItem.Rewards[0]).decryptedGems;
            UI.Instance.SetSprite(m_PopupIcon, "Icon_Graphic_Gem");
        }

        // Item graphic.
        UI.Instance.SetSprite(m_ProductIcon, _activeSale.RewardItem.GetSpriteName());

        return true;
    }

    public bool ReadyToDisplayMessage()
    {
        // Both conditions must hold: a non-empty old cost string and the new-cost label reporting
        // that it has received its costs.
        return !String.IsNullOrEmpty(oldCostFound) && m_NewCost.HasReceivedCosts;
    }

    public void OnMessageManagerWillShow()
    {
    }
}
