/*
 * Tweens the value of a UIProgressBar and/or ClippedProgressBar on the same object, which are
 * looked up on first use of value. Normally it lerps from from to to. With m_Fixed it fills from 0
 * by the raw factor instead, capped at to, and jumps the tween's factor to 1 once the factor
 * reaches to.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Progress")]
public class TweenProgress : UITweener
{
	[Range(0f, 1f)] public float from = 1.0f;
	[Range(0f, 1f)] public float to = 1.0f;
	public bool m_Fixed = false;
	UIProgressBar m_ProgreeBar;
	ClippedProgressBar m_ClippedProgreeBar;
	bool mCached = false;

	void Cache ()
	{
		mCached = true;

		m_ProgreeBar = GetComponent<UIProgressBar>();
		m_ClippedProgreeBar = GetComponent<ClippedProgressBar>();
	}

	/// <summary>
	/// Tweened progress value.
	/// </summary>

	public float value
	{
		get
		{
			if (!mCached) Cache();

			// The getter prefers UIProgressBar, while the setter writes both bars when both exist;
			// with neither, it reads as 1 and writes nothing.
			if( m_ProgreeBar != null )
			{
				return m_ProgreeBar.value;
			}
			
			if( m_ClippedProgreeBar != null )
			{
				return m_ClippedProgreeBar.value;
			}
			return 1f;
		}
		set
		{
			if (!mCached) Cache();
			
			if( m_ProgreeBar != null )
			{
				m_ProgreeBar.value = value;
			}
			
			if( m_ClippedProgreeBar != null )
			{
				m_ClippedProgreeBar.value = value;
			}
		}
	}

	/// <summary>
	/// Tween's current value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) 
	{
		if( !m_Fixed )
		{
			value = Mathf.Lerp(from, to, factor);
		}
		else
		{
			// Example with to = 0.6: at factor 0.3 the bar shows 0.3, and at 0.6 tweenFactor is
			// set to 1 while the bar holds at 0.6; from plays no part here.
			if( factor >= to )
			{
				tweenFactor = 1f;
			}

			value = Mathf.Clamp(Mathf.Lerp(0f, 1f, factor), 0f, to);
		}
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenProgress Begin (GameObject go, float duration, float alpha)
	{
		TweenProgress comp = UITweener.Begin<TweenProgress>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	public override void SetStartToCurrentValue () { from = value; }
	public override void SetEndToCurrentValue () { to = value; }
}
