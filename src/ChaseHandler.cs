/*
 * Moves an object through the points of a path in a series of hops, run by a state machine in
 * Update. It waits for the player to come within m_TriggerRadius or for DoTrigger, sets up a jump
 * from the next point's ChaseData, moves along it, then lands and picks the next state from the
 * action type. Progress is measured along z only: x and z are lerped, while y follows a
 * precalculated arc or a plain lerp. DoTrigger is broadcast to path points on departure and
 * landing, and the follow callbacks toggle the player's reversed mode, which Finished undoes.
 */
using AdvancedInspector;
using UnityEngine;
using WhiteCat.Paths;

[AdvancedInspector]
public class ChaseHandler : CollectablePath<ChaseData>
{
    /// <summary>
    /// Start waits only for DoTrigger; Wait also polls player distance when the current action type
    /// is Distance.
    /// </summary>
    private enum eChaseState
    {
        Start,
        Wait,
        Jump,
        Move,
        Complete
    }

    [SerializeField]
    private float m_Velocity = 25.0f;
    [SerializeField]
    private float m_TriggerRadius = 8.0f;
    /// <summary>
    /// Fraction of the remaining angle toward the next point covered each frame.
    /// </summary>
    [SerializeField]
    private float m_LookAtDirectionLerp = 0.5f;

    /// <summary>
    /// When set, the handler stays in Start until DoTrigger instead of watching player distance.
    /// </summary>
    [SerializeField]
    private bool m_ChaseTriggered;
    [SerializeField]
    private bool m_LookAtDirection;

    private Vector3 m_StartPosition;
    private ChaseHandler.eChaseState m_State;
    /// <summary>
    /// Index of the next path point to jump to; m_Index - 1 is the point last reached.
    /// </summary>
    private int m_Index;
    private Vector3 m_Pos;
    private float m_JumpDistance;
    private CalculatedArc m_JumpArc;
    private PrecalculateArc m_PrecalculateArc;
    private Vector3 m_NextPlatfromPos;
    private GameObject m_NextPlatfrom;
    /// <summary>
    /// Data of the point being jumped to, kept after landing, so during Wait it belongs to the
    /// point the handler stands on.
    /// </summary>
    private ChaseData m_NextChaseData;
    private Vector3 m_CurrentPlatfromPos;
    /// <summary>
    /// Distance along z of the current jump; m_JumpDistance counts up to it.
    /// </summary>
    private float m_NodeDistance;
    private eChaseActionType m_ChaseType;
    private FFAnimation m_Animation;
    private bool m_Reversed;
    private float m_Delay;
    private Quaternion m_NodeDirectionStart;
    private Quaternion m_NodeDirectionEnd;

    private void Start()
    {
        if (GetPathPointCount() > 0)
        {
            m_StartPosition = transform.position;
            m_Index = 0;
            m_Pos = m_StartPosition;
            // One shared arc object serves every jump; its height and distance are overwritten
            // before each recalculation.
            m_PrecalculateArc = SingletonMonoBehaviour<GeneratedTrackManager>.Instance.m_PrecalculateArcs[6];
            // The Distance type makes the first Wait poll the player's distance.
            m_ChaseType = eChaseActionType.Distance;
            if (!this.m_ChaseTriggered)
            {
                // With m_ChaseTriggered set, the state stays at its default, Start.
                this.m_State = ChaseHandler.eChaseState.Wait;
            }

            Animation animation = base.gameObject.GetComponentInChildren<Animation>();
            if (animation != null)
            {
                m_Animation = new FFAnimation(animation);
            }
            else
            {
                
                // If no animation is present yet, it is wrapped once the referenced object has
                // loaded.
                ObjectReference objRef= GetComponentInChildren<ObjectReference>();
                if (objRef != null)
                {
                    objRef.RefLoadedCallback += this.LoadedCallback;
                }
            }
        }
        else
        {
            // Without path points the component disables itself.
            enabled = false;
        }
    }
    public void LoadedCallback(GameObject lGo)
    {
        // An animation already found in Start is kept.
        if (m_Animation == null)
        {
            m_Animation = new FFAnimation(lGo.GetComponentInChildren<Animation>());
        }
    }
    
