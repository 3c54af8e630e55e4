/*
 * Base for a time-limited promo popup, driven by serialized setting keys and item IDs.
 * ReadyToDisplayMessage tells the message manager whether to show it. It resets the reveal tick on
 * a new day and requires the promo item to exist and not be bought yet. Remaining time counts down
 * from the stored reveal tick over m_PromoHours, and _Tick refreshes the timer label each second
 * until HideMenu stops it. OnPurchasePressed calls PurchaseProduct only when the price is valid.
 */
using EvneDor.Store.Core;
using MessageScreens;
using System;
using System.Collections;
using UnityEngine;

public class PromoPopup : UIScreen
{
	[Header("-= Popup Specific =-")]
	[SerializeField]
	protected UILabel m_PriceLabel;

	[SerializeField]
	protected UILabel m_ABLabel;

	[SerializeField]
	protected UILabel m_TimerLabel;

	[SerializeField]
	protected UIGrid m_Grid;

	[SerializeField]
	protected UILabel m_TitleLabel;

	[SerializeField]
	protected GameObject m_BuyButton;

	[SerializeField]
	protected GameObject m_RewardTile;

	protected bool m_IsValidPrice;

	protected bool m_IsGroupA;

	protected string m_TimePrefix;

	protected StoreItem m_PromoItem;

	protected bool m_SkipConditions;

	[Header("-= Setup =-")]
	[SerializeField]
	protected float m_PromoHours = 4f;

	[SerializeField]
	protected string m_PanelName = string.Empty;

	[SerializeField]
	protected string m_PromoStoreFront = "BoostIAP";

	[SerializeField]
	protected string m_PromoItemID = "StarterPack";

	[SerializeField]
	protected string m_TitleString = "StarterPackPromo";

	[SerializeField]
	protected string m_MessageType = "StarterPackPromo";

	[SerializeField]
	protected string m_FirstRevealTick = "StarterPromoRevealTick";

	[SerializeField]
	protected string m_LastMenuDay = "StarterPromoLastMenuDay";

	[SerializeField]
	protected string m_ItenNameExtention = string.Empty;

	/// <summary>
	/// Loops until stopped; StopCoroutine("_Tick") in HideMenu halts it only if it was started by
	/// that name.
	/// </summary>
	protected IEnumerator _Tick()
	{
		while (true)
		{
			if (m_TimerLabel != null)
			{
				m_TimerLabel.text = m_TimePrefix + GetTimeRemainingAsString();
			}
			yield return new WaitForSeconds(1f);
		}
	}

	public void MessageSetup(MessageManager.MessageData pMsg)
	{
	}

	public void OnTestMessage(out object pMessageData)
	{
		// A test run forces ReadyToDisplayMessage to return true.
		m_SkipConditions = true;
		pMessageData = null;
	}

	public bool ReadyToDisplayMessage()
	{
		if (m_SkipConditions)
		{
			return true;
		}
		DebugLog("Processing conditions.");
		bool result = false;
		int lValue = -1;
		int dayOfYear = DateTime.Now.DayOfYear;
		User.Instance.GetSetting(m_LastMenuDay, out lValue);
		// When the day of year differs from the stored one, today is saved and the reveal tick
		// deleted, so the countdown starts afresh that day.
		if (lValue == -1 || lValue != dayOfYear)
		{
			User.Instance.SetSetting(m_LastMenuDay, dayOfYear);
			User.Instance.DeleteKey(m_FirstRevealTick);
		}
		GetItemIfNull();
		if (m_PromoItem != null && !User.Instance.CheckPurchase(m_PromoItem.ItemId))
		{
			result = true;
			TimeSpan timeRemaining = GetTimeRemaining();
			if (timeRemaining.TotalSeconds == 0.0)
			{
				DebugLog("Initial reveal not occurred, we can use the dispaly lag as is.");
			}
			else
			{
				DebugLog("First reveal has occured, are we within the time limit? seconds: " + timeRemaining.TotalSeconds);
				if (timeRemaining.TotalSeconds <= 0.0)
				{
					DebugLog("No more time left, cancel the display flag.");
					result = false;
				}
			}
		}
		return result;
	}

	protected virtual void DebugResetPlayerPrefs()
	{
		User.Instance.DeleteKey(m_FirstRevealTick);
		User.Instance.DeleteKey(m_LastMenuDay);
	}

	public virtual bool ShouldShowNotification()
	{
		GetItemIfNull();
		return GetTimeRemaining().TotalMilliseconds > 0.0 && m_PromoItem != null && !User.Instance.CheckPurchase(m_PromoItem.ItemId);
	}

	public virtual void OnMessageManagerWillShow()
	{
	}

	protected override string m_ScreenName => m_PanelName;

	public override void HideMenu()
	{
		// The guard stops the base hide from running again on a popup that is already inactive.
		if (IsScreenActive)
		{
			base.HideMenu();
			StopCoroutine("_Tick");
		}
	}

	public virtual TimeSpan GetTimeRemaining()
	{
		// m_FirstRevealTick holds a DateTime tick count, and one hour is 3.6e10 ticks. So with 4
		// promo hours and a reveal 1 hour ago, 3 hours remain. Negative results clamp to zero, and
		// a missing key also gives zero.
		if (User.Instance.GetSetting(m_FirstRevealTick, out long lValue))
		{
			long ticks = (long)(m_PromoHours * 3.6E+10f) - (DateTime.Now.Ticks - lValue);
			if (ticks < 0)
			{
				ticks = 0L;
			}
			return new TimeSpan(ticks);
		}
		return new TimeSpan(0L);
	}

	public virtual string GetTimeRemainingAsString()
	{
		TimeSpan timeRemaining = GetTimeRemaining();
		// Zero time gives an empty string, so the label shows only the prefix.
		if (timeRemaining.Ticks > 0)
		{
			return TimeSpanString(timeRemaining);
		}
		return string.Empty;
	}

	public string TimeSpanString(TimeSpan span)
	{
		string result = string.Empty;
		// One day or more uses the localised days format with whole days. A minute or less shows
		// bare seconds; for example, 45 s gives "45". Anything else shows hours:minutes; for
		// example, 5 h 7 min gives "5:07".
		if (span.TotalDays >= 1.0)
		{
			result = string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Days.ToString()), span.Days);
		}
		else if (span.TotalMinutes <= 1.0)
		{
			result = $"{span.Seconds}";
		}
		else
		{
			result = $"{span.Hours + span.Days * 24}:{span.Minutes:00}";
		}
		return result;
	}

	protected void GetItemIfNull()
	{
	}

	public void CreateMessage()
	{
		if (MessageManager.Instance != null)
		{
			MessageManager.Instance.CreateMessage(m_MessageType);
		}
	}

	public virtual void OnPurchasePressed()
	{
		// Without a valid price, a localised connectivity error is shown instead of buying.
		if (!m_IsValidPrice)
		{
			UISingletonScreen<Message>.Instance.DisplaySimpleMessage(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_Title.ToString()), ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.Error_Connectivity.ToString()));
		}
		else
		{
			PurchaseProduct();
		}
	}

	public virtual void PurchaseProduct()
	{
	}

	protected virtual void OnPurchaseComplete(StoreItem item)
	{
		DebugLog("OnPurchaseComplete");
		HideMenu();
	}

	protected void DebugLog(string lMessage)
	{
		// Puts the message type in front; for example, "[StarterPackPromo]Processing conditions.".
		MoonBug.Log(string.Format("[{0}]{1}", m_MessageType, lMessage));
	}
}
