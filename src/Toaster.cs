/*
 * Displays a single toast in one of three layouts chosen from ToastMessageData, then times how
 * long it stays on screen. Set must run before Show, because Show and Update read the data that
 * Set stores. After Show, Update counts two seconds of unscaled time, then reverses the child
 * TweenPosition so the toast slides out, and plays the out-sound. isAnimatingOut lets the owner
 * tell a finished slide-out apart from the finish of the slide-in.
 */
using UnityEngine;

public class Toaster: MonoBehaviour
{
	[Header("Message Mode")]
	public GameObject p_messageObject;
	public UILabel p_messageMessage;
	public UILabel p_messageCenter;
	public UISprite p_messageIcon;
	public UITexture p_messageTexture;

	[Header("Progress Mode")]
	public GameObject p_progressObject;
	public UILabel p_progressMessage;
	public UISprite p_progressIcon;
	public UITexture p_progressTexture;
	public ClippedProgressBar p_progressBar;
	public UILabel p_progressText;

	[Header("Daily Mode")]
	public GameObject p_dailyObject;
	public UILabel p_dailyFore;
	public UILabel p_dailyBack;

	enum ToastState
	{
		Inactive,
		In,
		Out
	}

	ToastState _state;
	float _timeRemain;
	ToastMessageData _activeData;
	
	public void Set(ToastMessageData pData)
	{
		if (pData.layout == ToastMessageData.LayoutType.Daily)
		{
			p_messageObject.SetActive (false);
			p_progressObject.SetActive (false);
			p_dailyObject.SetActive (true);
			p_dailyFore.text = pData.message;
			p_dailyBack.text = pData.rewardDesc;
			_activeData = pData;
			return;
		}
		p_dailyObject.SetActive (false);
		// A positive total selects the progress layout and also prevents a division by zero below.
		// For example, amount 3 and total 5 show "3/5" and a bar at 0.6.
		bool progressToast = pData.total > 0;
		p_messageObject.SetActive (!progressToast);
		p_progressObject.SetActive (progressToast);
		p_messageIcon.spriteName = null;
		p_messageTexture.mainTexture = null;
		if (progressToast)
		{
			p_progressMessage.text = pData.message;
			UI.Instance.SetSprite (p_progressIcon, pData.rewardSprite);
			p_progressText.text = pData.amount + "/" + pData.total;
			p_progressBar.value = (float)pData.amount / (float)pData.total;
		} else
		{
			p_messageMessage.text = pData.message;
			p_messageCenter.text = pData.message;
			if (!UI.Instance.SetSprite (p_messageIcon, pData.rewardSprite))
			{
				// If the sprite cannot be set, the caller's data object itself is changed, so the
				// same data later reports no sprite.
				pData.rewardSprite = null;
			}
			p_messageTexture.mainTexture = Resources.Load<Texture2D> (pData.rewardTexturePath);
			// The side label is shown when an icon sprite or a texture is present; otherwise the
			// centered label is shown.
			bool withReward = p_messageIcon.spriteName != null || p_messageTexture.mainTexture != null;
			p_messageMessage.gameObject.SetActive (withReward);
			p_messageCenter.gameObject.SetActive (!withReward);
		}
		_activeData = pData;
	}

	public void UnloadTextures()
	{
	}

	internal void Show ()
	{
		if (_activeData.rewardSoundIn != null)
		{
			_activeData.rewardSoundIn.PlayClip();
		}
		_state = ToastState.In;
		// Unscaled time keeps the countdown running while Time.timeScale is zero, such as when the
		// game is paused.
		_timeRemain = 2f;
	}
	
	public void Update()
	{
		if (_state == ToastState.In)
		{
			_timeRemain -= Time.unscaledDeltaTime;
			if (_timeRemain <= 0)
			{
				_state = ToastState.Out;
				TweenPosition t = GetComponentInChildren<TweenPosition>();
				t.PlayReverse ();
				if (_activeData.rewardSoundOut != null)
				{
					_activeData.rewardSoundOut.PlayClip();
				}
			}
		}
	}

	public void ToastAnimComplete()
	{
		if (_state == ToastState.Out)
		{
			_state = ToastState.Inactive;
		}
	}

	internal bool isAnimatingOut ()
	{
		// Inactive also counts, so a toast that has never been shown or has finished reads as
		// done.
		return _state == ToastState.Out || _state == ToastState.Inactive;
	}
}
