/*
 * Shop popup registered as "MiniShop"; its show and hide overrides only forward to the shop base.
 */
using UnityEngine;



using ZenveVio;



public class MiniShopPopup : ShopBaseSingleton<MiniShopPopup>
{
    protected override string m_ScreenName
    {
        get { return "MiniShop"; }
    }
    
    public override void ShowMenu()
    {
        base.ShowMenu();
    }

    public override void ShowMenu_InvokeNextFrame()
    {
        base.ShowMenu_InvokeNextFrame();
    }
    public override void HideMenu()
    {
        base.HideMenu();
    }

    
}
