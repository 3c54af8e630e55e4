/*
 * Base for shop screens: fills the m_storeGrid table according to the chosen tab, wires buy
 * buttons to a store item and a purchase sound, and clears the grid when the screen hides.
 * SelectTab dispatches to the Populate methods, and each of them clears the grid through ResetTab
 * before calling ResetList to reset the layout and scrolling. ShopBaseSingleton adds a lazily
 * found static instance on top of ShopBase.
 */
using UnityEngine;
using System;
using EvneDor.Store.Core;
using EvneDor.MiderelTrollRace2.StoreItems;

public abstract class ShopBase : UIScreen
{
    #region Inspector
    [Header("Global")]
    public UITable m_storeGrid;
    public GameObject m_shopItemPrefab;
    public GameObject m_StoreItemTemplate;
    public GameObject m_storeHeadingPrefab;
    public GameObject m_iapPackTemplate;
    [SerializeField]
    protected UIScrollView m_GridScrollView;
    public string[] m_TieredIAP;
    [Header("China Build")]
    public GameObject m_InfoTabRoot;
    public GameObject m_InfoButton;
    public string[] m_TieredIAPChina;
    public GameObject m_ChinaTelecomButtonsRoot;

    [Header("Sounds")]
    public AudioClip m_coinsSpendSound;
    public AudioClip m_gemsSpendSound;
    public AudioClip m_iapSpendSound;

    #endregion Inspector

    /// <summary>
    /// Invoked with this screen when it hides, before the grid is emptied.
    /// </summary>
    public Action<ShopBase> OnHidden;

    public const string kTag_ShopTag_Coins = "ShopTab_Coins";
    public const string kTag_ShopTag_Gems = "ShopTab_Gems";

    protected ETabs m_CurrentTab = ETabs.None;
    /// <summary>
    /// When true, the shop was entered through the restore panel, and ShowMenu_InvokeNextFrame
    /// leaves the centre-on-child components enabled.
    /// </summary>
    protected bool m_RestorePanel = false;

    public enum ETabs
    {
        Boosts,
        CurrencyCoins,
        CurrencyGems,
        Info,

        None,
    }

    #region UIScreen
    public override void ShowMenu()
    {
        base.ShowMenu();
    }

    public override void ShowMenu_InvokeNextFrame()
    {
        base.ShowMenu_InvokeNextFrame();

        //Do not disable the centre-on-child if the user entered the shop via the 'restore' panel
        if(m_RestorePanel == true)
            return;

        // Includes inactive children because of the true argument, so centring is also disabled on
        // tabs that are currently hidden.
        UICenterOnChild[] centreOnChild = GetComponentsInChildren<UICenterOnChild>(true);
        for(int i = 0; i < centreOnChild.Length; ++i)
            centreOnChild[i].enabled = false;
    }

    public override void Start()
    {
        base.Start();
    }

    void DestroyTabButton(GameObject lRoot)
    {
        if (lRoot)
        {
            // Unity's Destroy only takes effect at the end of the frame, so the object is
            // unparented first to drop it from its parent's children straight away.
            lRoot.transform.parent = null;
            Destroy(lRoot);
        }
    }

    public override void HideMenu()
    {
        base.HideMenu();
        if (OnHidden != null)
        {
            OnHidden(this);
        }

        if(m_storeGrid)
            Generic.DestroyChildren(m_storeGrid.gameObject);
    }
    #endregion UIScreen
    #region Tabs

    protected virtual void SelectTab(ETabs tab, bool forceRebuild = false)
    {
        // A tab is only rebuilt when it changes, unless forceRebuild is set; ETabs.None matches no
        // case and only records the current tab.
        if (m_CurrentTab != tab || forceRebuild == true)
        {

            switch (tab)
            {
                case ETabs.Boosts:
                    PopulateBoostsTab(m_storeGrid);
                    break;

                case ETabs.CurrencyCoins:
                case ETabs.CurrencyGems:
                    // Coins and Gems show the same view: the first call clears the grid
                    // (lClearItems true) and the second adds to it without clearing.
                    PopulateShopTab(m_storeGrid, true, ShopBase.kTag_ShopTag_Gems);
                    PopulateShopTab(m_storeGrid, false, ShopBase.kTag_ShopTag_Coins);
                    break;

                case ETabs.Info:
                    PopulateInfoTab(m_storeGrid);
                    break;
            }

            m_CurrentTab = tab;
        }
    }

