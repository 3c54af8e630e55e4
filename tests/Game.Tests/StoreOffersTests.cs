using System.Collections.Generic;
using BrivaRo.Store;
using EvneDor;
using EvneDor.Bulletin.Core;
using EvneDor.MiderelTrollRace2.GameBulletins;
using EvneDor.MiderelTrollRace2.StoreItems;
using EvneDor.Store.Core;
using Game.UI;
using MessageScreens;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;

/// <summary>
/// Offers: sales from the server's bulletins, shown at the ship hub by the message manager; store-item discounts.
/// </summary>
public class StoreOffersTests
{
    readonly GameController m_Game;
    readonly GameObject m_UIRoot;

    public StoreOffersTests()
    {
        EngineLoop.Reset();
        FuzzNetStandIn.Reset();
        m_UIRoot = new GameObject("UI Root");
        new GameObject("User").AddComponent<User>();
        m_Game = new GameObject("GameController").AddComponent<GameController>();
        // The controller is kept disabled, and the tests call `StartShipHUD` on it directly.
        m_Game.enabled = false;
        new GameObject("HTR2GlobalConfig").AddComponent<HTR2GlobalConfig>();
        new GameObject("IAPManager").AddComponent<IAPManager>();
        new GameObject("BulletinManager").AddComponent<BulletinManager>();
        new GameObject("FlashSaleMgr").AddComponent<FlashSaleMgr>();

        GameObject lCanvas = new GameObject("Game_UI");
        lCanvas.AddComponent<RectTransform>();
        lCanvas.AddComponent<UIManager>();
        ShipHUD lHUD = lCanvas.Child<ShipHUD>("ShipHUD");
        lHUD.gameObject.AddComponent<RectTransform>();
        lHUD.Set("m_CoinsText", lHUD.gameObject.Child<Text>("Coins")).Set("m_BlueCoinsText", lHUD.gameObject.Child<Text>("BlueCoins"));
        // The HUD starts inactive, and only `StartShipHUD` brings it up.
        lHUD.gameObject.SetActive(false);
        new GameObject("MainCamera").AddComponent<MainCamera>();
    }

    // The sale popup under the NGUI root with its panel and widgets, then the UI that collects the panels.
    T Popup<T>(string lName) where T : UIScreen
    {
        T lPopup = m_UIRoot.Child<T>(lName);
        // The panel is named like the popup, and `Launch` registers that same name as the
        // `messagePanelName` for each message type.
        lPopup.gameObject.Child<UIPanel>(lName);
        foreach (string lField in new[] { "m_SaveLabel", "m_NameLabel", "m_Quantity" })
        {
            lPopup.Set(lField, lPopup.gameObject.Child<UILabel>(lField));
        }
        lPopup.Set("m_PopupIcon", lPopup.gameObject.Child<UISprite>("PopupIcon")).Set("m_ProductIcon", lPopup.gameObject.Child<UISprite>("ProductIcon"));
        lPopup.Set("m_NewCost", lPopup.gameObject.Child<PriceRewardLabel>("NewCost")).Set("m_OldCost", lPopup.gameObject.Child<PriceRewardLabel>("OldCost"));
        // The UI object gets an empty atlas list and is disabled, so it only exists to be found.
        m_UIRoot.Child<UI>("UI").Set("m_AtlasList", new UIAtlas[0]).enabled = false;
        return lPopup;
    }

    // A launch of the game: the message manager (one message per visit to the ship hub) and the push-sale manager.
    static void Launch()
    {
        // A relaunch first removes the previous managers, which lets a new `MessageManager` start
        // without the state of the old one.
        foreach (MonoBehaviour lOld in new MonoBehaviour[] { Object.FindObjectOfType<MessageManager>(), Object.FindObjectOfType<PushSaleMgr>() })
        {
            if (lOld != null)
            {
                Object.Destroy(lOld.gameObject);
            }
        }
        // Unity destroys objects at the end of a frame, so this step clears the old managers
        // before their replacements are created.
        EngineLoop.Step();
        MessageManager lMessages = new GameObject("MessageManager").AddComponent<MessageManager>();
        // With at most one message per visit, a second queued sale cannot show at the same time.
        lMessages.m_MsgSpaceData = new[] { new MessageManager.MessageSpaceData { m_SpaceName = "MainMenu", m_MaxMessagesPerSpace = 1 } };
        lMessages.MessagePriorities = new List<MessageManager.MessageTypeData>();
        foreach (string lType in new[] { "PushSale", "FlashSale" })
        {
            MessageManager.MessageTypeData lData = new MessageManager.MessageTypeData { typeName = lType };
            lData.screenData.Add(new MessageManager.ScreenData { enabled = true, presentationSpaceName = "MainMenu", messagePanelName = lType });
            lMessages.MessagePriorities.Add(lData);
        }
        new GameObject("PushSaleMgr").AddComponent<PushSaleMgr>();
        // This step lets the new managers start before the test continues.
        EngineLoop.Step();
    }

    // The server's active bulletins, fetched as a Facebook login fetches them.
    static void Serve(SalesBulletin lSale)
    {
        FuzzNetStandIn.SetAnswer<GetActiveBulletins>(r => r.fuzznetResponse = new GetActiveBulletinsResponse { Bulletins = new Bulletin[] { lSale } });
        BulletinManager.Instance.RequestBulletins();
        // Two frames let the request complete and the bulletin reach the managers.
        EngineLoop.Step(2);
    }

