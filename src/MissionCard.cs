/*
 * Displays one mission as a card and animates it. Init binds a Mission and registers RefreshCard
 * as its refresh callback, so the card redraws when the mission reports a change. RefreshCard
 * switches between the in-progress view, with a counter and bar, and the complete view, with a
 * collect button, and it tints rare missions. The tween helpers reuse the card's alpha and
 * position tweens, and TransitionOut plays both and destroys the card when the move ends.
 */
using UnityEngine;

public class MissionCard : MonoBehaviour
{
    [Header("-= Core Card =-")]
    [SerializeField]
    private TweenAlpha m_AlphaTween;
    [SerializeField]
    private TweenPosition m_PositionTween;
    [SerializeField]
    private UIWidget m_CardBase;
    [SerializeField]
    private UISprite m_CardColourSprite;
    [SerializeField]
    private Color m_NormalColour;
    [SerializeField]
    private Color m_RareColour;
    [SerializeField]
    private GameObject m_Particles;
    [SerializeField]
    private GameObject m_NormalCard;
    [SerializeField]
    private GameObject m_CompleteCard;
    [SerializeField]
    private GameObject m_CollectButton;

    [Header("-= Other =-")]
    [SerializeField]
    private UILabel m_GoalLabel;
    [SerializeField]
    private UILabel m_ProgressLabel;
    [SerializeField]
    private UISprite m_Sprite;
    [SerializeField]
    private ClippedProgressBar m_ClippedProgressBar;
    [SerializeField]
    private UIProgressBar m_ProgressBar;
    [SerializeField]
    private GameObject m_DepthSafeComplete;
    [SerializeField]
    private UIButton m_SkipButton;

    [Header("-= Corner =-")]
    [SerializeField]
    private GameObject m_RareCorner;

    private Mission m_Mission;
    public Mission MissionData { get { return m_Mission; } }

    public void Init(Mission lMissionData, EventDelegate lSkipDelegate)
    {
        // Set data.
        m_Mission = lMissionData;
        m_Mission.SetRefreshCallback = RefreshCard;
        RefreshCard();

        if (m_SkipButton != null)
        {
            // A completed mission never shows a skip button; otherwise the button shows only when
            // a skip delegate is given.
            if (m_Mission.IsComplete())
                m_SkipButton.gameObject.SetActive(false);
            else
            {
                m_SkipButton.gameObject.SetActive(lSkipDelegate != null);
                // Replaces any earlier click handlers instead of adding to them.
                m_SkipButton.onClick = new System.Collections.Generic.List<EventDelegate> { lSkipDelegate };
            }
        }
    }

    public void RefreshCard()
    {
        // Text.
        if (m_GoalLabel != null)
            m_GoalLabel.text = m_Mission.GetMissionText();

        if (m_Mission.IsComplete())
        {
            m_NormalCard.SetActive(false);
            m_CompleteCard.SetActive(true);
            // The collect button stays visible until the reward has been collected.
            if (!m_Mission.HasCollected())
                m_CollectButton.SetActive(true);
            else
                m_CollectButton.SetActive(false);
        }
        else
        {
            m_NormalCard.SetActive(true);
            m_CompleteCard.SetActive(false);
            // Text.
            m_ProgressLabel.text = string.Format("{0}/{1}", Mathf.FloorToInt(m_Mission.CurrentCounter), m_Mission.GetScaledTarget());

            // Bar.
            if (m_ClippedProgressBar != null)
                m_ClippedProgressBar.SetValue(m_Mission.CurrentCounter / m_Mission.GetScaledTarget(), 0f);
            // The bar value is the counter divided by the scaled target, e.g. counter 3 and target
            // 10 give 0.3, while the label reads 3/10.
            if (m_ProgressBar != null)
                m_ProgressBar.value = m_Mission.CurrentCounter / m_Mission.GetScaledTarget();
        }

        // Sprite.
        if (UI.Instance != null && m_Sprite != null)
            UI.Instance.SetSprite(m_Sprite, m_Mission.GetSpriteName());

        // Colour.
        if (m_CardColourSprite != null)
        {
            // Normal colour is the default; rare missions overwrite it below and also show the
            // rare corner.
            m_CardColourSprite.color = m_NormalColour;
            if (m_Mission.m_MissionType == CMission.CMissionData.EMissionType.Rare)
            {
                m_CardColourSprite.color = m_RareColour;
                m_RareCorner.SetActive(true);
            }
            else
            {
                m_CardColourSprite.color = m_NormalColour;
                m_RareCorner.SetActive(false);
            }
        }
    }

