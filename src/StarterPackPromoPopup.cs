/*
 * Starter pack promo popup that can also be shown as a managed message; its debug reset, available
 * from the inspector context menu, and its purchase-complete handler both hand off to PromoPopup.
 */
using UnityEngine;

public class StarterPackPromoPopup : PromoPopup, MessageScreens.IMessage
{
    [ContextMenu("StarterPackPromoPopup : Reset")]
    protected override void DebugResetPlayerPrefs()
    {
        base.DebugResetPlayerPrefs();
    }

    public override void PurchaseProduct()
    {
    }

    protected override void OnPurchaseComplete(EvneDor.Store.Core.StoreItem item)
    {
        base.OnPurchaseComplete(item);
    }
}
