/*
 * Pauses the game and shows a store tile so the player can buy gems to continue. The ShowMenu
 * overload stores a purchase delegate and a close callback, saves Time.timeScale and sets it to
 * zero, then prepares the tile before the screen is shown. HideMenu restores the saved time scale
 * and reports a cancel to any delegate still held. A completed purchase reports success and clears
 * the delegate before hiding, so that hide does not also report a cancel.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using EvneDor;
using EvneDor.MiderelTrollRace2.SubPackages;
using EvneDor.MiderelTrollRace2.Users;
using EvneDor.Store.Core;
using BrivaRo;
using BrivaRo.Store;
using P2T;
using System;
using UnityEngine;

public class SaveMeGemsPopup : UISingletonScreen<SaveMeGemsPopup>
{
	public GameObject friendChase;
	public UILabel description;
	public UILabel descriptionTwo;
    public StoreItemTile m_ProductTile;

    /// <summary>
    /// Receives the popup's outcome. Each delegate stored by ShowMenu gets at most one call,
    /// because both paths clear it after calling.
    /// </summary>
    public interface IPurchaseDelegate
    {
        void OnPurchased();
        void OnCancelled();
    }

    protected override string m_ScreenName
    {
        get 
        {
            return "SaveMeGemsInternal";
        }
    }

    public delegate void VoidCallback();
	StoreItem _storeItem;
	/// <summary>
	/// Time scale in effect before the popup opened; HideMenu restores it.
	/// </summary>
	float lastTimeScale;
	int _required;
    bool purchasePending = false;
    VoidCallback m_CloseCallback;
    IPurchaseDelegate purchaseDelegate = null;

    public override void ShowMenu()
    {
        base.ShowMenu();
        // Cleared on every show, including through the overload below.
        purchasePending = false;
    }

    /// <summary>
    /// Show the menu to let the user purchase some gems with which to save themselves!
    /// </summary>
    public void ShowMenu(int cost, IPurchaseDelegate gemPurchaseDelegate,  VoidCallback lReturnCallback)
    {
        purchaseDelegate = gemPurchaseDelegate;
        m_CloseCallback = lReturnCallback;
        // The current scale is saved before it is set to zero, so HideMenu can restore it.
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0;
        
        _required = cost;
        // The tile is initialised before the screen is shown.
        FindProduct();
		DisplayProduct();
		ShowMenu();
	}


    public override void HideMenu()
    {
		base.HideMenu();
        Time.timeScale = lastTimeScale;
        if(purchaseDelegate != null)
        {
            purchaseDelegate.OnCancelled();
            purchaseDelegate = null;
        }
    }

	void FindProduct()
	{
		int closestDiff = Int32.MaxValue;

        int gemCount;
        User.Instance.GetSetting("Currency_Gems", out gemCount);

        // Logs an error and stops when no store item is held.
        if(_storeItem == null)
        {
            Debug.LogError("Couldn't find any GemRewardPackages in store for saveme");
            return;
        }
    }

    private void DisplayProduct()
    {
        // The tile is initialised with the "Currency" category and calls Instance_PurchaseComplete
        // when a purchase finishes.
        m_ProductTile.Init(_storeItem, "Currency", Instance_PurchaseComplete);
    }

    private void Instance_PurchaseComplete(StoreItem item)
    {
        Debug.Log("Instance_PurchaseComplete");
        // A completion that arrives after the screen has closed is ignored. The delegate is
        // cleared before HideMenu so no cancel is reported.
        if (IsScreenActive)
        {
            purchaseDelegate.OnPurchased();    
            purchaseDelegate = null;
            HideMenu();
        }
    }
    
    public void ShowStore_Callback()
    {
        CloseMenu();
    }
}
