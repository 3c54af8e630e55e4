// Stand-in for NGUI's UITweener (NGUI not shipped): a 0..1 factor advanced each Update by scaled or real time, after a delay, played once, looped or ping-ponged, forwards or back, with onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	/// <summary>The tweener whose onFinished delegates are running, else null.</summary>
	public static UITweener current;

	public Style style = Style.Once;
	/// <summary>True: advanced by real time, so it runs while the game is paused.</summary>
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	/// <summary>Lets groups of tweeners on one object be told apart.</summary>
	public int tweenGroup = 0;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;

	/// <summary>Factor change per second: 1 / duration, negative when playing in reverse.</summary>
	float amountPerDelta
	{
		get
		{
			if (duration == 0f) return mAmountPerDelta < 0f ? -1000f : 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	void Start() { DoUpdate(); }

	void Update() { DoUpdate(); }

	void OnDisable() { mStarted = false; }

	void DoUpdate()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;

		// The first update after a (re)start only fixes the start time; the delay counts from it.
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		float step = amountPerDelta;
		mFactor += (duration == 0f) ? Mathf.Sign(step) : step * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			// Bounces off either end and turns round.
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;

			if (current != this)
			{
				UITweener before = current;
				current = this;
				// A copy runs, so delegates may add or remove themselves while it does.
				if (onFinished != null) EventDelegate.Execute(new List<EventDelegate>(onFinished));
				current = before;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		if (onFinished == null) onFinished = new List<EventDelegate>();
		EventDelegate.Add(onFinished, del);
	}

	public void AddOnFinished(EventDelegate del)
	{
		if (onFinished == null) onFinished = new List<EventDelegate>();
		if (!onFinished.Contains(del)) onFinished.Add(del);
	}

	public void RemoveOnFinished(EventDelegate del)
	{
		if (onFinished != null) onFinished.Remove(del);
	}

	/// <summary>Applies the tween at a factor (clamped to 0..1).</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Sets the direction, enables the tweener and applies it at once.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		DoUpdate();
	}

	/// <summary>Back to the start of the current direction (factor 0 forwards, 1 in reverse), delay included.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public virtual void SetStartToCurrentValue() { }

	public virtual void SetEndToCurrentValue() { }

	/// <summary>The tweener of type T on go (group 0), added if missing, set up to play once forward over duration.</summary>
	public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp != null && comp.tweenGroup != 0)
		{
			comp = null;
			T[] comps = go.GetComponents<T>();
			for (int i = 0; i < comps.Length; ++i)
			{
				if (comps[i] != null && comps[i].tweenGroup == 0) { comp = comps[i]; break; }
			}
		}
		if (comp == null) comp = go.AddComponent<T>();

		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.mDuration = duration;
		comp.delay = delay;
		comp.mAmountPerDelta = duration > 0f ? Mathf.Abs(1f / duration) : 1000f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