    private void ResetTab()
    {
        Generic.DestroyChildren(m_storeGrid.gameObject);

        if (m_InfoTabRoot)
        {
            m_InfoTabRoot.SetActive(false);
        }
    }

    private void PopulateInfoTab(UITable lStoreGrid)
    {
        ResetTab();

        // The China Telecom buttons are shown only when the reported operator is exactly
        // "ChinaTelecom".
        bool bIsChina = SingletonMonoBehaviour<WelsaNoSDKHelper>.Instance.GetOperator() == "ChinaTelecom";
        m_ChinaTelecomButtonsRoot.SetActive(bIsChina);

        m_InfoTabRoot.SetActive(true);     
    }

    private void PopulateShopTab(UITable lStoreGrid, bool lClearItems, params string[] lAnyShopTag)
    {
        if (lClearItems)
        {
            ResetTab();
        }

        ResetList(lStoreGrid);
    }
        
    public void PopulateBoostsTab(UITable lStoreGrid)
    {
        ResetTab();
        ResetList(lStoreGrid);
    }

    #endregion Tabs
    #region Helpers
    /// <summary>
    /// Lays out the table again, then, if it has an FFGrid, resets its scroll position and starts a
    /// new list.
    /// </summary>
    private void ResetList(UITable lStoreGrid)
    {
        lStoreGrid.Reposition();

        FFGrid lTableFFGrid = lStoreGrid.GetComponent<FFGrid>();
        if(lTableFFGrid != null)
        {
            lTableFFGrid.ResetPosition();
            lTableFFGrid.NewList();
        }
    }

    private void SetupTitle(GameObject lPrefab, string itemName)
    {
        // The copy is moved to the grid's layer so it matches its siblings; its name is "Upgrades"
        // followed by the item name, and its label shows the localised item name.
        GameObject lTitle = (GameObject)Instantiate(lPrefab);
        UIUtil.SetLayerRecursive(lTitle, m_storeGrid.transform.gameObject.layer);
        lTitle.name = string.Format("Upgrades{0}", itemName);
        Transform lTitleTransform = lTitle.transform;
        Generic.ObjectAttach(lTitleTransform, m_storeGrid.transform);

        UILabel lLabelToSet = lTitle.GetComponentInChildren<UILabel>();
        lLabelToSet.text = ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(itemName);
    }

    public void SetupBuyButtonFull(UIButton lButtonRoot, StoreItem lStoreItem, string lStoreFrontName, PriceRewardLabel lPriceLabel = null)
    {
        if (lButtonRoot == null)
        {
            return;
        }

        // An existing first click target and method are kept, with PurchaseCallback as the
        // fallback; in both cases the store item is passed as the first argument.
        EventDelegate ed = null;
        if (lButtonRoot.onClick == null || lButtonRoot.onClick.Count == 0)
        {
            ed = new EventDelegate(this, "PurchaseCallback");
        }
        else
        {
            ed = new EventDelegate(lButtonRoot.onClick[0].target, lButtonRoot.onClick[0].methodName);
        }

        ed.parameters[0].value = lStoreItem;

        // Replaces the whole click list, so the button ends up with exactly one delegate and any
        // others are dropped.
        lButtonRoot.onClick = new System.Collections.Generic.List<EventDelegate>();
        lButtonRoot.onClick.Add(ed);

        SetupBuyButtonSounds(lButtonRoot, lStoreItem);

        if (lPriceLabel != null)
        {
            lPriceLabel.SetFromItem(lStoreItem);
        }
    }

