/*
 * Moves an object toward the player's x position whenever the player performs a chosen action.
 * Start subscribes to the player's action callback and records the origin. A matching action, once
 * the cooldown since the last move has passed, sets a start delay, which Update counts down before
 * DoMove runs. DoMove picks the target x and starts the move timer. While that timer runs, Update
 * slides x along the speed curve and lifts y along the height curve, and the start and end trigger
 * lists fire at each end of the move.
 */
using AdvancedInspector;
using System;
using UnityEngine;

[AdvancedInspector]
[Serializable]
public class PlayerActionTrack : MonoBehaviour
{
    #region Members
    // Inspector tuneable variables.
    [SerializeField] private PlayerController.eAction m_PlayerAction = PlayerController.eAction.Land;
    [SerializeField] private float m_DelayMove;
    /// <summary>
    /// Cooldown in real seconds, measured from the start of the previous move.
    /// </summary>
    [SerializeField] private float m_WaitNextMove;

    [SerializeField] [Group("Triggers", 5)] private TriggerReceiver[] m_MoveStartTrigger;
    [SerializeField] [Group("Triggers")] private TriggerReceiver[] m_MoveEndTrigger; 

    [SerializeField] [Group("X Controls", 10)] private float m_MoveTime;
    /// <summary>
    /// Bounds are offsets from the position recorded in Start.
    /// </summary>
    [SerializeField] [Group("X Controls")][RangeValue(-40, 40)] private RangeFloat m_XBounds;
    [SerializeField] [Group("X Controls")][Expandable(false)] private AnimationCurve m_SpeedCurve;

    [SerializeField] [Group("Y Controls", 20)] private float m_YHeight;
    [SerializeField] [Group("Y Controls")] private AnimationCurve m_YCurve;

    // Visualise move distance
    [SerializeField] [Group("Editor", "", 100, 1.0f, 1.0f, 0.9f)] private Vector3 m_VisulisationScale;
    [SerializeField] [Group("Editor")] private Vector3 m_VisulisationOffset;

    private float m_DelayTimer;
    private float m_WaitTimer;
    private Vector3 m_OriginPos;
    private Vector3 m_StartPos;
    private Vector3 m_EndPos;
    private float m_MoveTimer;
    #endregion

    #region Unity Methods
    void Start()
    {
        SingletonMonoBehaviour<PlayerController>.Instance.CharacterActionCallback += GameActionCallback;
        m_OriginPos = transform.position;
    }
    void Update()
    {
        // Start delay if set
        if (m_DelayTimer > 0)
        {
            m_DelayTimer -= Time.deltaTime;
            // Once the delay is used up, this starts the move in the same frame.
            MoveFinishedCheck();
        }

        // Move the object
        if (m_MoveTimer > 0)
        {
            m_MoveTimer -= Time.deltaTime;
            Vector3 lPos = transform.position;
            // Progress from 0 to 1: with m_MoveTime 2 and 0.5 s left it is 1 - 0.25 = 0.75.
            float lNorm = 1f - ((1 / m_MoveTime) * m_MoveTimer);
            lPos.x = Mathf.Lerp(m_StartPos.x, m_EndPos.x,m_SpeedCurve.Evaluate( lNorm));
            // Height is added to the y the move started from, so the object ends there again if
            // the curve ends at 0.
            lPos.y = m_StartPos.y + Mathf.Lerp(0, m_YHeight, m_YCurve.Evaluate(lNorm));
            transform.position = lPos;
            // The end triggers are fired once, when the move ends.
            if (m_MoveTimer <= 0)
            {
                ActivateTrigger(m_MoveEndTrigger);
            }
        }
    }
    #endregion

    #region Private Methods
    private void GameActionCallback(PlayerController.eAction lAction)
    {
        if (m_PlayerAction == lAction)
        {
            // m_WaitTimer starts at 0, so the first action only has to come after m_WaitNextMove
            // seconds of real time.
            if (Time.realtimeSinceStartup - m_WaitTimer >= m_WaitNextMove)
            {
                // With no delay set, MoveFinishedCheck starts the move at once; otherwise Update
                // finishes the countdown.
                m_DelayTimer = m_DelayMove;
                MoveFinishedCheck();
            }
        }
    }

    //  Check if the move is finished
    private  void MoveFinishedCheck()
    {
        if (m_DelayTimer <= 0)
        {
            DoMove();
            m_WaitTimer = Time.realtimeSinceStartup;
        }
    }

    private void DoMove()
    {
        m_StartPos = transform.position;
        m_EndPos = m_StartPos;

        // The target x is the player's x kept inside origin plus bounds: origin 0, bounds -10..10
        // and the player at 15 give 10.
        m_EndPos.x = Mathf.Clamp(SingletonMonoBehaviour<PlayerController>.Instance.TransformRoot.position.x, m_OriginPos.x + m_XBounds.min, m_OriginPos.x + m_XBounds.max);

        m_MoveTimer = m_MoveTime;

        ActivateTrigger(m_MoveStartTrigger);
    }
    #endregion 

    public void ActivateTrigger( TriggerReceiver[] lReceivers)
    {
        if (lReceivers != null)
        {
            if (lReceivers.Length > 0)
            {
                for (int i = 0, n = lReceivers.Length; i < n; ++i)
                {
                    TriggerReceiver lTrigger = lReceivers[i];
                    if (lTrigger != null)
                    {
                        if (lTrigger.m_Delay > 0)
                        {
                            // Delayed receivers are passed to InvokeFF with the name of
                            // InvokeTrigger and their delay; the others fire at once.
                            this.InvokeFF("InvokeTrigger", lTrigger.m_Delay, lTrigger);
                        }
                        else
                        {
                            lTrigger.DoTrigger();
                        }
                    }
                }
            }
        }
    }
    public void InvokeTrigger(TriggerReceiver lTriggerReceiver)
    {
        lTriggerReceiver.DoTrigger();
    }
}
