/*
 * Holds one control's inspector-edited movement tuning: jump forces, capsule-cast and
 * walkable-cast settings, lane-change rotations, curves and speeds, and audio clips. The only
 * logic is in the two lane-switch speed methods. Each one reads m_SwitchLaneVelocityCurve at a
 * progress value and blends between its air or ground Min and Max.
 */
using System;
using UnityEngine;

/// <summary>
/// Serialized per-control movement tuning, edited in the inspector.
/// </summary>
[Serializable]
public class ControlSettings
{
    public string m_ControlName = string.Empty;
    public float m_JumpForce = 30.0f;
    public float m_SwipeJumpForce = 30.0f;

    [Header("~ CapsuleCast Collision ~")]
    public Transform m_CC_RootTransform;
    public Transform m_CC_StandTransform;
    public Transform m_CC_DuckTransform;
    public float m_CC_Radius = 0.28f;
    public float m_CC_Distance = 0.25f;

    [Header("~ Walking Cast ~")]
    public float m_WalkableSphereRadius = 0.28f;
    /// <summary>
    /// Length of the downward cast that checks for walkable ground.
    /// </summary>
    public float m_WalkableLenght = 0.01f;

    [Header("~ LaneChange ~")]
    public float m_LaneWidth = 3.0f;
    public float m_LaneChangeYRotationAirMax = 85.0f;
    public float m_LaneChangeYRotationGroundMax = 85.0f;
    public float m_LaneChangeZRotationAirMax = 25.0f;
    public float m_LaneChangeZRotationGroundMax = 25.0f;

    public float m_LaneChangeRadius = 0.3f;
    public float m_LaneChangeLength = 3.0f;
    public float m_LaneChangeSize = 0.35f;
    public Vector3 m_LaneChangePosition = new Vector3(0.0f, 0.75f, 0.5f);
    public AnimationCurve m_LaneChangeYRotationCurve;
    public AnimationCurve m_LaneChangeZRotationCurve;
    public AnimationCurve m_LaneChangePositionCurve;
    public AnimationCurve m_SwitchLaneVelocityCurve;
    /// <summary>
    /// Min and Max name the ends of the curve-driven lerp, not an order. Here each Max is smaller
    /// than its Min.
    /// </summary>
    public float m_SwitchLaneSpeedGroundMin = 0.3f;
    public float m_SwitchLaneSpeedGroundMax = 0.2f;
    public float m_SwitchLaneSpeedAirMin = 0.2f;
    public float m_SwitchLaneSpeedAirMax = 0.125f;

    

    [Header("~ Audio ~")]
    public AudioPoolClip m_AudioMove;
    public AudioPoolRandomClip m_AudioJump;
    public AudioPoolRandomClip m_AudioLand;
    public AudioPoolRandomClip m_AudioSlam;
    public AudioPoolClip m_AudioDuck;
    public AudioPoolClip m_AudioDoubleJump;
    public AudioPoolRandomClip m_AudioLaneSwap;

    public float SwitchLaneSpeedAir(float lProgress)
    {
        // The curve's output is the blend weight, and Mathf.Lerp clamps it to 0..1. Example: a
        // weight of 0 gives 0.2, 1 gives 0.125 and 0.5 gives 0.1625. Weights above 1 stay at
        // 0.125.
        return Mathf.Lerp(m_SwitchLaneSpeedAirMin, m_SwitchLaneSpeedAirMax, m_SwitchLaneVelocityCurve.Evaluate(lProgress));
    }

    public float SwitchLaneSpeedGround(float lProgress)
    {
        // This uses the same curve as the air version, with the ground ends instead. Example: a
        // weight of 0.5 gives 0.25, halfway between 0.3 and 0.2.
        return Mathf.Lerp(m_SwitchLaneSpeedGroundMin, m_SwitchLaneSpeedGroundMax, m_SwitchLaneVelocityCurve.Evaluate(lProgress));
    }
}
