/*
 * Tracks one active push-sale bulletin and persists it in user settings. A sale that arrived
 * before the app closed is shown again on the next start if the user has not seen it and it has
 * not ended. New bulletins arrive through OnBulletin, which ignores repeats of the active sale and
 * sales that have ended. MarkAsSeen records the active sale's identifier, which Start compares
 * against. A context-menu action builds a short-lived test bulletin from JSON entered in the
 * inspector.
 */
using UnityEngine;
using BrivaRo.MiniJSON;
using EvneDor;
using EvneDor.Cloud;
using EvneDor.Achievements;
using EvneDor.MiderelTrollRace2.GameBulletins;
using System.Collections.Generic;

public class PushSaleMgr : SingletonMonoBehaviour<PushSaleMgr>
{
	public PushSalesBulletin activeSale { get; private set; }
	
	[SerializeField, Multiline]
	private string debugSalesBulletin;
	
	private string lastSeenIdentifier; //user's not seen a message yet = ""
	
	public void Start()
	{
		User.Instance.GetSetting("PushSale LastSeen", out lastSeenIdentifier);
		
		string peristedSaleDataJSON;
		bool lSaleExists = User.Instance.GetSetting("PushSale", out peristedSaleDataJSON);
		if (lSaleExists)
		{
			PushSalesBulletin sale = new PushSalesBulletin();
			sale.Deserialise(Json.Deserialize(peristedSaleDataJSON) as Dictionary<string, object>);
			
			if (lastSeenIdentifier != sale.Identifier && sale.EndTimestamp > FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true)) //in case app closed before user could view it, we still present it
			{
				activeSale = sale;
				MessageScreens.MessageManager.Instance.CreateMessage("PushSale", sale);
			}
		}
	}
	
	public void OnBulletin(PushSalesBulletin sale)
	{
		if (activeSale != null && activeSale.Identifier == sale.Identifier) return; //can happen if we connect + disconnenct
		// A sale whose end timestamp is at or before the current UTC epoch value is dropped.
		if (sale.EndTimestamp <= FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true)) return;
		
		activeSale = sale;
		User.Instance.SetSetting("PushSale", sale.Serialise());
		MessageScreens.MessageManager.Instance.CreateMessage("PushSale", sale);
	}
	
	public void MarkAsSeen()
	{
		// Requires an active sale; with none, reading its identifier fails.
		lastSeenIdentifier = activeSale.Identifier;
		User.Instance.SetSetting("PushSale LastSeen", activeSale.Identifier);
	}
	
	[ContextMenu("Execute Debug Bulletin")]
	public void ExecuteDebugBulletin() {
		TriggerDebugBulletin(debugSalesBulletin, 3, false);
	}
	private void TriggerDebugBulletin(string pJSON, float pExpiryMinutes, bool randomId) {
		PushSalesBulletin lBulletin = (PushSalesBulletin)EvneDorTools.ConvertObject((Dictionary<string, object>)Json.Deserialize(pJSON));
		// Without randomId every test bulletin gets the same fixed identifier, so OnBulletin
		// ignores a repeat while the first is still active.
		lBulletin.Identifier = "Test Bulletin:"+(randomId? Random.Range (0, int.MaxValue).ToString():"0");
		lBulletin.StartTimestamp = 0;
		// The expiry is added in milliseconds, so 3 minutes gives 180000.
		lBulletin.EndTimestamp = FuzzNetTime.ConvertToEpoch(FuzzNetTime.UtcNow, true) + (long)(pExpiryMinutes*60*1000);
		lBulletin.TimeWindow = 0;
		
		Debug.Log("[PushSalePopup] Triggering debug sale");
		BulletinManager.Instance.HandleBulletins(new[] { lBulletin });
	}
}