    private void Update()
    {
        switch (this.m_State)
        {
            case ChaseHandler.eChaseState.Wait:
                {
                    if (this.m_ChaseType == eChaseActionType.Distance)
                    {
                        // Pins the handler to the point last reached so it follows a moving path
                        // point; before the first jump m_Index is 0 and nothing moves.
                        this.RefreshPosition();
                        if ((base.transform.position - SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position).magnitude <= this.m_TriggerRadius)
                        {
                            this.m_State = ChaseHandler.eChaseState.Jump;
                            break;
                        }
                    }
                    break;
                }
            case ChaseHandler.eChaseState.Jump:
                {
                    if (this.m_Index == 0)
                    {
                        // The first jump starts from the current position; FollowReference is
                        // disabled so it stops moving the handler during the chase.
                        this.m_CurrentPlatfromPos = base.transform.position;
                        FollowReference component = base.GetComponent<FollowReference>();
                        if (component != null)
                        {
                            component.enabled = false;
                        }
                    }
                    else
                    {
                        this.m_CurrentPlatfromPos = this.m_NextPlatfromPos;
                        // Leaving a point sends DoTrigger to it if it has a jump trigger, or if it
                        // has neither trigger.
                        if (this.m_NextPlatfrom != null && ((this.m_NextChaseData.m_LandTrigger == null && this.m_NextChaseData.m_JumpTrigger == null) || this.m_NextChaseData.m_JumpTrigger != null))
                        {
                            this.m_NextPlatfrom.BroadcastMessage("DoTrigger", string.Empty, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    this.m_NextChaseData = this.GetPathData(this.m_Index);
                    if (this.m_NextChaseData != null)
                    {
                        this.m_ChaseType = this.m_NextChaseData.m_ActionType;
                        this.PlayAnimation(this.m_NextChaseData.m_AnimationJump);
                        this.m_Delay = this.m_NextChaseData.m_Delay;
                    }
                    else
                    {
                        // No data for this index means the chase finishes on landing.
                        this.m_ChaseType = eChaseActionType.Finish;
                    }
                    Transform pathPoint = this.GetPathPoint(this.m_Index);
                    if (pathPoint != null)
                    {
                        this.m_NextPlatfrom = pathPoint.gameObject;
                        this.m_NextPlatfromPos = pathPoint.position;

                        if( this.m_NextChaseData.m_PlayerX )
                        {
                            // Replaces the target x with the player's, read once when the jump
                            // starts.
                            this.m_NextPlatfromPos.x = SingletonMonoBehaviour<PlayerController>.Instance.TransformRoot.position.x;
                        }

                        // Advanced here, so from now on m_Index points past the jump's target.
                        this.m_Index++;
                        this.m_PrecalculateArc.JumpHeight = this.m_NextChaseData.m_Height;
                        this.m_PrecalculateArc.JumpDistance = this.m_NextPlatfromPos.z - this.m_CurrentPlatfromPos.z;
                        if (this.m_NextChaseData.m_Height > 0f)
                        {
                            // The arc is rebuilt only for positive heights; otherwise Move lerps
                            // y.
                            this.m_JumpArc = this.m_PrecalculateArc.RecalculateJumpArc(this.m_NextPlatfromPos.y - this.m_CurrentPlatfromPos.y);
                        }
                        // Going from z 10 to z 30 gives 20, which at the default velocity of 25
                        // takes 0.8 s; if the target is not ahead in z this is zero or negative
                        // and the first moving frame lands at once.
                        this.m_NodeDistance = this.m_NextPlatfromPos.z - this.m_CurrentPlatfromPos.z;
                        if (this.m_LookAtDirection)
                        {
                            this.m_NodeDirectionStart = base.transform.rotation;
                            this.m_NodeDirectionEnd = Quaternion.LookRotation(this.m_NextPlatfromPos - base.transform.position, Vector3.up);
                        }
                        this.m_JumpDistance = 0f;
                        this.m_State = ChaseHandler.eChaseState.Move;
                        break;
                    }
                    // The state stays Jump, so the lookup is retried next frame.
                    Debug.LogWarning("Chase Handler : Missing PathPoint");
                    break;
                }
            case ChaseHandler.eChaseState.Move:
                {
                    // The point's delay runs out before any movement starts.
                    if (m_Delay > 0.0f)
                    {
                        m_Delay -= Time.deltaTime;
                    }
                    else
                    {
                        float distance;
                        if (m_NextChaseData != null && m_NextChaseData.m_OverrideVelocity)
                        {
                            distance = m_NextChaseData.m_Velocity * Time.deltaTime;
                        }
                        else
                        {
                            distance = m_Velocity * Time.deltaTime; ;
                        }

                        this.m_JumpDistance = this.m_JumpDistance + distance;
                        if (this.m_JumpDistance >= this.m_NodeDistance)
                        {
                            this.m_JumpDistance = this.m_NodeDistance;
                            // The land trigger fires only when points remain and the type is not
                            // Finish; the last point gets DoTrigger from Finished instead.
                            if (this.m_NextChaseData.m_LandTrigger != null && this.m_Index < this.GetPathPointCount() && this.m_ChaseType != eChaseActionType.Finish)
                            {
                                this.m_NextPlatfrom.BroadcastMessage("DoTrigger", string.Empty, SendMessageOptions.DontRequireReceiver);
                            }
                            if (this.m_Index >= this.GetPathPointCount())
                            {
                                this.Finished();
                            }
                            else
                            {
                                this.PlayAnimation(this.m_NextChaseData.m_AnimationLand);
                                base.transform.position = this.m_NextPlatfromPos;
                                switch (this.m_ChaseType)
                                {
                                    case eChaseActionType.Bounce:
                                        this.m_State = ChaseHandler.eChaseState.Jump;
                                        // Re-entering Update sets up the next jump in this same
                                        // frame, so a bounce does not pause for a frame.
                                        this.Update();
                                        break;
                                    case eChaseActionType.Distance:
                                    case eChaseActionType.Trigger:
                                        this.m_State = ChaseHandler.eChaseState.Wait;
                                        break;
                                    case eChaseActionType.Finish:
                                        this.Finished();
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Progress fraction through the tween curve: 5 of 20 units gives 0.25.
                            float d = this.m_NextChaseData.m_NodeTweenCurve.Evaluate(1f / this.m_NodeDistance * this.m_JumpDistance);
                            this.m_Pos.x = Mathf.Lerp(this.m_CurrentPlatfromPos.x, this.m_NextPlatfromPos.x, d);
                            if (this.m_NextChaseData.m_Height > 0f && this.m_JumpArc != null)
                            {
                                // The arc output is scaled by its height and added to the start y.
                                this.m_Pos.y = this.m_CurrentPlatfromPos.y + this.m_JumpArc.Evaluate(d) * this.m_JumpArc.JumpHeight;
                            }
                            else
                            {
                                this.m_Pos.y = Mathf.Lerp(this.m_CurrentPlatfromPos.y, this.m_NextPlatfromPos.y, d);
                            }
                            this.m_Pos.z = Mathf.Lerp(this.m_CurrentPlatfromPos.z, this.m_NextPlatfromPos.z, d);
                            base.transform.position = this.m_Pos;
                            if (m_LookAtDirection)
                            {
                                
                                // Using the same fraction every frame eases the rotation toward
                                // the target.
                                base.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.m_NodeDirectionEnd, m_LookAtDirectionLerp);
                            }
                        }
                    }
                    break;
                }
            case ChaseHandler.eChaseState.Complete:
                this.RefreshPosition();
                break;
        }
    }

    /// <summary>
    /// Ends the chase, signals the last point and leaves reversed mode if a follow callback turned
    /// it on.
    /// </summary>
    private void Finished()
    {
        this.m_State = ChaseHandler.eChaseState.Complete;
        if (this.m_NextPlatfrom != null)
        {
            this.m_NextPlatfrom.BroadcastMessage("DoTrigger", string.Empty, SendMessageOptions.DontRequireReceiver);
        }
        if (this.m_Reversed)
        {
            SingletonMonoBehaviour<PlayerController>.Instance.ReverseGame(false);
            this.m_Reversed = false;
        }
    }

    /// <summary>
    /// Snaps to the point last reached; does nothing before the first jump.
    /// </summary>
    private void RefreshPosition()
    {
        int lPreviousIndex = this.m_Index - 1;
        if (lPreviousIndex >= 0)
        {
            this.m_Pos = this.GetPathPoint(lPreviousIndex).position;
            base.transform.position = this.m_Pos;
        }
    }

    private void PlayAnimation(string lAnimation)
    {
        if (m_Animation != null)
        {
            this.m_Animation.Play(lAnimation,0f);
        }
    }

    /// <summary>
    /// Start always moves to Jump; Wait moves only when the current point's action type is Trigger;
    /// every other state ignores the call.
    /// </summary>
    public void DoTrigger()
    {
        switch (this.m_State)
        {
            case ChaseHandler.eChaseState.Start:
                this.m_State = ChaseHandler.eChaseState.Jump;
                return;
            case ChaseHandler.eChaseState.Wait:
                if (this.m_NextChaseData != null && this.m_NextChaseData.m_ActionType == eChaseActionType.Trigger)
                {
                    this.m_State = ChaseHandler.eChaseState.Jump;
                    return;
                }
                break;
            case ChaseHandler.eChaseState.Jump:
            case ChaseHandler.eChaseState.Move:
            case ChaseHandler.eChaseState.Complete:
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Remembers the reversal so Finished can undo it.
    /// </summary>
    public void StartFollow_Callback()
    {
        this.DoTrigger();
        SingletonMonoBehaviour<PlayerController>.Instance.ReverseGame(true);
        this.m_Reversed = true;
    }

    public void EndFollow_Callback()
    {
        this.DoTrigger();
        SingletonMonoBehaviour<PlayerController>.Instance.ReverseGame(false);
        this.m_Reversed = false;
    }

    public void PathTrigger(TriggerKeyStruct lPathTriggerData)
    {
        switch (lPathTriggerData.m_Type)
        {
            case eTriggerKeyframeType.Distance:
            case eTriggerKeyframeType.FireTrigger:
            case eTriggerKeyframeType.Trigger:
                break;
        }
    }

}
