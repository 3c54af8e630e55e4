using UnityEngine;

/// <summary>
/// Goes on a list's table inside a scroll view: brings the list back to the start and lays a
/// newly built list out again.
/// </summary>
public class FFGrid : MonoBehaviour
{
    private UIScrollView m_ScrollView;
    private Vector3 m_StartPosition;
    private Vector2 m_StartClipOffset;

    /// <summary>
    /// Remembers where the scroll view starts, so the list can be put back there.
    /// </summary>
    private void Awake()
    {
        m_ScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (m_ScrollView != null)
        {
            m_StartPosition = m_ScrollView.transform.localPosition;
            if (m_ScrollView.panel != null)
            {
                m_StartClipOffset = m_ScrollView.panel.clipOffset;
            }
        }
    }

    /// <summary>
    /// Scrolls back to the start at once, stopping any spring that is moving the view.
    /// </summary>
    public void ResetPosition()
    {
        if (m_ScrollView == null)
        {
            return;
        }

        SpringPanel lSpring = m_ScrollView.GetComponent<SpringPanel>();
        if (lSpring != null)
        {
            lSpring.enabled = false;
        }

        m_ScrollView.transform.localPosition = m_StartPosition;
        if (m_ScrollView.panel != null)
        {
            m_ScrollView.panel.clipOffset = m_StartClipOffset;
        }
    }

    /// <summary>
    /// The items were replaced: the table lays them out again on its next update, once items
    /// added or removed this frame have settled.
    /// </summary>
    public void NewList()
    {
        UITable lTable = GetComponent<UITable>();
        if (lTable != null)
        {
            lTable.repositionNow = true;
        }
    }
}
