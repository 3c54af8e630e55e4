using System.Collections.Generic;
using System.Reflection;
using EvneDor;
using EvneDor.MiderelTrollRace2.GameBulletins;
using MessageScreens;
using Game.UI;
using GameSparks.Api.Requests;
using GameSparks.Core;
using StoreManagerSystem;
using StoreItem = StoreManagerSystem.StoreItem;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;

public class StoreTests
{
    readonly UIManager m_UI;
    readonly User m_User;

    public StoreTests()
    {
        // Both resets clear the shared static world before any GameObject is made, so singletons
        // and backend answers from an earlier test are gone.
        EngineLoop.Reset();
        GameSparksStandIn.Reset();
        m_User = new GameObject("User").AddComponent<User>();
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        AudioScriptableObject lAudio = ScriptableObject.CreateInstance<AudioScriptableObject>();
        // The theme manager gets an audio asset with zero theme clips and is then disabled, so it
        // exists for lookups without running its own per-frame updates.
        lAudio.m_ThemeAudio = new ThemeCip[0];
        ThemeManager lTheme = new GameObject("ThemeManager").AddComponent<ThemeManager>().Set("m_Audio", lAudio);
        lTheme.enabled = false;

        GameObject lRoot = new GameObject("Game_UI");
        m_UI = lRoot.AddComponent<UIManager>();
        // Popup references the panels need are filled by name through Set, since those fields are
        // not public.
        Panel<BuyNowPopup>(lRoot).Set("m_BuyButtonObject", new GameObject("Buy"));
        Panel<TextAlertPopup>(lRoot);
        Panel<BetaPopup>(lRoot);
        Panel<IAPLoadingScreen>(lRoot).Set("m_BackButton", new GameObject("Back"));
        BoostActivationPopup lBoostPopup = Panel<BoostActivationPopup>(lRoot).Set("m_BoostNameText", new GameObject().AddComponent<Text>())
            .Set("m_BoostDescription", new GameObject().AddComponent<Text>()).Set("m_BoostQuantity", new GameObject().AddComponent<Text>());
        lBoostPopup.Set("m_BoostImage", new GameObject().AddComponent<Image>());
    }

    /// <summary>
    /// Creates a child of the UI root named after the panel type, for example "BuyNowPopup". It
    /// adds a Text for m_PopupText only when T has a non-public instance field of that name. The
    /// panel is left inactive so it is shown only once the UIManager pushes it.
    /// </summary>
    static T Panel<T>(GameObject lRoot) where T : ZenveVio.UI.UIPanel
    {
        T lPanel = lRoot.Child<T>(typeof(T).Name);
        if (typeof(T).GetField("m_PopupText", BindingFlags.Instance | BindingFlags.NonPublic) != null)
        {
            lPanel.Set("m_PopupText", lPanel.gameObject.AddComponent<Text>());
        }
        lPanel.gameObject.SetActive(false);
        return lPanel;
    }

    /// <summary>
    /// Looks the item up by storefront name and position in the singleton StoreDataManager, so the
    /// indexes depend on the storefront data it holds.
    /// </summary>
    static StoreItem Item(string lStorefront, int lIndex)
    {
        return ZenveVio.Singleton<StoreDataManager>.Instance.GetStorefront(lStorefront).GetStoreItem(lIndex);
    }

    /// <summary>
    /// Keys never set read back as 0 in these tests, as the ShieldQuantity and currency asserts
    /// rely on.
    /// </summary>
    int Setting(string lKey)
    {
        int lValue;
        m_User.GetSetting(lKey, out lValue);
        return lValue;
    }

    BoostManager Boosts()
    {
        BoostManager lBoosts = new GameObject("BoostManager").AddComponent<BoostManager>();
        // All four boost children are wired into BoostManager's private fields, because the shield
        // test reaches the shield through the manager's Shield property.
        lBoosts.Set("m_CheckpointFlag", lBoosts.gameObject.Child<CheckpointFlag>("CheckpointFlag")).Set("m_CoinMagnet", lBoosts.gameObject.Child<CoinMagnet>("CoinMagnet"))
            .Set("m_CoinMultiplier", lBoosts.gameObject.Child<CoinMultiplier>("CoinMultiplier")).Set("m_Shield", lBoosts.gameObject.Child<Shield>("Shield"));
        // The shield gets a name key and an empty description so BoostActivationPopup.InitialSetup
        // has text to put in its labels.
        lBoosts.Shield.Set("m_BoostName", "Boost_MonsterShield").Set("m_BoostDescription", string.Empty);
        return lBoosts;
    }

    // The store connects as the landing scene starts it (backend offline), then the backend comes up.
    void ConnectStore()
    {
        ZenveVio.Singleton<StoreDataManager>.Instance.BeginUpdateFromGS(null);
        EngineLoop.Step(2);
        GameSparksStandIn.SetAvailable(true);
    }

