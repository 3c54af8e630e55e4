// Stand-in for the Unity engine's RectTransform (engine not shipped): real anchor maths for anchoredPosition and rect over core's Transform.
namespace UnityEngine
{
    /// <summary>
    /// The Transform of a UI object. Anchors, pivot and size keep Unity's defaults (centre
    /// anchors and pivot, 100 x 100), which the files never change. A root canvas's rectangle is
    /// the screen, as Unity drives it for a screen-space canvas; every other rectangle follows
    /// from its parent's.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// The pivot's position relative to the point its anchors mark in the parent's rectangle;
        /// reading and writing it reads and writes localPosition's x and y.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 lLocal = localPosition;
                return new Vector2(lLocal.x, lLocal.y) - AnchorReference();
            }
            set
            {
                Vector2 lPosition = AnchorReference() + value;
                localPosition = new Vector3(lPosition.x, lPosition.y, localPosition.z);
            }
        }

        /// <summary>
        /// This rectangle in its own local space, placed so that the pivot is at the origin.
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 lSize = Size();
                return new Rect(-m_Pivot.x * lSize.x, -m_Pivot.y * lSize.y, lSize.x, lSize.y);
            }
        }

        private Vector2 Size()
        {
            Canvas lCanvas = GetComponent<Canvas>();
            if (lCanvas != null && lCanvas.rootCanvas == lCanvas)
            {
                return new Vector2(Screen.width, Screen.height);
            }
            Rect lParent = ParentRect();
            return new Vector2(lParent.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
                               lParent.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
        }

        /// <summary>
        /// The point in the parent's local space that an anchoredPosition of zero puts the pivot
        /// on: between the anchor corners, weighted by the pivot.
        /// </summary>
        private Vector2 AnchorReference()
        {
            Rect lParent = ParentRect();
            float lX = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float lY = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(lParent.x + lParent.width * lX, lParent.y + lParent.height * lY);
        }

        /// <summary>
        /// A parent that is not a RectTransform counts as an empty rectangle, as in Unity.
        /// </summary>
        private Rect ParentRect()
        {
            RectTransform lParent = parent as RectTransform;
            return lParent != null ? lParent.rect : new Rect(0f, 0f, 0f, 0f);
        }
    }
}
