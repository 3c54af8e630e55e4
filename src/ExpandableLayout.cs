/*
 * Fills one store entry's widgets from values passed in by the caller: name, descriptions, icon,
 * price, upgrade bar and buttons. Both Setup overloads read the price from the item's first cost,
 * then call SetItem, SetCost and SetUpgradeLevel in turn. The plain overload hides the upgrade
 * bar. The upgrade overload lights the bar and hides the price once the item is maxed out. The lit
 * segments are the only stored level, and GetUpgradeLevel counts them back.
 */
using UnityEngine;
using EvneDor.Store.Core;
using EvneDor.MiderelTrollRace2.StoreItems;

public class ExpandableLayout : MonoBehaviour 
{
	[Header("-= Item Labels =-")]
	[SerializeField]
	private UILabel m_NameLabel;
	[SerializeField]
	private UILabel m_ShortDescription;
	[SerializeField]
	private UILabel m_LongDescription;

	[Header("-= Item Icon + Cost =-")]
	[SerializeField]
	private UISprite m_IconSprite;
	[SerializeField]
	private UILabel m_IconCountLabel;
	[SerializeField]
	private PriceRewardLabel m_Cost;

	[Header("-= Upgrade Bar =-")]
	[SerializeField]
	private GameObject m_UpgradeBar;
	[SerializeField]
	private GameObject[] m_UpgradeSegments;

	[Header("-= Expanded Buttons =-")]
	[SerializeField]
	private GameObject m_PrimaryButton;
	[SerializeField]
	private UILabel m_PrimaryButtonLabel;
	[SerializeField]
	private UISprite m_PrimaryButtonColour;
	[SerializeField]
	private GameObject m_SecondaryButton;
	[SerializeField]
	private UILabel m_SecondaryButtonLabel;

	public void Setup (	string lName,
						string lShortDesc,
						string lLongDesc,
						string lSpriteName,
						StoreItem lStoreItem)
	{
		PriceRewardLabel.PriceRewardType lType;
		int lCost;

		// Only the first cost is read: a gem package prices the entry in gems, and anything else
		// is read as a coin package.
		if (lStoreItem.Costs[0] as GemPackage != null)
		{
			lType = PriceRewardLabel.PriceRewardType.Gems;
			lCost = (lStoreItem.Costs[0] as GemPackage).decryptedGems;
		}
		else
		{
			lType = PriceRewardLabel.PriceRewardType.Coins;
			lCost = (lStoreItem.Costs[0] as CoinPackage).decryptedCoins;
		}
		
		SetItem(lName, lShortDesc, lLongDesc, lSpriteName);
		SetCost(lType, lCost);
		SetUpgradeLevel(false, 0);
	}

	public void Setup (	string lName,
						int lUpgradeLevel,
						string lDescription,
						string lSpriteName,
						StoreItem lStoreItem,
						bool lMaxedOut)
	{
		PriceRewardLabel.PriceRewardType lType;
		int lCost;

		if (lStoreItem.Costs[0] as GemPackage != null)
		{
			lType = PriceRewardLabel.PriceRewardType.Gems;
			lCost = (lStoreItem.Costs[0] as GemPackage).decryptedGems;
		}
		else
		{
			lType = PriceRewardLabel.PriceRewardType.Coins;
			lCost = (lStoreItem.Costs[0] as CoinPackage).decryptedCoins;
		}

		// For a maxed-out item the cost becomes -1, which SetCost takes as the signal to hide the
		// price widget instead of showing a number.
		if (lMaxedOut == true)
		{
			lCost = -1;
		}

		SetItem(lName, string.Empty, lDescription, lSpriteName);
		SetCost(lType, lCost);
		SetUpgradeLevel(true, lUpgradeLevel);
	}

	public void SetItem (string lName, string lShortDesc, string lLongDesc, string lSpriteName)
	{
		if ( m_NameLabel != null )
		{
			m_NameLabel.text = lName;
		}

		SetShortDescription(lShortDesc);
		SetLongDescription(lLongDesc);
		
		if (m_IconSprite != null)
		{
			SingletonMonoBehaviour<UI>.Instance.SetSprite(m_IconSprite, lSpriteName);
		}
	}
	
	public void SetLongDescription ( string lDescription )
	{
		if ( m_LongDescription != null )
		{
			m_LongDescription.text = lDescription;
		}
	}
	
	public void SetShortDescription ( string lDescription )
	{
		if ( m_ShortDescription != null )
		{
			m_ShortDescription.text = lDescription;
		}
	}
	
	public void SetSecondButton(bool lEnabled, string lLabel)
	{
		if (m_SecondaryButton != null)
		{
			m_SecondaryButton.SetActive(lEnabled);
			m_SecondaryButtonLabel.text = lLabel;
		}

		// The long description and the second button are shown alternately: enabling the button
		// hides the description, and disabling it brings the description back.
		if (m_LongDescription != null)
		{
			m_LongDescription.gameObject.SetActive((lEnabled == false));
		}
	}

	public void SetCost (PriceRewardLabel.PriceRewardType lCurrency, int lCost, string lSpriteValue = null)
	{
		// Any negative cost hides the price; zero is still shown, and PriceRewardLabel turns a "0"
		// into Free.
		if (lCost < 0)
		{
			m_Cost.gameObject.SetActive(false);
			return;
		}

		if ( m_Cost != null )
		{
			if (m_Cost.gameObject.activeInHierarchy == false)
			{
				m_Cost.gameObject.SetActive(true);
			}

			m_Cost.Set(lCost.ToString(), lCurrency, lSpriteValue);
		}
	}

	public void SetUpgradeLevel(bool lVisible, int lLevel)
	{
		if (m_UpgradeBar != null)
		{
			m_UpgradeBar.SetActive(lVisible);

			if (lVisible == true)
			{
				m_ShortDescription.gameObject.SetActive(false);

				// Segments with an index below the level are lit and the rest cleared, so level 3
				// on a five-segment bar lights segments 0, 1 and 2; a level above the segment
				// count lights them all.
				for(int lCount = 0; lCount < m_UpgradeSegments.Length; lCount++)
				{
					m_UpgradeSegments[lCount].SetActive((lCount < lLevel));
				}
			}
			else
			{
				m_ShortDescription.gameObject.SetActive(true);
			}
		}
	}

	public int GetUpgradeLevel ()
	{
		int lLevelFound = 0;
		
		// The level is recovered by counting active segments, so it reads back what
		// SetUpgradeLevel set, capped at the segment count: setting 7 on five segments reads back
		// 5.
		for (int lCount = 0; lCount < m_UpgradeSegments.Length; lCount++)
		{
			if (m_UpgradeSegments[lCount].activeSelf == true)
			{
				lLevelFound++;
			}
		}

		return lLevelFound;
	}

	public void SetPrimaryButton(bool lEnabled, string lLabel)
	{
		m_PrimaryButton.SetActive(lEnabled);
		m_PrimaryButtonLabel.text = lLabel;
	}

	public void SetIconCount(string lCountString)
	{
		m_IconCountLabel.text = lCountString;
	}

	public void SetBuyButtonVisible(bool lVisible)
	{
		if (lVisible != m_PrimaryButton.gameObject.activeInHierarchy)
		{
			m_PrimaryButton.gameObject.SetActive(lVisible);
		}
	}
}
