// Stand-in for NGUI's TweenAlpha (NGUI not shipped): tweens the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;

	UIRect mRect;

	UIRect cachedRect
	{
		get
		{
			if (mRect == null) mRect = GetComponent<UIRect>();
			return mRect;
		}
	}

	/// <summary>The target's alpha (1 when the object has no widget or panel).</summary>
	public float value
	{
		get { return cachedRect != null ? cachedRect.alpha : 1f; }
		set { if (cachedRect != null) cachedRect.alpha = value; }
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}
