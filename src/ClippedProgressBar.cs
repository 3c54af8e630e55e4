using UnityEngine;

/// <summary>
/// A progress bar whose fill is shown through a clipping panel: the panel's clip region is cut
/// down from the right so that only the value's share of the bar, from its left edge, shows.
/// SetValue slides the shown value towards the new one at m_Speed bar-lengths per second of
/// real time, after an optional delay; setting value jumps straight to it.
/// </summary>
public class ClippedProgressBar : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_ClipPanel;

    [SerializeField]
    private float m_Speed = 1f;

    [SerializeField, Range(0f, 1f)]
    private float m_Value = 0f;

    // Below 0 until a value is set: nothing to slide to.
    private float m_TargetValue = -1f;
    private float m_Delay;
    private Vector4 m_FullRegion;
    private bool m_HasFullRegion;

    /// <summary>
    /// The value the bar shows now, 0 to 1. Setting it ends any slide.
    /// </summary>
    public float value
    {
        get { return m_Value; }
        set
        {
            m_Value = Mathf.Clamp01(value);
            m_TargetValue = m_Value;
            m_Delay = 0f;
            UpdateClipping();
        }
    }

    private void Awake()
    {
        UpdateClipping();
    }

    /// <summary>
    /// Slides the bar to lValue (clamped to 0..1) once lDelay seconds have passed.
    /// </summary>
    public void SetValue(float lValue, float lDelay = 0f)
    {
        m_TargetValue = Mathf.Clamp01(lValue);
        m_Delay = lDelay;
    }

    /// <summary>
    /// Jumps to the end of the current slide.
    /// </summary>
    public void ForceAnimationEnd()
    {
        if (m_TargetValue >= 0f)
        {
            value = m_TargetValue;
        }
    }

    /// <summary>
    /// Draw order of the bar's panel among the other panels.
    /// </summary>
    public void SetDepth(int lDepth)
    {
        if (m_ClipPanel != null)
        {
            m_ClipPanel.depth = lDepth;
        }
    }

    private void Update()
    {
        if (m_TargetValue < 0f || m_Value == m_TargetValue)
        {
            return;
        }

        if (m_Delay > 0f)
        {
            m_Delay -= RealTime.deltaTime;
            return;
        }

        m_Value = Mathf.MoveTowards(m_Value, m_TargetValue, m_Speed * RealTime.deltaTime);
        UpdateClipping();
    }

    /// <summary>
    /// Keeps the left edge of the full region (the panel's region as first found) and cuts its
    /// width to the value's share.
    /// </summary>
    private void UpdateClipping()
    {
        if (m_ClipPanel == null)
        {
            return;
        }

        if (!m_HasFullRegion)
        {
            m_FullRegion = m_ClipPanel.baseClipRegion;
            m_HasFullRegion = true;
        }

        float lWidth = m_FullRegion.z * m_Value;
        float lLeft = m_FullRegion.x - m_FullRegion.z * 0.5f;
        m_ClipPanel.baseClipRegion = new Vector4(lLeft + lWidth * 0.5f, m_FullRegion.y, lWidth, m_FullRegion.w);
    }
}
