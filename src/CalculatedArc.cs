/*
 * Wraps a jump-shaped AnimationCurve with the height and horizontal distance it was built for.
 * Callers evaluate it either by curve time or by distance travelled. When the height is positive,
 * the distance methods divide by the jump distance and the result is scaled by the height.
 */
using UnityEngine;
using AdvancedInspector;

[ExpandableAttribute(true)]
public class CalculatedArc
{
    [Inspect]
    AnimationCurve m_Curve;

    float m_JumpHeight = 1f;
    float m_JumpDistance = 1f;

    public CalculatedArc(AnimationCurve lCurve, float lJumpHeight, float lJumpDistance)
    {
        m_Curve = lCurve;
        m_JumpHeight = lJumpHeight;
        m_JumpDistance = lJumpDistance;
    }

    /// <summary>
    /// Both end properties read the last key, so the curve must hold at least one key.
    /// </summary>
    public float EndValue { get { return m_Curve.keys[m_Curve.keys.Length - 1].value; } }

    public float EndTime { get { return m_Curve.keys[m_Curve.keys.Length - 1].time; } }

    public float JumpDistance { get { return m_JumpDistance; } }

    public float JumpHeight { get { return m_JumpHeight; } }

    public float Evaluate(float lTime)
    {
        return m_Curve.Evaluate(lTime);
    }

    /// <summary>
    /// Example with height 3 and distance 4: a distance of 2 becomes curve time 0.5, and a curve
    /// value of 1 there gives 3. With a height of 0 or less, the distance is used directly as time
    /// and the value is not scaled.
    /// </summary>
    public float EvaluateDistance(float lDistance, float lDistantOffest = 0f)
    {
        if (m_JumpHeight > 0)
        {
            lDistance = (1f / (m_JumpDistance + lDistantOffest)) * lDistance;
            return m_Curve.Evaluate(lDistance) * m_JumpHeight;
        }

        return m_Curve.Evaluate(lDistance);
    }

    public float DistanceScaled(float lDistance)
    {
        if (m_JumpHeight > 0)
            return (1f / m_JumpDistance) * lDistance;

        return lDistance;
    }
}
