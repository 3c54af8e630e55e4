/*
 * Screen that lists the Facebook sign-in rewards and grants them. ShowMenu fills the grid from the
 * global config's reward list, and HideMenu clears it. ApplyRewards hides the screen, adds each
 * reward to the cloud-synced user settings, refreshes the UI and records that the reward was
 * received. The StoreItem overload of PopulateGrid turns store reward packages into the same
 * reward entries, so one tile-building routine serves both.
 */
using EvneDor.MiderelTrollRace2.StoreItems;
using EvneDor.Store.Core;
using ZenveVio;
using System;
using UnityEngine;

public class FacebookReward : UISingletonScreen<FacebookReward>
{
	[Serializable]
	public class FacebookSigninRewards
	{
		public int quantity;

		public ERewardType rewardType;
	}

	/// <summary>
	/// The enum values index m_SpriteNames, so the sprite array must follow this order.
	/// </summary>
	public enum ERewardType
	{
		kRewardCoins,
		kRewardGems,
		kRewardBoostStart,
		kRewardScoreBoost,
		kRewardBoards,
		kGoldLuckyDice,
		kRewardStoreItem
	}

	public GameObject m_FaceBookRewardLeft;

	public GameObject m_Grid;

	public string[] m_SpriteNames;

	protected override string m_ScreenName => "FacebookReward";

	/// <summary>
	/// Reads back the flag that ApplyRewards writes.
	/// </summary>
	public bool RewardReceived
	{
		get
		{
			User.Instance.GetSetting("Facebook.RewardReceived", out bool lValue);
			return lValue;
		}
	}

	public override void ShowMenu()
	{
		PopulateGrid(m_Grid, HTR2GlobalConfig.Instance.FacebookRewards(), null, string.Empty);
		base.ShowMenu();
	}

	public override void HideMenu()
	{
		base.HideMenu();
		if (m_Grid != null)
		{
			Generic.DestroyChildren(m_Grid);
		}
	}

	public void ApplyRewards()
	{
		HideMenu();
		FacebookSigninRewards[] lRewards = HTR2GlobalConfig.Instance.FacebookRewards();
		// Only the two currency types and the two boost types change a setting here; other reward
		// types are skipped.
		for (int i = 0; i < lRewards.Length; i++)
		{
			switch (lRewards[i].rewardType)
			{
			case ERewardType.kRewardCoins:
				User.Instance.IncrementSettingCloud("Currency_Coins", lRewards[i].quantity);
				break;
			case ERewardType.kRewardGems:
				User.Instance.IncrementSettingCloud("Currency_Gems", lRewards[i].quantity);
				break;
			case ERewardType.kRewardBoostStart:
				User.Instance.IncrementSettingCloud("Boost_BoostStart", lRewards[i].quantity);
				break;
			case ERewardType.kRewardScoreBoost:
				User.Instance.IncrementSettingCloud("Boost_BoostScore", lRewards[i].quantity);
				break;
			}
		}
		UI.Instance.UpdateValues();
		// Written after the increments, so RewardReceived turns true only once they have been
		// applied.
		User.Instance.SetSettingCloud("Facebook.RewardReceived", true);
	}

	public void PopulateGrid(GameObject lGrid, EvneDor.Store.Core.StoreItem lStoreItem, GameObject lRewardTile, string lPromo)
	{
		FacebookSigninRewards[] lRewards = new FacebookSigninRewards[lStoreItem.Rewards.Length];
		for (int i = 0; i < lStoreItem.Rewards.Length; i++)
		{
			FacebookSigninRewards facebookSigninRewards = new FacebookSigninRewards();
			// Gem, coin and boost-start packages map to their reward types, with their decrypted
			// amounts as quantities.
			if (lStoreItem.Rewards[i] is GemRewardPackage)
			{
				facebookSigninRewards.rewardType = ERewardType.kRewardGems;
				facebookSigninRewards.quantity = (lStoreItem.Rewards[i] as GemRewardPackage).decryptedGems;
			}
			else if (lStoreItem.Rewards[i] is CoinRewardPackage)
			{
				facebookSigninRewards.rewardType = ERewardType.kRewardCoins;
				facebookSigninRewards.quantity = (lStoreItem.Rewards[i] as CoinRewardPackage).decryptedCoins;
			}
			else if (lStoreItem.Rewards[i] is BoostStartRewardPackage)
			{
				facebookSigninRewards.rewardType = ERewardType.kRewardBoostStart;
				facebookSigninRewards.quantity = (lStoreItem.Rewards[i] as BoostStartRewardPackage).decryptedCount;
			}
			if (facebookSigninRewards != null)
			{
				lRewards[i] = facebookSigninRewards;
			}
		}
		PopulateGrid(lGrid, lRewards, lRewardTile, lPromo);
	}

	public void PopulateGrid(GameObject lGrid, FacebookSigninRewards[] lFacebookLoginRewards, GameObject lRewardTile, string lPromo)
	{
		if (lGrid != null)
		{
			// Existing tiles are removed first, so repeated calls do not stack tiles.
			Generic.DestroyChildren(lGrid);
			if (lRewardTile == null)
			{
				lRewardTile = m_FaceBookRewardLeft;
			}
			FacebookSigninRewards facebookSigninRewards = null;
			Transform transform = null;
			string format = string.Empty;
			for (int i = 0; i < lFacebookLoginRewards.Length; i++)
			{
				facebookSigninRewards = lFacebookLoginRewards[i];
				// Null entries produce no tile.
				if (facebookSigninRewards == null)
				{
					continue;
				}
				GameObject gameObject = NGUITools.AddChild(lGrid, lRewardTile);
				Generic.ForceLayer(gameObject, lGrid.layer);
				if (facebookSigninRewards.rewardType == ERewardType.kRewardStoreItem)
				{
					gameObject.transform.Find("DescriptionAnchor/Description").GetComponent<UILabel>().text = Singleton<LocalisationManager>.Instance.GetLocalisation(format);
					transform = gameObject.transform.Find("Item/Sprite");
					if (transform != null)
					{
						transform.gameObject.SetActive(value: false);
					}
					transform = gameObject.transform.Find("Item/Texture");
				}
				else
				{
					// The localisation key is "FacebookReward_" plus the enum name plus lPromo;
					// for example, "FacebookReward_kRewardGems" with an empty promo. It falls back
					// to the key without lPromo when that has no text.
					format = FacebookRewardName(facebookSigninRewards) + lPromo;
					if (!Singleton<LocalisationManager>.Instance.HasLocalisation(format))
					{
						format = FacebookRewardName(facebookSigninRewards);
					}
					string localisation = Singleton<LocalisationManager>.Instance.GetLocalisation(format);
					// The localised text is a format string that receives the quantity as {0}.
					gameObject.transform.Find("DescriptionAnchor/Description").GetComponent<UILabel>().text = string.Format(localisation, facebookSigninRewards.quantity);
					transform = gameObject.transform.Find("Item/Sprite");
					if (transform != null)
					{
						// For example, a gem reward (value 1) uses m_SpriteNames[1].
						UI.Instance.SetSprite(transform.GetComponent<UISprite>(), m_SpriteNames[(int)facebookSigninRewards.rewardType]);
					}
				}
			}
			lGrid.GetComponent<UIGrid>().enabled = true;
		}
	}

	private string FacebookRewardName(FacebookSigninRewards lReward)
	{
		return "FacebookReward_" + lReward.rewardType;
	}
}
