/*
 * Holds the settings ChaseHandler reads for each path point. They set how it jumps to the point
 * (height, tween curve, delay, speed, use of the player's x) and, through the action type, what it
 * does after landing.
 */
using UnityEngine;
using AdvancedInspector;

/// <summary>
/// After landing, Bounce jumps on at once, Distance waits for the player to come within range,
/// Trigger waits for DoTrigger and Finish ends the chase.
/// </summary>
public enum eChaseActionType
{
    Bounce,
    Distance,
    Trigger,
    Finish
}

[System.Serializable]
[AdvancedInspector]
public class ChaseData : ResolvableTransformReference
{
    public eChaseActionType m_ActionType = eChaseActionType.Bounce;
    public float m_Height = 2.0f;
    public AnimationCurve m_NodeTweenCurve = AnimationCurve.Linear(0.0f,0.0f, 1.0f, 1.0f);
    public float m_Delay;

    public bool m_PlayerX;

    public bool m_OverrideVelocity;

    [Inspect("OverrideVelocity", true)]
    public float m_Velocity;

    [Group("Land",1)]
    public string m_AnimationLand;

    /// <summary>
    /// ChaseHandler only checks whether these are set; the DoTrigger message is broadcast to the
    /// path point itself.
    /// </summary>
    [Group("Land")]
    public GameObject m_LandTrigger;

    [Group("Jump",2)]
    public string m_AnimationJump;

    [Group("Jump")]
    public GameObject m_JumpTrigger;

    public ChaseData()
    {
    }

    public bool OverrideVelocity()
    {
        return m_OverrideVelocity;
    }

    public override string ToString()
    {
        return string.Empty;
    }
}
