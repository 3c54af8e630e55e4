/*
 * Tweens only the alpha of the assigned Material's color and leaves its RGB unchanged; value reads
 * and writes that alpha and reads as 1 when no material is set, while OnUpdate feeds it a lerp
 * from from to to.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Alpha Materail")]
public class TweenAlphaMaterial : UITweener
{
	[Range(0f, 1f)] public float from = 1.0f;
	[Range(0f, 1f)] public float to = 1.0f;
	public Material m_Material = null;	

	bool mCached = false;

	void Cache ()
	{
		mCached = true;
	}

	/// <summary>
	/// Tweened alpha value.
	/// </summary>

	public float value
	{
		get
		{
			if (!mCached) Cache();

			if( m_Material != null )
			{
				return m_Material.color.a;
			}
			return 1f;
		}
		set
		{
			if (!mCached) Cache();
			
			if( m_Material != null )
			{
				// Color is a struct, so the copy has to be edited and assigned back before the
				// material changes.
				Color err = m_Material.color;
				err.a = value;
				m_Material.color = err;
			}
		}
	}

	/// <summary>
	/// Tween's current value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenAlphaMaterial Begin (GameObject go, float duration, float alpha)
	{
		TweenAlphaMaterial comp = UITweener.Begin<TweenAlphaMaterial>(go, duration);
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
