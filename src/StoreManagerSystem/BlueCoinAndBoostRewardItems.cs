/*
 * Three store rewards, each holding an amount entered in the inspector and granting it by adding
 * that amount to one cloud-saved user setting: blue coins to "Currency_Gems", checkpoint flags to
 * "CheckpointFlagQuantity" and coin magnets to "CoinMagnetQuantity". Each class reports itself as
 * never purchased, and its validation logs an error when the amount is zero or less. Only the blue
 * coin reward refreshes the currency UI and logs a metrics event.
 */
using ZenveVio;
using ZenveVio.Validation;

using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

using AdvancedInspector;

namespace StoreManagerSystem
{
	public class BlueCoinRewardItem : RewardItem
	{
		/// <summary>
		/// The amount is an ObscuredInt hidden from the default inspector; the private
		/// RewardAmount_ property below shows and edits it through the Inspect attribute instead.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private ObscuredInt m_RewardAmount;

		[Inspect]
		private int RewardAmount_
		{
			get { return (int)m_RewardAmount; }
			set { m_RewardAmount = value; }
		}
		public override string GetName
		{
			get
			{
				// Amounts above 1 take the plural currency name, so 5 reads as plural while 1, 0
				// or less read as singular.
				return m_RewardAmount > 1 ? LocalisationManager.Instance.GetLocalisation(LocalisationEnum.CurrencyPremiumPlural) : LocalisationManager.Instance.GetLocalisation(LocalisationEnum.CurrencyPremiumSingle);
			}
		}

		public override int GetRewardAmount { get { return (int)m_RewardAmount; } }
		public override bool BeenPurchased { get { return false; } }

		public override void GiveReward(string lItemName)
		{
			// The setting is incremented before the UI refresh, so the refreshed currency text can
			// show the new total.
			User.Instance.IncrementSettingCloud("Currency_Gems", m_RewardAmount);

			// Update coin text UI
			GameController.Instance.UpdateCurrencyUI();

			ValvadorMetrics.LogEventWithParameters(
					"Purchased_PremiumCurrency",
					new System.Collections.Generic.Dictionary<string, string>
					{{ "ItemName", lItemName }}
				);
		}

		public override void Validate(ValidationResultBuilder lResult)
		{
			// A result that is already invalid gets no further error from this item.
			if (lResult.Valid == false)
				return;

			if (m_RewardAmount <= 0)
				lResult.LogError("[BlueCoinRewardItem] Reward amount cannot be zero or less");
		}

		public override string ToString()
		{
			return "Blue Coin";
		}
	}

	public class CheckpointFlagBoostRewardItem : RewardItem
	{
		[SerializeField]
		[HideInInspector]
		private ObscuredInt m_RewardAmount;

		[Inspect]
		private int RewardAmount_
		{
			get { return (int)m_RewardAmount; }
			set { m_RewardAmount = value; }
		}
		public override string GetName
		{
			get
			{
				return "Checkpoint Flag";
			}
		}

		public override int GetRewardAmount { get { return (int)m_RewardAmount; } }
		public override bool BeenPurchased { get { return false; } }

		/// <summary>
		/// This adds only to the quantity setting, with no UI refresh or metrics event.
		/// </summary>
		public override void GiveReward(string lItemName)
		{
			User.Instance.IncrementSettingCloud("CheckpointFlagQuantity", m_RewardAmount);
		}

		public override void Validate(ValidationResultBuilder lResult)
		{
			if (lResult.Valid == false)
				return;

			if (m_RewardAmount <= 0)
				lResult.LogError("[CheckpointFlagBoostRewardItem] Reward amount cannot be zero or less");
		}

		public override string ToString()
		{
			return "Checkpoint Flag";
		}
	}

	public class CoinMagnetBoostRewardItem : RewardItem
	{
		[SerializeField]
		[HideInInspector]
		private ObscuredInt m_RewardAmount;

		[Inspect]
		private int RewardAmount_
		{
			get { return (int)m_RewardAmount; }
			set { m_RewardAmount = value; }
		}
		public override string GetName
		{
			get
			{
				return "Coin Magnet";
			}
		}

		public override int GetRewardAmount { get { return (int)m_RewardAmount; } }
		public override bool BeenPurchased { get { return false; } }

		public override void GiveReward(string lItemName)
		{
			User.Instance.IncrementSettingCloud("CoinMagnetQuantity", m_RewardAmount);
		}

		public override void Validate(ValidationResultBuilder lResult)
		{
			if (lResult.Valid == false)
				return;

			if (m_RewardAmount <= 0)
				lResult.LogError("[CoinMagnetBoostRewardItem] Reward amount cannot be zero or less");
		}

		public override string ToString()
		{
			return "Coin Magnet";
		}
	}
}
