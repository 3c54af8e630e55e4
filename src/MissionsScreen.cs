using System.Collections.Generic;
using UnityEngine;
using StoreManagerSystem;

/// <summary>
/// The missions list: a card for each of today's daily missions and each Doodle Bean mission. A
/// card's skip pays the mission's skip cost in blue coins and completes it.
/// </summary>
public class MissionsScreen : UISingletonScreen<MissionsScreen>
{
    public GameObject m_MissionCardPrefab;
    public UIGrid m_Grid;

    protected override string m_ScreenName
    {
        get { return "Missions"; }
    }

    public override void ShowMenu()
    {
        Generic.DestroyChildren(m_Grid.gameObject);
        AddCards(MissionManager.Instance.CurrentDailyMissions);
        AddCards(MissionManager.Instance.CurrentDoodlbeanMissions);
        // Enabling the grid makes NGUI lay out the new cards.
        m_Grid.enabled = true;
        base.ShowMenu();
    }

    public override void HideMenu()
    {
        // A card's collect pays without redrawing the counts; the hub shows them once the list closes.
        GameController.Instance.UpdateCurrencyUI();
        base.HideMenu();
    }

    void AddCards(List<Mission> lMissions)
    {
        for (int i = 0; i < lMissions.Count; i++)
        {
            MissionCard lCard = NGUITools.AddChild(m_Grid.gameObject, m_MissionCardPrefab).GetComponent<MissionCard>();
            lCard.Init(lMissions[i], new EventDelegate(() => SkipMission(lCard)));
        }
    }

    void SkipMission(MissionCard lCard)
    {
        int lBlueCoins;
        User.Instance.GetSetting("Currency_Gems", out lBlueCoins);
        int lCost = lCard.MissionData.GetSkipCost;
        if (lCost > lBlueCoins)
        {
            // Short of blue coins: the blue coin pack is offered instead, as the ship HUD offers it.
            StoreItem lStoreItem = StoreDataManager.Instance.GetStorefront("Blue Coins").GetStoreItem(0);
            GameController.Instance.ShowBuyNowPopup(lStoreItem, () =>
            {
                lStoreItem.Purchase(lPurchasedItem => { lPurchasedItem.ShowSuccessPopup(null); }, null);
                lStoreItem.LogPurchaseStarted_Location("MissionSkip");
            }, true);
            return;
        }

        User.Instance.SetSettingCloud("Currency_Gems", lBlueCoins - lCost);
        GameController.Instance.UpdateCurrencyUI();
        lCard.MissionData.ForceComplete();
        MissionManager.Instance.SaveMissions();
        // Set up again to redraw it: a complete mission's card hides its skip button.
        lCard.Init(lCard.MissionData, null);
    }
}