    [Fact]
    public void Boost_WithNoStock_IsBoughtWithCoinsThenSwitchedOn()
    {
        Shield lShield = Boosts().Shield;
        m_User.SetSettingCloud("Currency_Coins", 600);
        m_UI.Push<BoostActivationPopup>().InitialSetup(lShield);

        ((BoostActivationPopup)m_UI.TopPanel).ButtonEvent_ActivateBoost();
        // With no shields in stock, activating opens the Buy Now popup on top. Its OK pays 500 of
        // the 600 coins, leaving 100, and adds one shield that is not yet active.
        Assert.IsType<BuyNowPopup>(m_UI.TopPanel).ButtonEvent_OkButton();
        Assert.Equal(100, Setting("Currency_Coins"));
        Assert.Equal(1, Setting("ShieldQuantity"));
        Assert.False(lShield.BoostActive);

        // Closing the success popup closes the boost popup too and spends the boost just bought.
        Assert.IsType<TextAlertPopup>(m_UI.TopPanel).ButtonEvent_OkButton();
        Assert.True(lShield.BoostActive);
        Assert.Equal(0, Setting("ShieldQuantity"));
        Assert.Null(m_UI.TopPanel);
    }

    [Fact]
    public void CoinCost_ShortOfCoins_ChargesNothingAndOffersTheCoinPack()
    {
        // 499 is one coin short of the 500 the shield cost above, so the failure callback fires
        // and neither coins nor stock change.
        m_User.SetSettingCloud("Currency_Coins", 499);
        bool lFailed = false;

        Item("Boosts", 3).Purchase(null, () => lFailed = true);

        Assert.True(lFailed);
        Assert.Equal(499, Setting("Currency_Coins"));
        Assert.Equal(0, Setting("ShieldQuantity"));
        // The pack on offer costs real money, which this build turns away with its beta popup.
        Assert.IsType<BetaPopup>(m_UI.TopPanel);
    }

    [Fact]
    public void IAP_UnpaidThenApproved_GivesTheCoinsOnce()
    {
        ConnectStore();
        StoreItem lPack = Item("Coins", 0);
        int lPaid = 0, lFailed = 0;

        // The first attempt has no approved purchase: the loading screen shows, and after two
        // frames an alert replaces it. Dismissing the alert empties the stack, and the failure
        // callback has run once.
        lPack.Purchase(i => lPaid++, () => lFailed++);
        Assert.IsType<IAPLoadingScreen>(m_UI.TopPanel);
        EngineLoop.Step(2);
        Assert.IsType<TextAlertPopup>(m_UI.TopPanel).ButtonEvent_OkButton();
        Assert.Equal(1, lFailed);
        Assert.Null(m_UI.TopPanel);
        Assert.Equal(0, Setting("Currency_Coins"));

        // Approving coins01 and giving the buy-goods request an empty JSON answer lets the second
        // attempt credit 1000 coins. The success callback runs exactly once, and no popup is left.
        UnityPurchasing.TestApprovePurchase("coins01");
        GameSparksStandIn.SetAnswer<GooglePlayBuyGoodsRequest>("{}");
        lPack.Purchase(i => lPaid++, () => lFailed++);
        EngineLoop.Step(10);
        Assert.Equal(1000, Setting("Currency_Coins"));
        Assert.Equal(1, lPaid);
        Assert.Null(m_UI.TopPanel);
    }

    [Fact]
    public void IAP_ReceiptNotVerified_GivesNothing_AndTheNextTryStillGoesToTheStore()
    {
        ConnectStore();
        StoreItem lPack = Item("Blue Coins", 0);
        // Unlike the coin test, no backend answer is set for the buy-goods request, so the
        // approved purchase ends in an alert and no gems.
        UnityPurchasing.TestApprovePurchase("bluecoins01");

        lPack.Purchase(null, null);
        EngineLoop.Step(4);
        Assert.IsType<TextAlertPopup>(m_UI.TopPanel).ButtonEvent_OkButton();
        Assert.Null(m_UI.TopPanel);
        Assert.Equal(0, Setting("Currency_Gems"));

        lPack.Purchase(null, null);
        // The loading screen on the retry shows the failed verification did not block the next
        // trip to the store.
        Assert.IsType<IAPLoadingScreen>(m_UI.TopPanel);
    }

    [Fact]
    public void FlashSale_RunsForItsWindowFromArrival_AndAnExpiredOneIsDropped()
    {
        MessageManager lMessages = new GameObject("MessageManager").AddComponent<MessageManager>();
        // FlashSale must be listed among the message priorities for the sale manager's messages to
        // be accepted.
        lMessages.MessagePriorities = new List<MessageManager.MessageTypeData> { new MessageManager.MessageTypeData { typeName = "FlashSale" } };
        FlashSaleMgr lSales = new GameObject("FlashSaleMgr").AddComponent<FlashSaleMgr>();
        long lNow = FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true);

        // This sale ended 1000 before now, so it is dropped and nothing is stored under
        // ActiveFlashSaleV2.
        lSales.OnBulletin(new SalesBulletin { Identifier = "Old", StartTimestamp = lNow - 9000, EndTimestamp = lNow - 1000 });
        Assert.False(lSales.HasActiveSale());
        Assert.False(m_User.HasKey("ActiveFlashSaleV2"));

        lSales.OnBulletin(new SalesBulletin { Identifier = "Hour", TimeWindow = 3600000 });
        Assert.True(lSales.HasActiveSale());
        // With no timestamps, the end is set from arrival: the 3600000 window plus up to 10000 of
        // clock movement between lNow and handling gives a gap of 3600000 to 3610000.
        Assert.InRange(lSales.activeSale.EndTimestamp - lNow, 3600000, 3610000);
        Assert.True(m_User.HasKey("ActiveFlashSaleV2"));
    }
}