    public void SetupBuyButtonSounds(UIButton lButtonRoot, StoreItem lStoreItem)
    {
        if (lButtonRoot == null)
        {
            return;
        }

        // The clip is chosen from the type of the first cost; if it matches none of the three cost
        // types, the clip is left unchanged.
        UIPlaySound lUIPlaySound = lButtonRoot.GetComponentInChildren<UIPlaySound>();
        if (lUIPlaySound != null)
        {
            if (lStoreItem.Costs[0] is CoinPackage)
            {
                lUIPlaySound.audioClip = m_coinsSpendSound;
            }
            else if (lStoreItem.Costs[0] is GemPackage)
            {
                lUIPlaySound.audioClip = m_gemsSpendSound;
            }
            else if (lStoreItem.Costs[0] is InAppPurchaseCost)
            {
                lUIPlaySound.audioClip = m_iapSpendSound;
            }
        }
    }
    #endregion Helpers

    #region Callbacks
    public void PurchaseCallback(StoreItem lItem)
    {
    }

    public virtual void OnMoreInfo()
    {
        UISingletonScreen<DisclaimerPopup>.Instance.ShowMenu();
    }


    public virtual void OnMoreGamez()
    {
    }

    private void OnPurchaseComplete(StoreItem lItem)
    {
    }
    #endregion Callbacks

    #region Create Items
    private StoreItemTile _CreateTile(GameObject lPrefab, StoreItem lStoreItem, string itemName, string lNamePrefix, UITable lStoreGrid)
    {
        GameObject lTile = null;
        Transform lTileTransform = null;
            
        // With a prefab, a new tile is created and attached; without one, an existing child with
        // the same name is looked up. The name comes from lNamePrefix formatted with the item id
        // (for example "Item_{0}" and id 7 give "Item_7"), or from itemName when there is no item.
        if (lPrefab != null)
        {
            lTile = (GameObject)Instantiate(lPrefab);
            UIUtil.SetLayerRecursive(lTile, lStoreGrid.transform.gameObject.layer);

            if (lStoreItem != null)
            {
                lTile.name = string.Format(lNamePrefix, lStoreItem.ItemId);
            }
            else
            {
                lTile.name = itemName;
            }
            lTileTransform = lTile.transform;
            Generic.ObjectAttach(lTileTransform, lStoreGrid.transform);
        }
        else
        {
            if (lStoreItem != null)
            {
                lTileTransform = lStoreGrid.transform.Find(string.Format(lNamePrefix, lStoreItem.ItemId));
            }
            else
            {
                lTileTransform = lStoreGrid.transform.Find(itemName);
            }
            if (lTileTransform != null)
            {
                lTile = lTileTransform.gameObject;
            }
        }

        // Returns null when no prefab was given and no matching child exists.
        if (lTile != null)
        {
            lTile.SetActive(true);
            return lTile.GetComponent<StoreItemTile>();
        }
        else
        {
            return null;
        }
    }
    #endregion Create Items
}

/// <summary>
/// Gives each shop subclass a static Instance; T is expected to be that subclass.
/// </summary>
public class ShopBaseSingleton<T> : ShopBase where T : class
{
    private static T m_Instance;
    protected GameObject m_GameObject;
    protected Transform m_Transform;

    public ShopBaseSingleton()
    {
    }

    public static T Instance
    {
        get
        {
            // The cast makes the check use Unity's null test, which also treats a destroyed object
            // as null. In that case the first T found under the UI singleton's parent, inactive
            // objects included, is taken.
            if ((m_Instance as UnityEngine.Object) == null)
            {
                T[] lTypes = SingletonMonoBehaviour<UI>.Instance.transform.parent.GetComponentsInChildren<T>(true);
                m_Instance = lTypes[0];
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Called when an instance awakes in the game (even if the derived class is disabled).
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // A second copy keeps the first as the instance, logs a warning and skips the rest of its
        // setup.
        if((m_Instance as UnityEngine.Object) != null && (this as T) != m_Instance)
        {
            Debug.LogWarning(string.Format("[Singleton]{0}.Awake DEFINED", GetType().Name));
            return;
        }
        m_Instance = this as T;
        m_Transform = transform;
        m_GameObject = gameObject;

        // Only root objects are kept across scene loads, as Unity applies DontDestroyOnLoad to
        // root GameObjects.
        if(m_Transform.parent == null)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
