// Stand-in for NGUI's TweenFill (NGUI not shipped): tweens the fill amount of the sprite or texture on its object.
using UnityEngine;

public class TweenFill : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;

	UIBasicSprite mSprite;

	UIBasicSprite cachedSprite
	{
		get
		{
			if (mSprite == null) mSprite = GetComponent<UIBasicSprite>();
			return mSprite;
		}
	}

	/// <summary>The sprite's fill amount (1 when the object has no sprite).</summary>
	public float value
	{
		get { return cachedSprite != null ? cachedSprite.fillAmount : 1f; }
		set { if (cachedSprite != null) cachedSprite.fillAmount = value; }
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}
