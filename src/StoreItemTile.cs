/*
 * Builds and drives one store tile from a StoreItem. Init stores the item, the store front name
 * and the purchase callback, shows a "popular" marker taken from an ObjectTagRewardPackage tag,
 * and picks a presentation that turns on either the expandable or the non-expandable layout and
 * records m_Type. Facebook and sponsored-video tiles skip Init and use their own setup methods.
 * m_Type later selects what BuyButtonPressed and RefreshDisplay do. All tiles share the static
 * m_OpenTile, so only one tile is open at a time, and Toggle closes the previous tile before
 * opening another.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using EvneDor.Store.Core;
using EvneDor.MiderelTrollRace2.StoreItems;
using ZenveVio;
using UnityEngine;

public class StoreItemTile : MonoBehaviour
{
	// -------------------------------------------------- TYPE

	private enum TileType
	{
		IAP,
		Boost,
		Upgrade,
		Currency,
		Facebook,
		SponsoredVideo
	}

	// -------------------------------------------------- INIT

	[Header("-= Modes / Triggers =-")]
	[SerializeField] private ExpandableLayout m_ExpandableGroup;
	[SerializeField] private NonExpandableLayout m_NonExpandableGroup;
	[SerializeField] private GameObject m_Popular;

	[Header("-= Expansion =-")]
	[SerializeField] private UIButton[] m_DisableIfClosed;
	[SerializeField] private List<EventDelegate> m_OnOpen;
	[SerializeField] private List<EventDelegate> m_OnClose;

	[Header("-= Earning Colours =-")]
	[SerializeField] private Color m_SkateboardColour;
	[SerializeField] private Color m_GemColour;
	[SerializeField] private Color m_CoinColour;
	[SerializeField] private Color m_ScoreBoostColour;
	[SerializeField] private Color m_MiderelColour;

	private UIDragScrollView m_DragScrollView;

	private TileType m_Type;

	private int m_UpgradeLevel;
	private EvneDor.Store.Core.StoreItem m_StoreItem;
	private string m_StoreFront;

	// -------------------------------------------------- DATA / STATE

	private static StoreItemTile m_OpenTile;
	private static int m_HackyClickStopper;

	public EvneDor.Store.Core.StoreItem StoreItem
	{
		get { return m_StoreItem; }
	}

	public bool IsOpen
	{
		get
		{
			if (m_OpenTile == this)
			{
				return true;
			}

			return false;
		}
	}

	// -------------------------------------------------- PURCHASING

	public delegate void PurchaseCallback(StoreItem item);

	private PurchaseCallback m_PurchaseCallback;

	// -------------------------------------------------- DESCRIPTIONS

	public StoreItemTile()
	{
		m_LongDescriptionMapping = new Dictionary<string, string>
		{
			{"LongStoreDescription_BoostStart_1", "LongStoreDescription_StartBoost"}
		};

		m_NameMapping = new Dictionary<string, string>
		{
			{"Store_MysteryBox0", "Store_t0_Chest"},
			{"Store_MysteryBox1", "Store_t1_Chest"},
			{"Store_MysteryBox2", "Store_t2_Chest"},
			{"Store_MysteryBox3", "Store_t3_Chest"}
		};
	}

	private Dictionary<string, string> m_LongDescriptionMapping;
	private Dictionary<string, string> m_NameMapping;

	// -------------------------------------------------- Initialisation

	public void Init(EvneDor.Store.Core.StoreItem lStoreItem, string lStoreFront, PurchaseCallback lPurchaseCallback)
	{
		m_StoreItem = lStoreItem;
		m_StoreFront = lStoreFront;
		m_PurchaseCallback = lPurchaseCallback;

		// Display popular box if tile is popular.
		ObjectTagRewardPackage lItemReward = null;

		// GetType equality matches only the exact ObjectTagRewardPackage type, not subclasses, and
		// takes the first such reward.
		if (lStoreItem.Rewards.Any(i => i.GetType() == typeof(ObjectTagRewardPackage)))
		{
			lItemReward = lStoreItem.Rewards.First(i => i.GetType() == typeof(ObjectTagRewardPackage)) as ObjectTagRewardPackage;
		}

		if (lItemReward != null && lItemReward.decryptedTag == "popular" && m_Popular != null)
		{
			m_Popular.SetActive(true);
		}

		if ((lItemReward != null && lItemReward.decryptedTag == "Tutorial") || (_HasCost(lStoreItem) && lStoreItem.Costs[0] is InAppPurchaseCost))
		{
			_SetupAsIAP();
		}
		else if (m_StoreFront.Equals("Currency"))
		{
			_SetupAsCurrency();
		}
		else if (m_StoreFront.Equals("Boosts"))
		{
			_SetupAsBoost();
		}
		else if (m_StoreFront.Equals("Upgrades"))
		{
			m_UpgradeLevel = -1;
			// The saved level is read from the user setting "Upgrade_<item name>".
			SingletonMonoBehaviour<User>.Instance.GetSetting(string.Format("Upgrade_{0}", m_StoreItem.ClientStoreItem.Name), out m_UpgradeLevel);
			_SetupAsUpgrade(m_UpgradeLevel);
		}
	}

	/// <summary>
	/// A Facebook tile has no store item; pressing its buy button starts a login (see
	/// BuyButtonPressed).
	/// </summary>
	public void InitAsFacebook()
	{
		m_ExpandableGroup.gameObject.SetActive(false);
		m_NonExpandableGroup.gameObject.SetActive(true);

		m_NonExpandableGroup.SetIconCount(string.Empty);

		m_Type = TileType.Facebook;
	}

	public void InitAsSponsoredVideo()
	{
		m_ExpandableGroup.gameObject.SetActive(false);
		m_NonExpandableGroup.gameObject.SetActive(true);

		m_NonExpandableGroup.SetIconCount(string.Empty);

		m_Type = TileType.SponsoredVideo;
	}

	// -------------------------------------------------- DRAGGING

	// Updates the drag scroll view to use the correct scroll view.
	public void SetDragControl(UIScrollView lScrollView)
	{
		UIDragScrollView[] lDragViews = GetComponentsInChildren<UIDragScrollView>();
		for (int i = 0; i < lDragViews.Length; ++i)
		{
			lDragViews[i].scrollView = lScrollView;
		}
	}

	// -------------------------------------------------- SETUP

	private void _SetupAsIAP()
	{
		m_ExpandableGroup.gameObject.SetActive(false);
		m_NonExpandableGroup.gameObject.SetActive(true);

		m_NonExpandableGroup.SetupIAP(
			Singleton<LocalisationManager>.Instance.GetLocalisation(string.Format("Store_{0}", m_StoreItem.ClientStoreItem.Name)),
			_GetRegularDescritpion(m_StoreItem, m_StoreItem.ClientStoreItem.Name),
			DoBonus(),
			m_StoreItem.GetSpriteName(), m_StoreItem, m_StoreFront);

		m_Type = TileType.IAP;
	}

	private void _SetupAsCurrency()
	{
		m_ExpandableGroup.gameObject.SetActive(false);
		m_NonExpandableGroup.gameObject.SetActive(true);

		m_NonExpandableGroup.SetupCurrency(
			Singleton<LocalisationManager>.Instance.GetLocalisation(string.Format("Store_{0}", m_StoreItem.ClientStoreItem.Name)),
			_GetRegularDescritpion(m_StoreItem, m_StoreItem.ClientStoreItem.Name),
			DoBonus(),
			m_StoreItem.GetSpriteName(), m_StoreItem, m_StoreFront);

		m_Type = TileType.IAP;
	}


	private string DoBonus()
	{
		string curText = string.Empty;

		int Bonus = 0;
		int Reward = 0;

		for (int i = 0; i < m_StoreItem.Rewards.Length; i++)
		{
			StoreRewardPackage ThisReward = m_StoreItem.Rewards[i];
			if (ThisReward is CoinRewardPackage)
			{
				CoinRewardPackage CoinReward = ThisReward as CoinRewardPackage;
				Bonus = CoinReward.decryptedCoins;
			}
			else if (ThisReward is GemRewardPackage)
			{
				GemRewardPackage GemReward = ThisReward as GemRewardPackage;
				Bonus = GemReward.decryptedGems;
			}
			else if (ThisReward is GenericRewardPackage)
			{
				GenericRewardPackage GenericReward = ThisReward as GenericRewardPackage;
				Reward = GenericReward.decryptedCount;
			}
		}

		if (Bonus > 0 && Reward > 0)
			Bonus -= Reward;

		return curText;
	}

	/// <summary>
	/// Mystery boxes are recognised by the sprite prefix "Icon_Mystery" and get the reward-based
	/// description as their popular reason; other boosts get an empty one. For example, the item
	/// "BoostStart_1" builds "LongStoreDescription_BoostStart_1", which the map turns into
	/// "LongStoreDescription_StartBoost".
	/// </summary>
	private void _SetupAsBoost()
	{
		m_ExpandableGroup.gameObject.SetActive(true);
		m_NonExpandableGroup.gameObject.SetActive(false);

		bool isMystery = m_StoreItem.GetSpriteName().StartsWith("Icon_Mystery");

		string longDesc = string.Format("LongStoreDescription_{0}", m_StoreItem.ClientStoreItem.Name);
		string desc = string.Format("Store_{0}", m_StoreItem.ClientStoreItem.Name);
		string popularReason = string.Empty;

		if (m_NameMapping.ContainsKey(desc))
		{
			desc = m_NameMapping[desc];
		}

		if (m_LongDescriptionMapping.ContainsKey(longDesc))
		{
			longDesc = m_LongDescriptionMapping[longDesc];
		}

		if (isMystery)
		{
			popularReason = _GetRegularDescritpion(m_StoreItem, m_StoreItem.ClientStoreItem.Name);
		}

		m_ExpandableGroup.Setup(Singleton<LocalisationManager>.Instance.GetLocalisation(desc), popularReason, Singleton<LocalisationManager>.Instance.GetLocalisation(longDesc), m_StoreItem.GetSpriteName(), m_StoreItem);
		m_ExpandableGroup.SetIconCount(string.Empty);

		m_Type = TileType.Boost;
	}

	/// <summary>
	/// Switches to the expandable layout and clears the icon count. The level itself is shown by
	/// RefreshDisplay through SetUpgradeLevel.
	/// </summary>
	private void _SetupAsUpgrade(int lCurrentLevel)
	{
		m_ExpandableGroup.gameObject.SetActive(true);
		m_NonExpandableGroup.gameObject.SetActive(false);

		m_ExpandableGroup.SetIconCount(string.Empty);
		m_Type = TileType.Upgrade;
	}

	/// <summary>
	/// IAP, Boost and Upgrade tiles do nothing here. After a successful Facebook login the tile
	/// destroys itself, and Unity's overloaded null test skips this if the tile was destroyed while
	/// the login was pending.
	/// </summary>
	public void BuyButtonPressed(StoreItem lStoreItem)
	{
		switch (m_Type)
		{
		case TileType.IAP:
		case TileType.Boost:
		case TileType.Upgrade:
			break;

		case TileType.Facebook:
			SingletonMonoBehaviour<MiderelFacebookMgr>.Instance.BeginFacebookLogin(delegate (bool lSuccess)
			{
				if (lSuccess && gameObject != null)
				{
					Destroy(gameObject);
				}
			});

			break;

		case TileType.SponsoredVideo:
			ShowVideoAd();
			break;
		}
	}

	public void ExtraButtonPressed()
	{
		Debug.Log("ExtraButtonPressed");

		if (m_StoreItem != null)
		{
			UISingletonScreen<FacebookUpsellPopup>.Instance.ShowMenu();
		}
		else if (m_Type == TileType.Facebook)
		{
			UISingletonScreen<FacebookUpsellPopup>.Instance.ShowMenu();
		}
	}

	/// <summary>
	/// Refreshes every tile under the same parent, this one included, and only then reports the
	/// stored item to the callback.
	/// </summary>
	private void _OnPurchaseSuccess(StoreItem lStoreItem)
	{
		// Check which items in the store should be hidden.
		if (transform != null && transform.parent != null)
		{
			StoreItemTile[] lOtherTiles = transform.parent.GetComponentsInChildren<StoreItemTile>();
			if (lOtherTiles != null)
			{
				for (int i = 0; i < lOtherTiles.Length; ++i)
				{
					lOtherTiles[i].RefreshDisplay();
				}
			}
		}

		if (m_PurchaseCallback != null)
		{
			m_PurchaseCallback(m_StoreItem);
		}
	}

	/// <summary>
	/// An IAP item that is not consumable and already bought loses its buy button. An upgrade
	/// rereads its saved level, shows it, then runs Init again to rebuild the tile.
	/// </summary>
	private void RefreshDisplay()
	{
		switch (m_Type)
		{
		case TileType.IAP:
			if (m_StoreItem != null)
			{
				if (!m_StoreItem.Consumable && SingletonMonoBehaviour<User>.Instance.CheckPurchase(m_StoreItem.ClientStoreItem.ItemId))
				{
					m_NonExpandableGroup.SetBuyButtonVisible(false);
				}
			}
			break;

		case TileType.Boost:
			break;

		case TileType.Upgrade:
			SingletonMonoBehaviour<User>.Instance.GetSetting(string.Format("Upgrade_{0}", m_StoreItem.ClientStoreItem.Name), out m_UpgradeLevel);
			m_ExpandableGroup.SetUpgradeLevel(true, m_UpgradeLevel);
			Init(m_StoreItem, m_StoreFront, null);
			break;
		}
	}

	/// <summary>
	/// An advert plays only when the MENU_OFFERS sector is available; otherwise an error message is
	/// shown.
	/// </summary>
	public void ShowVideoAd()
	{
		if (SingletonMonoBehaviour<MiderelAdverts>.Instance.IsAdSectorAvailable(MiderelAdverts.AdSector.MENU_OFFERS))
        {
            SingletonMonoBehaviour<MiderelAdverts>.Instance.DisplayAdvert(MiderelAdverts.AdSector.MENU_OFFERS, AdDisplayCallback);
        }

        else
        {
            UISingletonScreen<Message>.Instance.DisplaySimpleMessage(Singleton<LocalisationManager>.Instance.GetLocalisation("Error_Title"), Singleton<LocalisationManager>.Instance.GetLocalisation("NoAd"), null);
        }
	}

    /// <summary>
    /// Any result other than OK shows the error message. Either way the tile is reset as a
    /// sponsored-video tile.
    /// </summary>
    private void AdDisplayCallback(BrivaRo.Adverts.AdvertDisplayResult obj)
    {
        if (obj != BrivaRo.Adverts.AdvertDisplayResult.OK)
        {
            UISingletonScreen<Message>.Instance.DisplaySimpleMessage(
                Singleton<LocalisationManager>.Instance.GetLocalisation("Error_Title"),
                Singleton<LocalisationManager>.Instance.GetLocalisation("NoAd"), null);
        }

        InitAsSponsoredVideo();
    }

    // Return amount of item received from buying this package
    private int _GetRewardCount()
	{
		// There should only ever be 1 Generic reward per pack at this point
		if ( m_StoreItem != null )
		{
			for (int lRewardIndex = 0; lRewardIndex < m_StoreItem.Rewards.Length; ++lRewardIndex)
			{
				if (m_StoreItem.Rewards[lRewardIndex] is GenericRewardPackage)
				{
					return (m_StoreItem.Rewards[lRewardIndex] as GenericRewardPackage).decryptedCount;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// An explicit "Store_&lt;name&gt;_Description" text wins. Otherwise the reward texts are
	/// joined in order. For coins 1000 and gems 50: i=0 uses "{0}{1}" to give the coin text alone,
	/// and i=1 is the last item, so the "Store_JoinWord" format joins the two. Middle items use
	/// "{0}, {1}". A single item uses "{0}{1}" because the last-item rule needs more than one item.
	/// Store_JoinWord must hold the {0} and {1} placeholders.
	/// </summary>
	private string _GetRegularDescritpion(StoreItem lItem, string lItemName)
	{
		if (Singleton<LocalisationManager>.Instance.HasLocalisation(string.Format("Store_{0}_Description", lItemName)))
		{
			return Singleton<LocalisationManager>.Instance.GetLocalisation(string.Format("Store_{0}_Description", lItemName));
		}

		string packageText = string.Empty;

		// Matches exact types only, so subclasses and all other reward kinds are left out.
		StoreRewardPackage[] items = lItem.Rewards.Where(r => 
			r.GetType() == typeof(CoinRewardPackage) || 
			r.GetType() == typeof(GemRewardPackage) || 
			r.GetType() == typeof(SkateboardRewardPackage) ||
			r.GetType() == typeof(BoostStartRewardPackage)).ToArray();

        for (int i = 0; i < items.Length; i++)
        {
            string joinString = "{0}, {1}";

            if (items.Length > 1 && i == items.Length - 1)
            {
                joinString = Singleton<LocalisationManager>.Instance.GetLocalisation("Store_JoinWord");
            }
            else if (i == 0)
            {
                joinString = "{0}{1}";
            }

            string lDesc = string.Empty;

            if (items[i] is CoinRewardPackage)
			{
				CoinRewardPackage CoinReward = items[i] as CoinRewardPackage;
				// Coin and gem texts join the running text like the other rewards.
				packageText = string.Format(joinString, packageText, string.Format(Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.IAP_Reward_Coins), string.Format("{0:n0}", CoinReward.decryptedCoins)));
			}

			else if (items[i] is GemRewardPackage)
			{
				GemRewardPackage GemReward = items[i] as GemRewardPackage;
				packageText = string.Format(joinString, packageText, string.Format(Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.IAP_Reward_Gems), string.Format("{0:n0}", GemReward.decryptedGems)));
			}

            else
            {
                if (items[i] is BoostStartRewardPackage)
                {
                    BoostStartRewardPackage BoostReward = items[i] as BoostStartRewardPackage;
                    // "{0:n0}" adds group separators (1200 becomes "1,200" in English cultures),
                    // and the boost name uses the plural form for that count.
                    lDesc = string.Format(Singleton<LocalisationManager>.Instance.GetLocalisation("MysteryBox_Prize"), string.Format("{0:n0}", BoostReward.decryptedCount), Singleton<LocalisationManager>.Instance.GetLocalisationPlural("MysteryBox_StartBoost", BoostReward.decryptedCount));
                }

                packageText = string.Format(joinString, packageText, lDesc);
            }
		}

        return packageText;
	}

	/// <summary>
	/// Localised text containing "MISSING" is treated as absent and becomes empty.
	/// </summary>
	private string _GetLongDescription(StoreItem lItem, string lItemName)
	{
		string desc = Singleton<LocalisationManager>.Instance.GetLocalisation(string.Format("LongStoreDescription_{0}", m_StoreItem.ClientStoreItem.Name));

		if (desc.Contains("MISSING"))
		{
			desc = string.Empty;
		}

		return desc ?? string.Empty;
	}

	/// <summary>
	/// True only for a non-null item with at least one cost; Init reads Costs[0] only after this
	/// check.
	/// </summary>
	private bool _HasCost(StoreItem lStoreItem)
	{
		return lStoreItem != null && lStoreItem.Costs != null && lStoreItem.Costs.Length > 0;
	}

	/// <summary>
	/// Uses the name's prefix before the first underscore. For example, "BoostStart_1" gives
	/// "BoostStart", which returns the count in m_BoostStarts; any other prefix returns empty.
	/// </summary>
	protected string _GetAmount()
	{
		if (m_StoreItem == null)
		{
			return string.Empty;
		}

		switch (m_StoreItem.ClientStoreItem.Name.Split('_')[0])
		{
		// Start boost
		case "BoostStart":
			return SingletonMonoBehaviour<UI>.Instance.m_BoostStarts.ToString();

		// Score boost
		case "BoostScore":
			return SingletonMonoBehaviour<UI>.Instance.m_BoostsScore.ToString();

		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// When tile A is open and B toggles, B first calls A.Toggle(). That clears m_OpenTile and runs
	/// A's close events, so B then finds no open tile and opens. Toggling the open tile again
	/// closes it.
	/// </summary>
	public void Toggle()
	{
		if (m_OpenTile != null && m_OpenTile != this)
		{
			m_OpenTile.Toggle();
		}

		// Check which toggle mode to use.
		if (m_OpenTile == null)
		{
			m_OpenTile = this;
		}
		else if (m_OpenTile == this)
		{
			m_OpenTile = null;
		}

		// Each button's enabled flag and collider follow IsOpen. The state is reset to Normal
		// instantly so no pressed or hover tint remains.
		for (int i = 0; i < m_DisableIfClosed.Length; ++i)
		{
			m_DisableIfClosed[i].enabled = IsOpen;
			m_DisableIfClosed[i].SetState(UIButtonColor.State.Normal, true);
			m_DisableIfClosed[i].GetComponent<BoxCollider2D>().enabled = IsOpen;
		}

		// The open or close events run after the buttons are updated.
		if ( !IsOpen )
			EventDelegate.Execute(m_OnClose);
		else
			EventDelegate.Execute(m_OnOpen);
	}

	/// <summary>
	/// Forwards to both layouts so the button follows the request whichever layout is active.
	/// </summary>
	public void SetBuyButtonVisible(bool lVisible)
	{
		m_ExpandableGroup.SetBuyButtonVisible(lVisible);
		m_NonExpandableGroup.SetBuyButtonVisible(lVisible);
	}
}
