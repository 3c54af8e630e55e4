using UnityEngine;
using ZenveVio;
using EvneDor.Store.Core;

public class NeedMorePopup : UISingletonScreen<NeedMorePopup>
{
	public enum ECurrencyType
    {
        Coins,
        Gems
    }
    
    #region Data
	
    public UISprite m_dialogIcon;

    public UILabel m_title;
    public UILabel m_msg;

    public StoreItemTile m_ProductTile;

    System.Action _retryPurchaseCallback;

    string _currentButtonName;
    ECurrencyType m_CurrencyType;

    #endregion

    #region Init
	
    protected override string m_ScreenName
    {
        get { return "NeedMorePopup"; }
    }

    public override void ShowMenu()
    {
        base.ShowMenu();
    }

    public override void HideMenu()
    {
        base.HideMenu();
	}
	
	
	public void DisplayPanel(ECurrencyType pType, int required, System.Action retryPurchaseCallback)
	{
		string _localisationCurrencyName=string.Empty;
        string _localisationIconName=string.Empty;
        string _currencyHudName=string.Empty;
		
        m_CurrencyType = pType;

		switch(pType)
		{
			case ECurrencyType.Coins:
				_localisationCurrencyName = "Coins";
                _localisationIconName = "Icon_Graphic_Coin";
				_currencyHudName = "Currency_Coins";
				break;
			case ECurrencyType.Gems:
				_localisationCurrencyName = "Gems";
                _localisationIconName = "Icon_Graphic_Gem";
				_currencyHudName = "Currency_Gems";
				break;
		}
        _retryPurchaseCallback = retryPurchaseCallback;

		int lAmount = 0;
		SingletonMonoBehaviour<User>.Instance.GetSetting(_currencyHudName,out lAmount);
		
        //need title
        m_title.text = string.Format(Singleton<LocalisationManager>.Instance.GetLocalisation("Need_More_Title"), Singleton<LocalisationManager>.Instance.GetLocalisation(_localisationCurrencyName));
        m_msg.text = string.Format(Singleton<LocalisationManager>.Instance.GetLocalisation("Need_More_Msg"), Singleton<LocalisationManager>.Instance.GetLocalisation(_localisationCurrencyName), required - lAmount);

        SingletonMonoBehaviour<UI>.Instance.SetSprite(this.m_dialogIcon, _localisationIconName);

        StoreItem bestMatch = null;
        var bestRank = int.MaxValue;
        StoreItem firstItem = null;
        var firstIndex = 0;
#if UNITY_WEBGL
        foreach (var item in Singleton<FFStoreManager>.Instance.FilteredItems)
        {
            if (firstItem == null && item.Enabled)
            {
                firstItem = item;
                firstIndex = item.sortIndex;
            }
            var reward = item.CalculateCurrency(pType == ECurrencyType.Gems ? StoreItem.eCurrencyGroup.Premium : StoreItem.eCurrencyGroup.Standard, 1);
            if (reward <= 0)
            {
                continue;
            }
            var potentialRank = Mathf.CeilToInt(required / reward) * item.sortIndex;
            if (potentialRank < bestRank)
            {
                bestMatch = item;
                bestRank = potentialRank;
            }
        }
#endif
		if (bestMatch == null)
		{
			bestMatch = firstItem;
            _retryPurchaseCallback = null;
		}
        m_ProductTile.Init(bestMatch, "Currency", OnPurchaseSuccess);
        ShowMenu();
	}

    #endregion

    #region Callbacks
    private void OnPurchaseSuccess(StoreItem item)
    {
        if (IsScreenActive)
        {
            HideMenu();
            if (_retryPurchaseCallback != null)
            {
                _retryPurchaseCallback();
            }
        }
    }

    public void ShowStore_Callback()
    {
        CloseMenu();
        switch (m_CurrencyType)
        {
            case ECurrencyType.Coins:
                break;
            case ECurrencyType.Gems:
                break;
        }
        
    }

    #endregion
}
