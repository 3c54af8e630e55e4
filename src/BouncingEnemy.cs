/*
 * Moves an object back and forth along x in steps, taking one step for each loop of a randomly
 * chosen animation clip. ResetObject finds the child Animation, picks the starting clip, works out
 * the step length and places the object on its starting step. BounceStart lets Update run, and
 * BounceStop halts it. Update treats each wrap of the animation time as the end of a step, and
 * between wraps it places the object along the x curve.
 */
using AdvancedInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AdvancedInspector]
[System.Serializable]
public class BouncingEnemy : MonoBehaviour
{
    #region Members
    // Inspector tuneable variables.
    [Restrict("RestrictAnimationName")]
    [SerializeField] private string[] m_LeftAnimation;
    [Restrict("RestrictAnimationName")]
    [SerializeField] private string[] m_RightAnimation;
    /// <summary>
    /// Only the span matters, since ResetObject uses |min| + max; bounds of -10 to 10 give a span
    /// of 20.
    /// </summary>
    [SerializeField] [RangeValue(-40, 40)] private RangeFloat m_XBounds;
    [SerializeField] private AnimationCurve m_XCurve;
    /// <summary>
    /// Number of steps across the span; a span of 20 with 4 steps makes each step 5 units long.
    /// </summary>
    [SerializeField] private int m_BounceCount = 1;
    [SerializeField] private int m_StartBounce;
    /// <summary>
    /// When set, each end of the span holds for one extra animation loop, without moving, before
    /// the object turns round.
    /// </summary>
    [SerializeField] private bool m_ReturnWait;
    [SerializeField] private bool m_StartLeft = true;

    // Visualise move distance
    [SerializeField][Group("Editor", "", 100, 1.0f, 0.9f, 0.9f)] private Vector3 m_VisulisationScale;
    [SerializeField][Group("Editor")] private Vector3 m_VisulisationOffset;

    // Timing.
    private float m_BounceDistance;
    /// <summary>
    /// Length of the current clip, set by SetAnimation; step timing and the curve input are both
    /// measured against it.
    /// </summary>
    private float m_BounceTime = 1;
    private float m_BounceTimer;
    /// <summary>
    /// The x where the current step begins; Update adds or subtracts the curve offset from it.
    /// </summary>
    private float m_BounceStartX;
    private int m_BounceCounter;
    private bool m_MoveLeft = true;
    private Animation m_Animation;
    private AnimationState m_AnimationState;
    private bool m_StopMovement;
    /// <summary>
    /// Keeps the first playing frame from being read as a wrap of the animation time.
    /// </summary>
    private bool m_FirstRun = true;
    private bool m_Update;

    #endregion

    #region Public Methods

    // Restrict method
    protected IList RestrictAnimationName()
    {
        // Searches inactive children too, and returns every state name on the first Animation
        // found so the Restrict attributes can list them; returns an empty array when there is no
        // Animation.
        Animation newState = GetComponentInChildren<Animation>(true) as Animation;

        if (newState != null)
        {
            List<string> listState = new List<string>();
            foreach (AnimationState state in newState)
            {
                listState.Add(state.name);
            }

            return listState.ToArray();
        }
        else
        {
            return new string[0];
        }
    }

    // Start - Used to initialize before first frame update.
    private void Start()
    {

    }

    // Public methods

