using System.Reflection;
using Game.UI;
using GameSparks.Api.Requests;
using GameSparks.Core;
using StoreManagerSystem;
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
        EngineLoop.Reset();
        GameSparksStandIn.Reset();
        // The data asset keeps its store connection in statics for the app's life; each test is a fresh app.
        foreach (string lField in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(StoreDataManager).GetField(lField, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        m_User = new GameObject("User").AddComponent<User>();
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        AudioScriptableObject lAudio = ScriptableObject.CreateInstance<AudioScriptableObject>();
        lAudio.m_ThemeAudio = new ThemeCip[0];
        ThemeManager lTheme = new GameObject("ThemeManager").AddComponent<ThemeManager>().Set("m_Audio", lAudio);
        lTheme.enabled = false;

        GameObject lRoot = new GameObject("Game_UI");
        m_UI = lRoot.AddComponent<UIManager>();
        Panel<BuyNowPopup>(lRoot).Set("m_BuyButtonObject", new GameObject("Buy"));
        Panel<TextAlertPopup>(lRoot);
        Panel<BetaPopup>(lRoot);
        Panel<IAPLoadingScreen>(lRoot).Set("m_BackButton", new GameObject("Back"));
        BoostActivationPopup lBoostPopup = Panel<BoostActivationPopup>(lRoot).Set("m_BoostNameText", new GameObject().AddComponent<Text>())
            .Set("m_BoostDescription", new GameObject().AddComponent<Text>()).Set("m_BoostQuantity", new GameObject().AddComponent<Text>());
        lBoostPopup.Set("m_BoostImage", new GameObject().AddComponent<Image>());
    }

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

    static StoreItem Item(string lStorefront, int lIndex)
    {
        return ZenveVio.Singleton<StoreDataManager>.Instance.GetStorefront(lStorefront).GetStoreItem(lIndex);
    }

    int Setting(string lKey)
    {
        int lValue;
        m_User.GetSetting(lKey, out lValue);
        return lValue;
    }

    string PopupText()
    {
        return ((Text)typeof(TextAlertPopup).GetField("m_PopupText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_UI.TopPanel)).text;
    }

    [Fact]
    public void Probe()
    {
        StoreItem lCoins = Item("Coins", 0);
        Assert.NotNull(lCoins);
        Assert.Equal("Coins", lCoins.GetName);
    }
}