    static SalesBulletin Sale(SalesBulletin lSale, StoreCostPackage lNewCost, StoreCostPackage lOldCost)
    {
        // The sale grants ten gems, which `FlashSale_FromTheServer...` expects to see as "x10".
        // The old cost is kept apart from the new one so the popup can compare them.
        lSale.RewardItem = new ClientStoreItem { Name = "Gems10", Costs = new[] { lNewCost }, Rewards = new StoreRewardPackage[] { new GemRewardPackage { decryptedGems = 10 } } };
        lSale.OldCosts = new[] { lOldCost };
        return lSale;
    }

    static string Text(Component lPopup, string lName)
    {
        return lPopup.transform.Find(lName).GetComponent<UILabel>().text;
    }

    [Fact]
    public void FlashSale_FromTheServer_ShowsAtTheShipHubWithItsSavingAndCountdown()
    {
        FlashSalePopup lPopup = Popup<FlashSalePopup>("FlashSale");
        // `TimeLeft` is assigned directly rather than through `Set`, as the other fields are.
        lPopup.TimeLeft = lPopup.gameObject.Child<UILabel>("TimeLeft");
        Launch();
        // A window of 3600000 ms is one hour. The new cost of 750 coins against an old cost of
        // 1000 gives (1000 − 750) / 1000 = 25%.
        Serve(Sale(new SalesBulletin { Identifier = "Gems10Sale", TimeWindow = 3600000 }, new CoinPackage { decryptedCoins = 750 }, new CoinPackage { decryptedCoins = 1000 }));

        m_Game.StartShipHUD();
        EngineLoop.Step(2);

        Assert.True(lPopup.IsScreenActive);
        Assert.Equal("Save 25%", Text(lPopup, "m_SaveLabel"));
        Assert.Equal("x10", Text(lPopup, "m_Quantity"));
        // The countdown starts just under one hour, so only the minutes are fixed at 59.
        Assert.Matches("^00:59:[0-5][0-9]$", lPopup.TimeLeft.text);
    }

    [Fact]
    public void Sale_InAnotherCurrency_ShowsNoSaving_AndOneAgainstAStorePriceWaitsForThatPrice()
    {
        FlashSalePopup lPopup = Popup<FlashSalePopup>("FlashSale");
        lPopup.TimeLeft = lPopup.gameObject.Child<UILabel>("TimeLeft");
        Launch();
        Serve(Sale(new SalesBulletin { Identifier = "A", TimeWindow = 3600000 }, new GemPackage { decryptedGems = 5 }, new CoinPackage { decryptedCoins = 1000 }));
        m_Game.StartShipHUD();
        Assert.True(lPopup.IsScreenActive);
        // A price in gems set against a price in coins gives no comparable saving, so the label
        // stays empty.
        Assert.Equal(string.Empty, Text(lPopup, "m_SaveLabel"));
        // The first sale is hidden here so that it cannot fill the hub's one message slot.
        lPopup.HideMenu();

        // The stand-in store has no price for the old product, so the sale is held back.
        Serve(Sale(new SalesBulletin { Identifier = "B", TimeWindow = 3600000 }, new InAppPurchaseCost(), new InAppPurchaseCost()));
        m_Game.StartShipHUD();
        Assert.False(lPopup.IsScreenActive);
    }

    [Fact]
    public void PushSale_UnseenAtQuit_ShowsAtTheNextLaunch_AndOnceClosedNotAgain()
    {
        PushSalePopup lPopup = Popup<PushSalePopup>("PushSale");
        Launch();
        // `EndTimestamp` is an absolute epoch time one hour ahead, not a window. Nothing enters
        // the hub during this launch, so the sale stays unseen.
        Serve(Sale(new PushSalesBulletin { Identifier = "P1", EndTimestamp = FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true) + 3600000 },
            new CoinPackage { decryptedCoins = 750 }, new CoinPackage { decryptedCoins = 1000 }));

        Launch();
        m_Game.StartShipHUD();
        Assert.True(lPopup.IsScreenActive);
        lPopup.HideMenu();

        // Once the popup has been closed, a relaunch must not show the same push sale again.
        Launch();
        m_Game.StartShipHUD();
        Assert.False(lPopup.IsScreenActive);
    }

    [Fact]
    public void Discounts_ComeOffTheOriginalCosts_DropACurrencyMadeFree_AndAreRemovedWhole()
    {
        ClientStoreItem lItem = new ClientStoreItem { Name = "Pack", Costs = new StoreCostPackage[] { new CoinPackage { decryptedCoins = 1000 }, new GemPackage { decryptedGems = 10 } } };

        // Each call applies its discount to the original costs, not to the costs left by the
        // previous call. The second call therefore gives 1000 × (1 − 0.25) = 750 coins, not 1000 ×
        // 0.5 × 0.75 = 375 coins.
        lItem.SetDiscountedCosts(0.5f, 0.2f);
        // A gem discount of 1 makes gems free, so that cost is removed and only the coin cost is
        // left.
        lItem.SetDiscountedCosts(0.25f, 1f);
        Assert.Single(lItem.Costs);
        Assert.Equal(750, ((CoinPackage)lItem.Costs[0]).decryptedCoins);
        Assert.Equal(0.25f, lItem.DiscountValue);

        // Removing the discount restores both original cost packages at their full amounts.
        lItem.RemoveDiscount();
        Assert.Equal(2, lItem.Costs.Length);
        Assert.Equal(1000, ((CoinPackage)lItem.Costs[0]).decryptedCoins);
        Assert.False(lItem.IsDiscounted);
    }
}
