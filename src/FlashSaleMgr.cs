/*
 * Keeps the single active flash sale. Start restores it from the ActiveFlashSaleV2 user setting.
 * OnBulletin, called from BulletinManager, stamps a new sale with local times, saves it under that
 * key and shows the FlashSale message. HasActiveSale compares the sale's end time with now. The
 * debug path sends a sale built from inspector JSON back through BulletinManager.HandleBulletins.
 */
using System.Collections.Generic;
using UnityEngine;
using EvneDor;
using EvneDor.Bulletin.Core;
using EvneDor.MiderelTrollRace2.GameBulletins;

public class FlashSaleMgr : SingletonMonoBehaviour<FlashSaleMgr>
{
    public SalesBulletin activeSale { get; private set; }

    [SerializeField, Multiline] string debugSalesBulletin;

    // Use this for initialization
    void Start ()
    {
        string saleTimeData;
        if(User.Instance.GetSetting("ActiveFlashSaleV2", out saleTimeData))
        {
            SalesBulletin bulletin = new SalesBulletin();
            bulletin.Deserialise(BrivaRo.MiniJSON.Json.Deserialize(saleTimeData) as Dictionary<string, object>);
            activeSale = bulletin;

            UISingletonScreen<FlashSalePopup>.Instance.SetupFromBulletin(bulletin);
        }
    }


    public void OnBulletin(SalesBulletin sale)
    {
        //Hack to skip if bulletin is the one we've used before
        if (activeSale != null && activeSale.Identifier == sale.Identifier)
            return;
        
        //Need to set these locally as we can't trust the server
        sale.StartTimestamp = FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true);

        // With TimeWindow 600, EndTimestamp becomes start plus 600. With no window, the server's
        // end time sets the window, which is zero or negative if that time has already passed.
        if (sale.TimeWindow > 0)
            sale.EndTimestamp = sale.StartTimestamp + sale.TimeWindow;
        else //If bulletin doesn't have a timewindow, use the one the bulletins it
            sale.TimeWindow = (int)(sale.EndTimestamp - sale.StartTimestamp);

        if (sale.EndTimestamp <= FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true)) //Don't show if it has expired
            return;
        
        activeSale = sale;
        User.Instance.SetSetting("ActiveFlashSaleV2", sale.Serialise());

        // Clears the other flash sale keys so that only the V2 entry describes the sale.
        User.Instance.DeleteKey("ActiveFlashSale");
        User.Instance.DeleteKey("ActiveFlashSaleExpiry");
        User.Instance.DeleteKey("FlashSaleStartTime");

        MessageScreens.MessageManager.Instance.CreateMessage("FlashSale", sale);
    }

    public bool HasActiveSale()
    {
        // Uses >= here, while OnBulletin rejects an end time <= now, so a sale ending exactly now
        // still counts as active.
        return activeSale != null && activeSale.EndTimestamp >= FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true);
    }

    [ContextMenu("Execute Debug Bulletin")]
    public void ExecuteDebugBulletin()
    {
        TriggerDebugBulletin(debugSalesBulletin, 3);
    }


    private void TriggerDebugBulletin(string pJSON, float pExpiryMinutes)
    {
        SalesBulletin debugBulletin = (SalesBulletin)EvneDorTools.ConvertObject((Dictionary<string, object>)BrivaRo.MiniJSON.Json.Deserialize(pJSON));

        // The random identifier differs from activeSale, so the duplicate check in OnBulletin lets
        // repeated debug sales through.
        debugBulletin.Identifier = "Test Bulletin:" + Random.Range(0, int.MaxValue);
        debugBulletin.StartTimestamp = 0;
        // OnBulletin replaces StartTimestamp and, because TimeWindow is positive, recomputes
        // EndTimestamp. Three minutes gives a window of 180000.
        debugBulletin.EndTimestamp = FuzzNetTime.ConvertToEpoch(System.DateTime.UtcNow, true) + ((long)(pExpiryMinutes * 60 * 1000));
        debugBulletin.TimeWindow = (int)(pExpiryMinutes * 60 * 1000);

        Debug.Log("[FlashSalePopup] Triggering debug sale");

        BulletinManager.Instance.HandleBulletins(new Bulletin[] { debugBulletin });
    }
}
