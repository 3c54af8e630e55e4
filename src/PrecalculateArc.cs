/*
 * Jump and camera arc settings that build CalculatedArc instances for a hop whose landing is
 * higher or lower than its take-off. Keyframe values are in units of the jump height, so a landing
 * height is added to the curve as landHeight / jumpHeight, and CalculatedArc scales it back by the
 * height. The jump arc uses m_Curve with m_FallJumpUP, and the camera arc uses m_CameraCurve with
 * m_FallCameraUP. A zero landing height returns the base curve unchanged, while the coin arc
 * values are only stored and exposed.
 */
using UnityEngine;
using AdvancedInspector;

[System.Serializable]
[ExpandableAttribute()]
public class PrecalculateArc 
{
    [SerializeField]
    AnimationCurve m_Curve;

    // Camera    

    [SerializeField]
    [Group("- Camera - ", 10)]
    AnimationCurve m_CameraCurve;    

    // Jump

    [SerializeField]
    bool m_SmoothTangents = false;
    [SerializeField]
    bool m_FallingCamera = false;

    public bool FallingCamera { get { return m_FallingCamera; } }

    [SerializeField]
    int m_JumpCount = 1;
    [SerializeField]
    float m_JumpHeight = 1f;

    public float JumpHeight
    {
        get { return m_JumpHeight; }
        set { m_JumpHeight = value; }
    }

    [SerializeField]
    float m_JumpDistance = 1f;

    public float JumpDistance
    {
        get { return m_JumpDistance; }
        set { m_JumpDistance = value; }
    }

    [SerializeField]
    float m_RoundDistance = 1f;

    [SerializeField]
    float m_FallJumpUP = 1.0f;
    [Group("- Camera - ", 10)]
    [SerializeField]
    float m_FallCameraUP = 1.0f;

    // - Coin Arc -

    [SerializeField]
    [Group("- Coin Arc - ", 20)]
    float m_Distance = 1f;


    public float Distance { get {return m_Distance; } }

    [Group("- Coin Arc - ", 20)]
    [SerializeField]
    [RangeValue(0, 1)]
    RangeFloat m_Activation;

    public RangeFloat Activation { get { return m_Activation; } }

    /// <summary>
    /// With a jump height of 0 or less, no shifting happens and the main curve is wrapped as it is.
    /// </summary>
    public CalculatedArc RecalculateJumpArc(float lLandHeight)
    {
        if(m_JumpHeight > 0)
            return RecalculateJumpArc(m_Curve, lLandHeight, m_FallJumpUP);

        return new CalculatedArc(m_Curve,m_JumpHeight, m_JumpDistance);
    }

    public CalculatedArc RecalculateCameraArc(float lLandHeight)
    {
        if (m_JumpHeight > 0)
            return RecalculateJumpArc(m_CameraCurve, lLandHeight, m_FallCameraUP);

        return new CalculatedArc(m_Curve, m_JumpHeight, m_JumpDistance);
    }

    private CalculatedArc RecalculateJumpArc(AnimationCurve lBaseCurve, float lLandHeight, float lFallUp)
    {
        Keyframe[] lKeyframes = lBaseCurve.keys;
        AnimationCurve lCurve = null;

        // process curve
        if (lLandHeight > 0)
        {
            float lChange = 1.0f / m_JumpHeight;
            for (int i = 1; i < lKeyframes.Length; ++i)
            {
                lKeyframes[i].value += lChange * lLandHeight;
            }
        }
        else if (lLandHeight < 0)
        {
            // For a lower landing, key 1 is then rebuilt so the arc still rises first, which needs
            // at least two keys. Example: height 2, fall-up 1, landing -2, key 1 at 1: the shift
            // gives 0, then 0.5 * 1 + 0 * (0.5 * 1) = 0.5, which is 1 unit up after scaling.
            float lChange = 1.0f / m_JumpHeight;
            for (int i = 1; i < lKeyframes.Length; ++i)
            {
                lKeyframes[i].value += lChange * lLandHeight;
            }
            // Gap at  start for falling
            lKeyframes[1].value = (lChange * lFallUp) + (lKeyframes[1].value * (lChange * (m_JumpHeight - lFallUp)));
        }
        else
        {
            return new CalculatedArc(lBaseCurve, m_JumpHeight, m_JumpDistance);
        }


        // create curve and smooth it
        lCurve = new AnimationCurve(lKeyframes);
        // With smoothing off, the tangents kept from the base keys stay as they were even though
        // the key values have moved.
        if (m_SmoothTangents)
        {
            lCurve.SmoothAllTangents();
        }

        // return calculated arc
        return new CalculatedArc(lCurve, m_JumpHeight, m_JumpDistance);
    }

    /// <summary>
    /// Adds 1 before snapping to the nearest multiple of m_RoundDistance. Example: step 2 and
    /// distance 4.5 give 5.5 / 2 = 2.75, which rounds to 3, giving 6; without the added 1 the
    /// result would be 4.
    /// </summary>
    public float RoundDistance(float lDistance)
    {
        // my matheaticial ability is not good enough
        // to do this mathaticaly
        lDistance += 1; // hack :/

        return Mathf.RoundToInt(lDistance / m_RoundDistance) * m_RoundDistance;
    }
}
