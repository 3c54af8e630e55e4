using UnityEngine;

/// <summary>
/// A wheel of named items inside a scroll view that settles with one item centred. The menu
/// that owns it hears when an item is being centred, when the wheel has stopped, and when a
/// drag starts and ends; a drag ends as the wheel starts settling on an item.
/// </summary>
public class FFGridWrap : MonoBehaviour
{
    private UICenterOnChild.OnCenterCallback m_OnCenter;
    private UIScrollView.OnDragNotification m_OnDragStart;
    private UIScrollView.OnDragNotification m_OnDragFinish;
    private bool m_Dragging;

    /// <summary>
    /// lFinished runs when the wheel stops on an item; lCentered runs with the item as the wheel
    /// starts moving to it.
    /// </summary>
    public void CenterOnChildCallback(SpringPanel.OnFinished lFinished, UICenterOnChild.OnCenterCallback lCentered)
    {
        UICenterOnChild lCenterOnChild = GetCenterOnChild();
        lCenterOnChild.onFinished = lFinished;
        lCenterOnChild.onCenter = OnCenter;
        m_OnCenter = lCentered;
    }

    public void DragCallback(UIScrollView.OnDragNotification lDragStart, UIScrollView.OnDragNotification lDragFinish)
    {
        m_OnDragStart = lDragStart;
        m_OnDragFinish = lDragFinish;

        UIScrollView lScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (lScrollView != null)
        {
            lScrollView.onDragStarted = OnDragStarted;
        }
    }

    /// <summary>
    /// Moves the wheel to the child with this name.
    /// </summary>
    public void CenterOnChild(string lName)
    {
        Transform lChild = transform.Find(lName);
        if (lChild == null)
        {
            Debug.LogError("FFGridWrap: no item named '" + lName + "' on " + name);
            return;
        }

        GetCenterOnChild().CenterOn(lChild);
    }

    private UICenterOnChild GetCenterOnChild()
    {
        UICenterOnChild lCenterOnChild = GetComponent<UICenterOnChild>();
        if (lCenterOnChild == null)
        {
            lCenterOnChild = gameObject.AddComponent<UICenterOnChild>();
        }

        return lCenterOnChild;
    }

    private void OnDragStarted()
    {
        m_Dragging = true;
        if (m_OnDragStart != null)
        {
            m_OnDragStart();
        }
    }

    private void OnCenter(GameObject lChild)
    {
        if (m_Dragging)
        {
            m_Dragging = false;
            if (m_OnDragFinish != null)
            {
                m_OnDragFinish();
            }
        }

        if (m_OnCenter != null)
        {
            m_OnCenter(lChild);
        }
    }
}
