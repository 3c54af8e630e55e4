/*
 * Fills a fixed-size store tile and decides which of its two layouts is shown. SetItem writes the
 * name, description and sprite into both the titled and untitled groups, and SetName picks the
 * visible group by whether the name is null or empty. Each Setup method calls SetItem first, then
 * switches between the single-button and two-button rows. For purchasable items,
 * SetupBuyButtonFull binds the button's click to the StoreItem and fills the price label. The
 * optional icons and labels are null-checked, but the group and button objects must be assigned in
 * the inspector because they are used without checks.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveVio;
using EvneDor.Store.Core;
using EvneDor.MiderelTrollRace2.StoreItems;
using BrivaRo.Store;

public class NonExpandableLayout : MonoBehaviour
{
	[Header("-= With Title =-")]
	[SerializeField] private GameObject m_TitledGroup;
	[SerializeField] private UISprite m_TitledStoreIcon;
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_TitledDescriptionLabel;
	[SerializeField] private UILabel m_TitledBonusLabel;

	[Header("-= No Title =-")]
	[SerializeField] private GameObject m_UntitledGroup;
	[SerializeField] private UISprite m_StoreIcon;
	[SerializeField] private UILabel m_DescriptionLabel;

	[Header("-= Buttons =-")]
	[SerializeField] private GameObject m_TwoButtons;
	[SerializeField] private GameObject m_SingleButton;
	[SerializeField] private GameObject m_SingleIAP;
	[SerializeField] private GameObject m_SingleEarn;
	[SerializeField] private UISprite m_SingleColour;
	[SerializeField] private PriceRewardLabel m_PriceRewardLabel;
	[SerializeField] private UILabel m_TopButtonLabel;
	[SerializeField] private UILabel m_BottomButtonLabel;

	[Header("-= Other =-")]
	[SerializeField] private UILabel m_IconCountLabel;
	[SerializeField] private GameObject m_DiceTextureObject;

	/// <summary>
	/// Shows the single button with its in-app-purchase child visible, then wires the first
	/// UIButton under it to this item and fills the price label.
	/// </summary>
	public void SetupIAP(string lName, string lDesc, string lBonus, string lSpriteName, StoreItem lItem, string lStoreFront)
	{
		SetItem(lName, lDesc, lSpriteName);
		SetBonus(lBonus);

		m_TwoButtons.SetActive(false);
		m_SingleButton.SetActive(true);
		m_SingleIAP.SetActive(true);
		m_SingleEarn.SetActive(false);

		SetupBuyButtonFull(m_SingleButton.GetComponentInChildren<UIButton>(), lItem, lStoreFront, m_PriceRewardLabel);
	}

	/// <summary>
	/// Does the same as SetupIAP, but shows the earn child of the single button instead of the
	/// in-app-purchase child.
	/// </summary>
	public void SetupCurrency(string lName, string lDesc, string lBonus, string lSpriteName, StoreItem lItem, string lStoreFront)
	{
		SetItem(lName, lDesc, lSpriteName);
		SetBonus(lBonus);

		m_TwoButtons.SetActive(false);
		m_SingleButton.SetActive(true);
		m_SingleIAP.SetActive(false);
		m_SingleEarn.SetActive(true);

		SetupBuyButtonFull(m_SingleButton.GetComponentInChildren<UIButton>(), lItem, lStoreFront, m_PriceRewardLabel);
	}

	/// <summary>
	/// The button shows a fixed value and sprite rather than a StoreItem price, and its click
	/// handler is left as it is. When no colour is given, the tint from the last call stays.
	/// </summary>
	public void SetupSingleButton(string lName, string lDesc, string lSpriteName, StoreItem lItem, string lButtonSprite, int lButtonValue, Color? lButtonColour = null)
	{
		SetItem(lName, lDesc, lSpriteName);

		if (lButtonColour != null)
		{
			m_SingleColour.color = lButtonColour.HasValue ? lButtonColour.Value : Color.white;
		}

		m_TwoButtons.SetActive(false);
		m_SingleButton.SetActive(true);
		m_SingleIAP.SetActive(false);
		m_SingleEarn.SetActive(true);

		// Set the button's cost / reward.
		m_PriceRewardLabel.Set(lButtonValue.ToString(), PriceRewardLabel.PriceRewardType.Other, lButtonSprite);
	}

	/// <summary>
	/// Only the two label texts change here, and no click handler is wired.
	/// </summary>
	public void SetupDoubleButton(string lName, string lDesc, string lSpriteName, string lTopButtonString, string lBottomButtonString)
	{
		SetItem(lName, lDesc, lSpriteName);

		m_TwoButtons.SetActive(true);
		m_SingleButton.SetActive(false);

		m_TopButtonLabel.text = lTopButtonString;
		m_BottomButtonLabel.text = lBottomButtonString;
	}

	/// <summary>
	/// SetName must run first because it chooses the active group. Both icons get the same sprite,
	/// so whichever group is visible shows it.
	/// </summary>
	public void SetItem(string lName, string lDesc, string lSpriteName)
	{
		SetName(lName);
		SetDescription(lDesc);

		if (m_TitledStoreIcon != null)
		{
			SingletonMonoBehaviour<UI>.Instance.SetSprite(m_TitledStoreIcon, lSpriteName);
		}

		if (m_StoreIcon != null)
		{
			SingletonMonoBehaviour<UI>.Instance.SetSprite(m_StoreIcon, lSpriteName);
		}
	}

	/// <summary>
	/// A null or empty name shows the untitled group, and the title label still receives the value.
	/// </summary>
	public void SetName(string lName)
	{
		if (string.IsNullOrEmpty(lName))
		{
			m_TitledGroup.SetActive(false);
			m_UntitledGroup.SetActive(true);
		}
		else
		{
			m_TitledGroup.SetActive(true);
			m_UntitledGroup.SetActive(false);
		}

		if (m_TitleLabel != null)
		{
			m_TitleLabel.text = lName;
		}
	}

	public void SetDescription(string lDescription)
	{
		if (m_TitledDescriptionLabel != null)
		{
			m_TitledDescriptionLabel.text = lDescription;
		}

		if (m_DescriptionLabel != null)
		{
			m_DescriptionLabel.text = lDescription;
		}
	}

	/// <summary>
	/// The bonus label exists only in the titled group. A null or empty text hides it, and any
	/// other text is shown.
	/// </summary>
	public void SetBonus(string lText)
	{
		if (m_TitledBonusLabel != null)
		{
			if (!string.IsNullOrEmpty(lText))
			{
				if (m_TitledBonusLabel != null)
				{
					m_TitledBonusLabel.text = lText;
				}

				m_TitledBonusLabel.gameObject.SetActive(true);
			}
			else
			{
				m_TitledBonusLabel.gameObject.SetActive(false);
			}
		}
	}

	public void SetIconCount(string lCountString)
	{
		m_IconCountLabel.text = lCountString;
	}

	/// <summary>
	/// Compares against activeInHierarchy, so SetActive runs only when the requested state differs
	/// from what is currently visible.
	/// </summary>
	public void SetBuyButtonVisible(bool lVisible)
	{
		if (lVisible != m_SingleButton.gameObject.activeInHierarchy)
		{
			m_SingleButton.gameObject.SetActive(lVisible);
		}
	}

	// Sets up the button's payment options based upon a store item.
	public void SetupBuyButtonFull(UIButton lButtonRoot, StoreItem lStoreItem, string lStoreFrontName, PriceRewardLabel lPriceLabel = null)
	{
		if (lButtonRoot == null)
		{
			return;
		}

		EventDelegate clickDelegate = null;

		// Is there a current click delegate? If not, auto-add a callback to this script.
		if (lButtonRoot.onClick == null || lButtonRoot.onClick.Count == 0)
		{
			// With no existing handler, the click is bound by method name to "PurchaseCallback" on
			// this component.
			clickDelegate = new EventDelegate(this, "PurchaseCallback");
		}
		else
		{
			// Rebuilds a delegate to the same target and method as the first existing handler. Any
			// other handlers are dropped when the list is replaced below.
			clickDelegate = new EventDelegate(lButtonRoot.onClick[0].target, lButtonRoot.onClick[0].methodName);
		}

		// The bound method must take at least one parameter, because the StoreItem is passed as
		// its first argument on click.
		clickDelegate.parameters[0].value = lStoreItem;
		// Replacing the whole list leaves exactly one handler, so repeated setups don't stack
		// clicks.
		lButtonRoot.onClick = new List<EventDelegate> { clickDelegate };

		if (lPriceLabel != null)
		{
			lPriceLabel.SetFromItem(lStoreItem);
		}
	}
}
