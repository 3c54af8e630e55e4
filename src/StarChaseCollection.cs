/*
 * Moves a collectable star along its path points as a chain of hops, driven by a state machine in
 * Update. Start schedules Start_Invoke two seconds later, which enters Wait only if the
 * collectable is active. In Wait, the player coming within the trigger radius leads to Land, which
 * picks the next point and builds an arc. Move then follows that arc. After each hop, Distance
 * chases wait for the player again, while bounce types land and hop straight on. After the last
 * point the state is Complete, where BounceCollectible fails if the player lacks the spawned
 * specks.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

[AdvancedInspector(true)]
public class StarChaseCollection : CollectablePath<ResolvableTransformReference>
{
    public enum eStarChaseType
    {
        Distance,
        Bouce,
        BounceCollectible
    }

    public eStarChaseType m_ChaseType;

    private enum eStarChaseState
    {
        Start,
        Wait,
        Land,
        Move,
        Complete,
        Fail
    }

    /// <summary>
    /// Units per second along z during a hop; at 25 and 60 frames per second, a 10-unit hop takes
    /// about 24 frames.
    /// </summary>
    public float m_Velocity = 25f;
    public float m_TriggerRadius = 8f;

    private Vector3 m_StartPosition;
    /// <summary>
    /// Defaults to Start, the enum's first value, which Update ignores, so nothing moves until
    /// Start_Invoke sets Wait.
    /// </summary>
    private eStarChaseState m_State;
    /// <summary>
    /// Index of the next path point to hop to; m_Index - 1 is the last point reached.
    /// </summary>
    private int m_Index;

    private Vector3 m_Pos;
    private float m_ArcDistance;
    private CalculatedArc m_JumpArc;
    private PrecalculateArc m_PrecalculateArc;

    private Vector3 m_NextPlatfromPos;
    private Vector3 m_CurrentPlatfromPos;

    private float m_StarDistance;

    private UITweener[] m_Tweens;

    private List<AssetToken> m_TokenList;
    private CollectableReference m_CollectableReference;
    private float m_SnapHeightOffset;

    void Start()
    {
        // With no path points, the component disables itself and nothing else is set up.
        if (GetPathPointCount() > 0)
        {
            m_StartPosition = transform.position;
            m_Index = 0;
            m_Pos = m_StartPosition;
            // The first precalculated arc from GeneratedTrackManager is used for every hop.
            m_PrecalculateArc = SingletonMonoBehaviour<GeneratedTrackManager>.Instance.m_PrecalculateArcs[0];
            m_Tweens = GetComponentsInChildren<UITweener>();
            m_TokenList = new List<AssetToken>();
            // Checks on the collectable reference run two seconds later through Invoke; until then
            // the state stays Start.
            Invoke("Start_Invoke", 2f);
        }
        else
        {
            this.enabled = false;
        }
    }

    void Start_Invoke()
    {
        m_CollectableReference = GetComponent<CollectableReference>();
        if (m_CollectableReference == null || transform.childCount == 0)
        {
            this.enabled = false;
        }
        else
        {
            if (m_CollectableReference.CollectableActive)
            {
                m_State = eStarChaseState.Wait;
            }
            else
            {
                this.enabled = false;
            }
            // The snap offset raises each later hop's start point and is subtracted again when
            // measuring the landing height.
            m_SnapHeightOffset = m_CollectableReference.Details.m_SnapRule.HeightOffset;
        }
    }

    void Update()
    {
        switch (m_State)
        {
            case eStarChaseState.Wait:
                if (m_ChaseType == eStarChaseType.Distance)
                {
                    // Distance chases keep the star on the last point reached while waiting; at
                    // index 0, RefreshPosition changes nothing.
                    RefreshPosition();
                }
                if (Vector3.Distance(transform.position, SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position) <= m_TriggerRadius)
                {
                    m_State = eStarChaseState.Land;
                    // Looping tweens are switched to Once so they stop looping while the star
                    // hops.
                    StopTweens();
                }      
            break;
            case eStarChaseState.Land:                
                // The first hop starts where the star stands. Any FollowReference is turned off so
                // it no longer moves the star.
                if (m_Index == 0)
                {
                    m_CurrentPlatfromPos = transform.position;
                    var lFollow = GetComponent<FollowReference>();
                    if (lFollow != null)
                    {
                        lFollow.enabled = false;
                    }
                } 
                else
                {
                    // Later hops start at the previous target raised by the snap offset.
                    m_CurrentPlatfromPos = m_NextPlatfromPos;
                    m_CurrentPlatfromPos.y += m_SnapHeightOffset;

                    if (m_ChaseType == eStarChaseType.BounceCollectible)
                    {
                        // Spawn a star speck
                        var lCollectable = SingletonMonoBehaviour<ThemeManager>.Instance.GetCollectableByName("StarSpeck");                        
                        // For BounceCollectible, one pooled StarSpeck is placed at each landing
                        // after the first, named with the index and kept in m_TokenList. With N
                        // path points, this spawns N - 1 specks.
                        var lToken = lCollectable.GetPool.Take();
                        lToken.assetTransform.parent = transform.parent;
                        lToken.assetTransform.position = m_CurrentPlatfromPos;
                        lToken.assetGameObject.name = "StarSpeck-" + m_Index.ToString();                        

                        lToken.assetGameObject.SetActive(true);
                        m_TokenList.Add(lToken);
                    }

                }

                var lPath = GetPathPoint(m_Index);
                if (lPath != null)
                {
                    // Targets sit 2 units above the path point, the same lift RefreshPosition
                    // uses.
                    m_NextPlatfromPos = lPath.position;
                    m_NextPlatfromPos.y += 2f;
                    
                    m_Index++;

                    // The landing height is measured from the start minus the snap offset.
                    // Example: start y 3.5 with offset 0.5 and target y 5 gives 5 - 3 = 2.
                    m_JumpArc = m_PrecalculateArc.RecalculateJumpArc( m_NextPlatfromPos.y - (m_CurrentPlatfromPos.y - m_SnapHeightOffset));
                    // Hop length is the z difference alone; x and y progress as fractions of it.
                    m_StarDistance = m_NextPlatfromPos.z - m_CurrentPlatfromPos.z - 0;
                    m_ArcDistance = 0;                    
                    m_State = eStarChaseState.Move;
                }
                else
                {
                    // Without a path point the state stays Land, so this is retried and logged
                    // every frame.
                    Debug.LogWarning("StarChaseCollection : Missing PathPoint");
                }
            break;
            case eStarChaseState.Move:                
                float lMove = m_Velocity * Time.deltaTime;
                m_ArcDistance += lMove;

                // On the frame the hop finishes, the distance is clamped and the next state
                // chosen. After the last point the state is Complete and tweens restart. Distance
                // chases wait for the player again with looping tweens. Bounce types go to Land on
                // the next frame.
                if (m_ArcDistance >= m_StarDistance)
                {
                    m_ArcDistance = m_StarDistance;

                    if (m_Index >= GetPathPointCount())
                    {
                        m_State = eStarChaseState.Complete;

                        StartTweens();
                    }
                    else if (m_ChaseType == eStarChaseType.Distance)
                    {
                        m_State = eStarChaseState.Wait;
                        StartTweens();
                    }
                    else // Bounce / BounceCollectible
                    {
                        m_State = eStarChaseState.Land;
                    }
                }

                // x moves by the fraction of the hop done. y passes that fraction times
                // JumpDistance, which EvaluateDistance divides back out. Example: hop 10,
                // travelled 5 and JumpDistance 4 pass 2, giving curve time 0.5, which is scaled by
                // the height and added to the start y.
                m_Pos.x = Mathf.Lerp(m_CurrentPlatfromPos.x, m_NextPlatfromPos.x, (1f / m_StarDistance) * m_ArcDistance);
                m_Pos.y = m_CurrentPlatfromPos.y + m_JumpArc.EvaluateDistance(m_JumpArc.JumpDistance / m_StarDistance * m_ArcDistance);
                // z is measured from the hop's start, so on the frame that is clamped it lands on
                // the target.
                m_Pos.z = m_CurrentPlatfromPos.z + m_ArcDistance;

                transform.position = m_Pos;
            break;
            case eStarChaseState.Complete:
                // Keeps the star on the final target.
                RefreshPosition();

                // Fails when the player's root reaches the star while holding fewer specks than
                // were spawned, which is the path point count minus one.
                if (m_ChaseType == eStarChaseType.BounceCollectible &&
                    Vector3.Distance(transform.position, SingletonMonoBehaviour<PlayerController>.Instance.TransformRoot.position) <= m_TriggerRadius &&
                    SingletonMonoBehaviour<PlayerController>.Instance.StarSpecks < (GetPathPointCount() - 1))
                {
                    Fail();
                }              

            break;
            case eStarChaseState.Fail:
                break;
        }
    }

    void RefreshPosition()
    {
        // m_Index - 1 is the last point reached; the 2-unit lift matches the hop targets.
        var lIndex = m_Index - 1;
        if (lIndex >= 0)
        {
            m_Pos = GetPathPoint(lIndex).position;
            m_Pos.y += 2f;
            transform.position = m_Pos;
        }
    }

    /// <summary>
    /// Leaves each tween playing to the end of its current run instead of looping.
    /// </summary>
    void StopTweens()
    {
        if (m_Tweens != null)
        {
            foreach (var ltween in m_Tweens)
            {
                ltween.style = UITweener.Style.Once;
            }
        }
    }

    void StartTweens()
    {
        if (m_Tweens != null)
        {
            foreach (var ltween in m_Tweens)
            {
                ltween.style = UITweener.Style.Loop;
                ltween.PlayForward();
            }
        }
    }

    /// <summary>
    /// Jumps straight to Complete from any state, which ends hopping but keeps the repositioning
    /// and fail check running.
    /// </summary>
    public void Collected()
    {
        m_State = eStarChaseState.Complete;
    }

    /// <summary>
    /// The Fail case does nothing in Update, so the star stops where it is. The collectable
    /// reference found in Start_Invoke is deactivated, so it must have been set.
    /// </summary>
    public void Fail()
    {
        m_State = eStarChaseState.Fail;
        m_CollectableReference.gameObject.SetActive(false);
    }
}
