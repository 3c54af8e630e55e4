/*
 * Segmented progress bar built from a template. SegmentCount controls how many segments exist and
 * Value controls how many are filled; changing either runs RefreshDisplay. RefreshDisplay rebuilds
 * the segments only when the child count differs from SegmentCount, then shows the "Segment Inner"
 * child of the first Value segments and hides every "Segment Change" child.
 */
using UnityEngine;

public class VariableSegmentedProgress : MonoBehaviour {


    [Header("-= Segments =-")]
    [SerializeField]
    GameObject m_SegmentTemplate;

    [SerializeField]
    Transform m_SegmentGroup;
    [SerializeField]
    int m_SegmentPadding;
    [SerializeField]
    float m_ScaleY;

    [Header("-= Other =-")]
    [SerializeField]
    UIWidget m_Widget;

    int m_Value;
    public int Value
    {
        get { return m_Value; }
        set
        {
            // Clamped against the current segment count, so SegmentCount must be set first. While
            // the count is 0, any Value becomes 0.
            value = Mathf.Clamp(value, 0, m_SegmentCount);
            if (m_Value != value)
            {
                m_Value = value;
                RefreshDisplay();
            }
        }
    }

    int m_SegmentCount;
    public int SegmentCount
    {
        get { return m_SegmentCount; }
        set
        {
            // At least one segment. Shrinking the count does not re-clamp Value.
            value = Mathf.Max(1, value);
            if (m_SegmentCount != value)
            {
                m_SegmentCount = value;
                RefreshDisplay();
            }
        }
    }

    /// <summary>
    /// Returns the first segment that is inactive in the hierarchy, or Vector3.zero when all are
    /// active. If this bar is itself inactive, segment 0 is returned.
    /// </summary>
    public Vector3 GetNextSegmentWorldLocation()
    {
        for (int i = 0; i < m_SegmentCount; i++)
        {
            Transform lSegment = m_SegmentGroup.Find("Segment_" + i);
            if (!lSegment.gameObject.activeInHierarchy)
            {
                return lSegment.position;
            }
        }
        return Vector3.zero;
    }

    public void FadeNextSegment()
    {
        // Index Value is the first segment RefreshDisplay leaves unfilled. The next RefreshDisplay
        // hides this "Segment Change" again.
        Transform lNextSegment = m_SegmentGroup.Find("Segment_" + m_Value);
        lNextSegment = lNextSegment.Find("Segment Change");
        lNextSegment.gameObject.SetActive(true);
    }

    public void RefreshDisplay()
    {
        Vector3 lStart = Vector3.up * m_Widget.height * -.5f;
        // Integer division. Height 200 with 4 segments gives a start of -100 and a step of 50, so
        // centres fall at -75, -25, 25 and 75. With height 100 and 3 segments, the step is 33.
        Vector3 lNext = Vector3.up * (m_Widget.height / m_SegmentCount);

        // Check whether or not the number of segments has changed.
        if (m_SegmentGroup != null && m_SegmentCount != m_SegmentGroup.childCount)
        {
            Debug.Log(string.Format("Segment count does not match current state Count({0}) Children({1}) Updating..", SegmentCount, m_SegmentGroup.childCount));

            // Delete all but the inactive template
            Generic.DestroyChildren(m_SegmentGroup);
            // The template is active only while it is cloned, so every clone starts active.
            m_SegmentTemplate.SetActive(true);
            float mRatio = 1.0f / m_ScaleY;
            for (int i = 0; i < m_SegmentCount; i++)
            {
                // Create the new segment and adjust the name to include there index
                GameObject mNewSegment = (GameObject)Instantiate(m_SegmentTemplate);
                mNewSegment.name = "Segment_" + i;

                // Attach to the segment group
                Generic.ObjectAttach(mNewSegment.transform, m_SegmentGroup);

                // Calculate the position
                mNewSegment.transform.localPosition = lStart + lNext * (i + 0.5f);

                UIWidget lSegmentWidget = mNewSegment.GetComponent<UIWidget>();
                // Step minus half the padding, divided by m_ScaleY: step 50, padding 10 and scale
                // 1 give 45.
                lSegmentWidget.height = Mathf.FloorToInt((lNext.y - (m_SegmentPadding * .5f)) * mRatio);
            }
            m_SegmentTemplate.SetActive(false);
        }


        if (m_SegmentGroup != null)
        {
            ResetPanel lResetPanel = GetComponent<ResetPanel>();
            if (lResetPanel != null)
                lResetPanel.DoReset();

            Transform lSegment = null;
            Transform lSegmentFilled = null;
            for (int i = 0; i < m_SegmentCount; i++)
            {
                lSegment = m_SegmentGroup.Find("Segment_" + i);
                lSegmentFilled = lSegment.Find("Segment Inner");
                // Segments below Value are filled and the rest are cleared. Each segment needs a
                // "Segment Inner" child.
                if (!lSegmentFilled.gameObject.activeSelf && i < m_Value)
                {
                    lSegmentFilled.gameObject.SetActive(true);
                }
                else if (lSegmentFilled.gameObject.activeSelf && i >= m_Value)
                {
                    lSegmentFilled.gameObject.SetActive(false);
                }

                lSegmentFilled = lSegment.Find("Segment Change");
                if (lSegmentFilled != null)
                {
                    lSegmentFilled.gameObject.SetActive(false);
                }
            }
        }

    }
}
