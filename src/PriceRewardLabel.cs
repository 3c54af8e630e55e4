/*
 * Shows a price or reward in one of three forms: a currency icon with an amount, an in-app price
 * string, or a dice icon with an amount. Set first hides all four parts, then turns on only those
 * the type needs, so a label reused for another currency keeps none of the previous one's parts.
 * SetFromItem picks the type from a store item's first cost and hands the value to Set.
 * HasReceivedCosts turns true after the first Set and is not reset by this class.
 */
using UnityEngine;

public class PriceRewardLabel : MonoBehaviour {

	[Header("-= Images =-")]
	[SerializeField]
	private UISprite m_Sprite;
	[SerializeField]
	private GameObject m_Dice;

	[Header("-= Labels =-")]
	[SerializeField]
	private UILabel m_SoftCurrencyCostLabel;
	[SerializeField]
	private UILabel m_IAPLabel;

	public bool HasReceivedCosts = false;

	public enum PriceRewardType
	{
		Coins,
		Gems,
		IAP,
		GreenDice,
		Other,
	}

	public void Set(string lValue, PriceRewardType lType, string lSpriteValue = null)
	{
		if (m_IAPLabel != null)
		{		
			m_IAPLabel.gameObject.SetActive(false);
		}

		if (m_Sprite != null)
		{
			m_Sprite.gameObject.SetActive(false);
		}

		if (m_Dice != null)
		{
			m_Dice.gameObject.SetActive(false);
		}

		if (m_SoftCurrencyCostLabel != null)
		{
			m_SoftCurrencyCostLabel.gameObject.SetActive(false);
		}

		switch(lType)
		{
			case PriceRewardType.IAP:
				// An in-app price prefers its own label and falls back to the soft-currency label
				// when that is not assigned.
				if (m_IAPLabel != null)
				{
					m_IAPLabel.gameObject.SetActive(true);
					m_IAPLabel.text = lValue;
				}
				else if (m_SoftCurrencyCostLabel != null)
				{
					m_SoftCurrencyCostLabel.gameObject.SetActive(true);
					m_SoftCurrencyCostLabel.text = lValue;
				}

				break;

			case PriceRewardType.Coins:
			case PriceRewardType.Gems:
			case PriceRewardType.Other:
					if (m_Sprite != null)
					{
						m_Sprite.gameObject.SetActive(true);
						// Other always uses the given sprite name, while Coins and Gems use it
						// only when one is passed; otherwise Coins gets the coin sprite and Gems
						// the blue-coin one.
						if ((lType == PriceRewardType.Other) || !string.IsNullOrEmpty(lSpriteValue))
						{
							SingletonMonoBehaviour<UI>.Instance.SetSprite(m_Sprite, lSpriteValue);
						}
						else 
						{
							switch(lType)
							{
								case PriceRewardType.Coins:
									SingletonMonoBehaviour<UI>.Instance.SetSprite(m_Sprite, "Icon_Graphic_Coin");
									break;
								default:
									SingletonMonoBehaviour<UI>.Instance.SetSprite(m_Sprite, "Icon_Graphic_BlueCoin");
									break;
							}
						}
					}

					if (m_SoftCurrencyCostLabel != null)
					{
						m_SoftCurrencyCostLabel.gameObject.SetActive(true);
						// A value of exactly "0" shows Free and hides the currency sprite, so a
						// cost of 0 displays as a free item.
						if (lValue == "0")
						{
							m_Sprite.gameObject.SetActive(false);
							m_SoftCurrencyCostLabel.text = "Free";
						}
						else
						{
							m_SoftCurrencyCostLabel.text = lValue;
						}
					}

				break;

				case PriceRewardType.GreenDice:
				if (m_Dice != null)
				{
					m_Dice.SetActive(true);		
				}
				if (m_SoftCurrencyCostLabel != null)
				{
					m_SoftCurrencyCostLabel.gameObject.SetActive(true);
					m_SoftCurrencyCostLabel.text = lValue;
				}
				break;
		}

		HasReceivedCosts = true;
	}

	/// <summary>
	/// Shows the item's first cost: coins or gems as their amount, an in-app purchase as the store's
	/// price for the item's name (none while the store is not ready). Returns the price shown.
	/// </summary>
	public string SetFromItem(EvneDor.Store.Core.StoreItem lStoreItem)
	{
		EvneDor.Store.Core.StoreCostPackage lCost = lStoreItem.Costs[0];
		string lValue;
		// Coin and gem packages are recognised by type; any other cost is treated as an in-app
		// purchase priced by the store provider.
		if (lCost is EvneDor.MiderelTrollRace2.StoreItems.CoinPackage)
		{
			Set(lValue = ((EvneDor.MiderelTrollRace2.StoreItems.CoinPackage)lCost).decryptedCoins.ToString(), PriceRewardType.Coins);
		}
		else if (lCost is EvneDor.MiderelTrollRace2.StoreItems.GemPackage)
		{
			Set(lValue = ((EvneDor.MiderelTrollRace2.StoreItems.GemPackage)lCost).decryptedGems.ToString(), PriceRewardType.Gems);
		}
		else
		{
			BrivaRo.Store.IAPManager.IAPProvider lProvider = BrivaRo.Store.IAPManager.Provider;
			Set(lValue = lProvider != null ? lProvider.GetCostOfItem(lStoreItem.Name) : null, PriceRewardType.IAP);
		}
		return lValue;
	}
}