    public void ResetObject()
    {
        // Example: bounds -10..10 and 4 steps give (10 + 10) / 4 = 5 units per step.
        m_BounceDistance = (Mathf.Abs(m_XBounds.min) + m_XBounds.max) / m_BounceCount;

        m_MoveLeft = m_StartLeft;


        m_Animation = (Animation)GetComponentInChildren<Animation>(true);

        if (m_Animation != null)
        {
            if (m_MoveLeft)
            {
                SetAnimation(m_LeftAnimation);
            }
            else
            {
                SetAnimation(m_RightAnimation);
            }
        }

        // With no child Animation or no state found, the component switches itself off.
        if (m_Animation == null || m_AnimationState == null)
        {
            enabled = false;
            return;
        }

        m_BounceCounter = Mathf.Clamp(m_StartBounce, 0, m_BounceCount);
        Vector3 pos = transform.position;
        // Moves to the left end of the span first, then out by whole steps: with |min| 10, a step
        // of 5 and start step 1, x becomes x - 10 + 5 = x - 5.
        pos.x -= Mathf.Abs(m_XBounds.min);
        pos.x = m_BounceStartX = pos.x + (m_BounceDistance * m_BounceCounter);
        transform.position = pos;


    }
    // Update is called once per frame
    private void Update()
    {

        if (m_Update)
        {

            // Check animation playing
            if (m_Animation.IsPlaying(m_AnimationState.name))
            {
                float oldTime = m_BounceTimer;
                // Time within the current loop; when this drops below last frame's value, the clip
                // has looped and one step is done.
                m_BounceTimer = m_AnimationState.time % m_BounceTime;

                // Animation has overflow and restarted, local timer similarly check and reset.
                if ((oldTime > m_BounceTimer) && m_FirstRun == false)
                {
                    m_BounceTimer = 0;

                    // Increment
                    if (m_MoveLeft)
                    {
                        // While m_MoveLeft is true, each loop moves the step origin by
                        // +m_BounceDistance and counts up.
                        if (m_BounceCounter < m_BounceCount)
                        {
                            SetAnimation(m_LeftAnimation);

                            // Set right and position.
                            Vector3 pos1 = transform.position;
                            m_BounceStartX += m_BounceDistance;
                            pos1.x = m_BounceStartX;
                            transform.position = pos1;
                            ++m_BounceCounter;

                        }
                        // At the last step the object either holds for one loop (m_ReturnWait,
                        // first pass) or turns round. The hold sets m_StopMovement, which skips
                        // the curve placement below, and the next wrap clears it.
                        if (m_BounceCounter >= m_BounceCount)
                        {

                            if (m_ReturnWait && m_StopMovement == false)
                            {
                                m_StopMovement = true;
                                SetAnimation(m_LeftAnimation);
                            }
                            else
                            {
                                SetAnimation(m_RightAnimation);
                                m_MoveLeft = false;
                                m_StopMovement = false;
                            }
                        }
                    }
                    else
                    {
                        // Mirror of the branch above: the origin moves by -m_BounceDistance and
                        // the counter falls to 0, where the same hold-or-turn rule applies.
                        if (m_BounceCounter > 0)
                        {
                            SetAnimation(m_RightAnimation);

                            // Set left and position.
                            Vector3 pos2 = transform.position;
                            m_BounceStartX -= m_BounceDistance;
                            pos2.x = m_BounceStartX;
                            transform.position = pos2;
                            --m_BounceCounter;
                        }
                        if (m_BounceCounter <= 0)
                        {
                            if (m_ReturnWait && m_StopMovement == false)
                            {
                                m_StopMovement = true;
                                SetAnimation(m_RightAnimation);
                            }
                            else
                            {
                                SetAnimation(m_LeftAnimation);
                                m_MoveLeft = true;
                                m_StopMovement = false;
                            }
                        }
                    }
                }

                // Animation lerp based on curve.
                if (m_StopMovement == false)
                {
                    if (m_MoveLeft)
                    {
                        Vector3 pos = transform.position;
                        // The offset is curve(timer / clip length) times the step; length 1, timer
                        // 0.5, a curve value of 0.5 and a step of 5 put x at origin + 2.5.
                        pos.x = m_BounceStartX + (m_XCurve.Evaluate((1 / m_BounceTime) * m_BounceTimer) * m_BounceDistance);
                        transform.position = pos;
                    }
                    else
                    {
                        Vector3 pos = transform.position;
                        pos.x = m_BounceStartX - (m_XCurve.Evaluate((1 / m_BounceTime) * m_BounceTimer) * m_BounceDistance);
                        transform.position = pos;
                    }
                }
                m_FirstRun = false;

            }

        }
    }

    private void SetAnimation(string[] lNameList)
    {

        if (m_Animation != null)
        {
            // Random.Range with ints excludes the upper bound, so every entry can be picked.
            string name = lNameList[Random.Range(0, lNameList.Length)];
            m_AnimationState = m_Animation[name];
            if (m_AnimationState != null)
            {
                AnimationClip clip = m_AnimationState.clip;
                m_BounceTime = clip.length;
                m_Animation.Play(name);
            }
        }
    }

    public void BounceStart()
    {
        // Update reads m_Animation and m_AnimationState without checks, so ResetObject must have
        // found them first.
        m_Update = true;
        // Check move direction
        if (m_MoveLeft)
        {
            SetAnimation(m_LeftAnimation);
        }
        else
        {
            SetAnimation(m_RightAnimation);
        }

    }
    public void BounceStop()
    {
        m_Update = false;
    }
    #endregion
}
