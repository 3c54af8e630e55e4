/*
 * Drives a jetpack model attached to a bone of the current character through the states Off, Show,
 * On and Hide. ActivateJetPack and DeactivateJetPack only request transitions, and SetState does
 * the entry work for each state. LateUpdate animates the scale over m_ScaleTime during Show and
 * Hide, and steers the boost particles during On. The bone is found through CharacterManager's
 * handler the first time the jetpack shows, and is reused after that.
 */
using UnityEngine;

public class JetPack : SingletonMonoBehaviour<JetPack>
{
    enum JetPacState
    {
        Off,
        Show,
        On,
        Hide
    }

    #region members

    [SerializeField]
    private GameObject m_Model;

    [SerializeField]
    private ParticleSystem m_TakeoffParticle;
    [SerializeField]
    private ParticleSystem m_BoostParticle;
    [SerializeField]
    private ParticleSystem m_HoverParticle;

    [SerializeField]
    private AudioPoolClip m_JetpackAudio;

    /// <summary>
    /// Length of both the grow and the shrink animation; it must be non-zero because the curve
    /// input divides by it.
    /// </summary>
    [SerializeField]
    private float m_ScaleTime;
    [SerializeField]
    private AnimationCurve m_ScaleCurve;

    /// <summary>
    /// Bone name passed to the current character handler's GetBone to find the attach point.
    /// </summary>
    [SerializeField]
    private string m_WatchBone = string.Empty;

    private Transform m_AttatchTranform;

    private AudioSource m_AudioSource;

    /// <summary>
    /// Starts as Off, the enum's first value.
    /// </summary>
    private JetPacState m_JetPacState;

    private float m_Time;

    #endregion

    void Start()
    {
        m_Model.SetActive(false);

        m_AudioSource = GetComponent<AudioSource>();
    }

    void LateUpdate()
    {
        switch (m_JetPacState)
        {
            case JetPacState.Show:
            {
                m_Time -= Time.deltaTime;
                // The curve input runs from 0 to 1 as m_Time counts down: with m_ScaleTime 0.5 and
                // 0.25 s elapsed, m_Time is 0.25 and the curve is read at 0.5.
                m_Model.transform.localScale = Vector3.one * m_ScaleCurve.Evaluate(1.0f - (1.0f / m_ScaleTime) * m_Time);

                if (m_Time <= 0)
                {
                    SetState(JetPacState.On);
                }

                UpdatePosition();

                break;
            }
            case JetPacState.On:
            {
                // Check boost
                if (m_BoostParticle != null)
                {
                    if (!m_BoostParticle.isPlaying)
                    {
                        // The jetpack still holds last frame's bone position, because
                        // UpdatePosition runs after this check, so this compares the bone with
                        // where it was: boost plays while the bone rises and stops while it falls.
                        if (m_AttatchTranform.position.y > transform.position.y)
                        {
                            m_BoostParticle.Play(true);
                        }
                    }
                    if (m_BoostParticle.isPlaying)
                    {
                        if (m_AttatchTranform.position.y < transform.position.y)
                        {
                            m_BoostParticle.Stop();
                        }
                    }
                }

                UpdatePosition();

                break;
            }
            case JetPacState.Hide:
            {
				m_Time -= Time.deltaTime;
				// Uses the same input as Show, inverted, so a curve rising from 0 to 1 shrinks the
				// model from 1 to 0.
				m_Model.transform.localScale = Vector3.one * (1.0f - m_ScaleCurve.Evaluate(1.0f - (1.0f / m_ScaleTime) * m_Time));
	
				if (m_Time <= 0)
				{
					SetState(JetPacState.Off);
				}

                UpdatePosition();

				break;
            }
                
            case JetPacState.Off:
            {
                break;
            }
        }
    }

    public void UpdatePosition()
    {
        if (m_AttatchTranform != null)
        {
            transform.position = m_AttatchTranform.position;
            transform.rotation = m_AttatchTranform.rotation;
        }
    }

    #region methods

    /// <summary>
    /// Ignored unless the jetpack is fully Off, so a call during Hide does not restart the grow.
    /// </summary>
    public void ActivateJetPack()
    {
        if (m_JetPacState == JetPacState.Off)
        {
            SetState(JetPacState.Show);
        }
    }

    /// <summary>
    /// Acts only from On; a call during Show is ignored, and the jetpack still reaches On.
    /// </summary>
    public void DeactivateJetPack()
    {
        if (m_JetPacState == JetPacState.On)
        {
            SetState(JetPacState.Hide);
        }
    }

    #endregion

    #region helper methods

    private void SetState(JetPacState lState)
    {
        switch (lState)
        {
            case JetPacState.Show:
            {
                // The bone is cached after the first lookup and is not looked up again.
                if( m_AttatchTranform == null )
                {
                    m_AttatchTranform = CharacterManager.Instance.CurrentCharacterHandler.GetBone(m_WatchBone);
                }

                m_Model.SetActive(true);

                m_Time = m_ScaleTime;

                // Starts near zero; LateUpdate applies the curve scale from the next frame.
                m_Model.transform.localScale = Vector3.one  * 0.001f;

                break;
            }
            case JetPacState.On:
            {
                // Hover starts when On is entered; boost is only enabled here, and LateUpdate
                // decides when it plays.
                if (m_HoverParticle != null)
                {
                	m_HoverParticle.gameObject.SetActive(true);
					m_HoverParticle.Play(true);
				}

				if (m_BoostParticle != null)
				{
					m_BoostParticle.gameObject.SetActive(true);
				}

                m_JetpackAudio.PlayClip(m_AudioSource);

                break;
            }
            case JetPacState.Hide:
            {
                m_Time = m_ScaleTime;

                if (m_HoverParticle != null)
                {
                    m_HoverParticle.Stop(true);
                    m_HoverParticle.gameObject.SetActive(false);
                }

                // Ends the jetpack audio that started when On was entered.
                m_AudioSource.Stop();
                break;
            }
            case JetPacState.Off:
            {
                m_Model.SetActive(false);
                break;
            }
        }

        // Assigned after the switch, so each case runs while the previous state is still current.
        m_JetPacState = lState;
    }

    #endregion
}
