using UnityEngine;

/// <summary>
/// Custom defined Tween to add some waiting time between other tweens.
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Wait")]
public class TweenWait : UITweener
{
    /// <summary>
    /// Reads and writes the global Time.timeScale, so setting this changes the speed of the whole
    /// game, not just this tween.
    /// </summary>
    public float value { get { return Time.timeScale; } set { Time.timeScale = value; } }

    protected override void OnUpdate (float factor, bool isFinished)
    {
    }

    static public TweenWait Begin (GameObject go, float duration, float lTime)
    {
        TweenWait comp = Begin<TweenWait>(go, duration, 0f);

        // A zero or negative duration ends the wait at once and disables the component, so no
        // per-frame update follows.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

}
