/*
 * Tweens Unity's global Time.timeScale between from and to, which changes the speed of every
 * time-scaled update. Begin starts from the current scale, and a zero duration applies the target
 * at once.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Time")]
public class TweenTime : UITweener
{
	/// <summary>
	/// The ranges limit only inspector input; Begin can set to to any value.
	/// </summary>
	[Range(0f, 1f)] public float from = 1.0f;
	[Range(0f, 1f)] public float to = 1.0f;
	
	/// <summary>
	/// Tweened time scale value.
	/// </summary>
	
	public float value { get { return Time.timeScale; } set { Time.timeScale = value; } }
	
	/// <summary>
	/// Tween's current value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenTime Begin (GameObject go, float duration, float lTime)
	{
		TweenTime comp = UITweener.Begin<TweenTime>(go, duration);
		comp.from = comp.value;
		comp.to = lTime;
		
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
