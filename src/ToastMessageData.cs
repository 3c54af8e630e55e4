using UnityEngine;
using System;
using EvneDor.Store.Core;

// Data structure used to pass off toast-related data for presentation.
public class ToastMessageData
{
	public enum LayoutType {
		Auto = 0,
		Daily
	}
	public LayoutType layout;
	
	public string message;
	public string rewardDesc;
	public string rewardSprite;
	
	public int total;
	public int amount;
	
	public AudioPoolClip rewardSoundIn;
	public AudioPoolClip rewardSoundOut;
	public string rewardTexturePath;		// string used to load a texture.
	public Action onComplete;
	
	// Constructor sets up this data container to execute certain sounds, on a per-message basis.
	public ToastMessageData()
	{
		// The default in and out sounds are taken only when a manager exists, so data built before
		// it has none.
		if (ToastManager.Instance != null) {
			rewardSoundIn = ToastManager.Instance.m_toastIn;
			rewardSoundOut = ToastManager.Instance.m_toastOut;
		}
	}
	
	public static ToastMessageData CreateMessage(string pMessage, string pRewardSprite = null, string pRewardTexturePath = null, AudioPoolClip pSoundClip = null, Action pOnComplete = null, int pTotal = 0, int pAmount = 0)
	{
		// A given clip replaces the default in-sound; without one the default stays.
		ToastMessageData lData = new ToastMessageData{
			layout = LayoutType.Auto,
			message = pMessage,
			rewardSprite = pRewardSprite,
			rewardTexturePath = pRewardTexturePath,
			onComplete = pOnComplete,
			total = pTotal,
			amount = pAmount
		};
		if (pSoundClip != null) {
			lData.rewardSoundIn = pSoundClip;
		}
		return lData;
	}
	
	public static ToastMessageData CreateDailyWord(string pCodeWord, string pRawWord, Action pOnComplete = null, AudioPoolClip pSound = null)
	{
		// Initializer values apply after the constructor, so pSound replaces the default in-sound
		// even when it is null. The out-sound default is kept.
		return new ToastMessageData{
											layout = LayoutType.Daily,
											message = pCodeWord,
											rewardDesc = pRawWord,
											onComplete = pOnComplete,
											rewardSoundIn = pSound,
											total = 0
		};
	}

	public static ToastMessageData CreateStoreItem(string pMessage,StoreItem pItem, Action pOnComplete = null){

		string lImagePath = null;
		string lSpriteName = null;

		// With a total of 0, this always uses plain message mode, and with no sprite or texture it
		// shows the centred label.
		return new ToastMessageData{
			layout = LayoutType.Auto,
			message = pMessage,
			rewardDesc = null,
			rewardSprite = lSpriteName,
			rewardTexturePath = lImagePath,
			onComplete = pOnComplete,
			total = 0
		};
	}
}