    public void SetCardOnTop(bool lOnTop)
    {
        // Only the card on top gets an enabled skip button, a progress bar and a goal label.
        m_SkipButton.enabled = lOnTop;
        m_ClippedProgressBar.gameObject.SetActive(lOnTop);
        m_GoalLabel.gameObject.SetActive(lOnTop);
    }

    public Vector3 GetCardPos()
    {
        return m_CardBase.transform.localPosition;
    }

    public void TweenPosition(Vector3 lFrom, Vector3 lTo, float lDelay = 0f, EventDelegate lOnComplete = null)
    {
        m_PositionTween.from = lFrom;
        m_PositionTween.to = lTo;
        m_PositionTween.delay = lDelay;
        // A null completion delegate clears the finished list rather than storing a null entry.
        m_PositionTween.onFinished = lOnComplete == null ? null : new System.Collections.Generic.List<EventDelegate> { lOnComplete };
        m_PositionTween.ResetToBeginning();
        m_PositionTween.PlayForward();
    }

    public void TweenAlpha(float lFrom, float lTo, float lDelay = 0f, EventDelegate lOnComplete = null)
    {
        // A negative start value means fading from the card's current alpha, e.g. -1 starts
        // wherever the card is now.
        if (lFrom < 0f)
            lFrom = m_CardBase.alpha;

        m_AlphaTween.from = lFrom;
        m_AlphaTween.to = lTo;
        m_AlphaTween.delay = lDelay;
        // The finished list is always replaced with a one-item list holding lOnComplete.
        m_AlphaTween.onFinished = new System.Collections.Generic.List<EventDelegate> { lOnComplete };

        m_AlphaTween.ResetToBeginning();
        m_AlphaTween.PlayForward();
    }

    public void SetPosition(Vector3 lPosition)
    {
        m_CardBase.transform.localPosition = lPosition;
    }

    public void SetAlpha(float lAlpha)
    {
        m_CardBase.alpha = lAlpha;
    }

    public GameObject GetGem()
    {
        // Only rare missions hand out a gem object; all others return null.
        if (m_Mission.m_MissionType == Mission.EMissionType.Rare)
            return m_RareCorner;
        return null;
    }

    public void SetDepth(int lDepth)
    {
        GetComponent<UIPanel>().depth = lDepth;
        // The progress bar sits one depth above the card panel so it draws over it.
        m_ClippedProgressBar.SetDepth(lDepth + 1);
    }

    public void TransitionOut(float lAlphaDuration, float lPositionDuration, Vector3 lEndPosition)
    {
        // Initialise the Alpha tween animation.
        TweenAlpha(1f, 0f, 0f);
        // The durations are set after each helper has already reset and played its tween.
        m_AlphaTween.duration = lAlphaDuration;

        // The card moves from the local origin, and it is destroyed when this move finishes, not
        // when the fade does.
        TweenPosition(Vector3.zero, lEndPosition, 0f, new EventDelegate(TransitionOutCompleteCallback));
        m_PositionTween.duration = lPositionDuration;
    }

    public void TransitionOutCompleteCallback()
    {
        Destroy(gameObject);
    }

    public void Button_Collect()
    {
        // The result of Collect decides whether the button hides and the particles play; on false
        // nothing changes.
        if (m_Mission.Collect())
        {
            m_CollectButton.SetActive(false);
            m_Particles.SetActive(true);
        }
            
    }
}
