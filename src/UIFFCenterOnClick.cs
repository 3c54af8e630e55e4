/*
 * On an NGUI click, brings the clicked item into view. A parent UICenterOnChild does the centring
 * when it exists; otherwise the scroll panel is sprung toward the item. Either way the scroll
 * view's onDragStarted hook fires.
 */
using UnityEngine;

public class UIFFCenterOnClick : MonoBehaviour {

    void OnClick()
    {
        UICenterOnChild lCenterOnChild = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        UIPanel lCurrentPanel = NGUITools.FindInParents<UIPanel>(gameObject);

        // A disabled UICenterOnChild blocks both paths, because the manual spring runs only when
        // no centring component exists. The scroll view is fetched without a null check.
        if (lCenterOnChild != null)
        {
            if (lCenterOnChild.enabled)
            {
                lCenterOnChild.CenterOn(transform);
                if (lCurrentPanel != null)
                {
                    UIScrollView lCurrentScrollView = lCurrentPanel.GetComponent<UIScrollView>();
                    if (lCurrentScrollView.onDragStarted != null)
                    {
                        lCurrentScrollView.onDragStarted();
                    }
                }
            }
        }
        else
        {
            if (lCurrentPanel != null)
            {
                if (lCurrentPanel.clipping != UIDrawCall.Clipping.None)
                {
                    UIScrollView lCurrentScrollView = lCurrentPanel.GetComponent<UIScrollView>();
                    // The target is the negated item position in the panel's local space; axes the
                    // scroll view cannot move keep the panel's current value. Item (120, -40) in a
                    // horizontal-only view gives (-120, panel y), sprung with strength 6.
                    Vector3 lCenter = -lCurrentPanel.cachedTransform.InverseTransformPoint(transform.position);

                    if (!lCurrentScrollView.canMoveHorizontally)
                        lCenter.x = lCurrentPanel.cachedTransform.localPosition.x;
                    if (!lCurrentScrollView.canMoveVertically)
                        lCenter.y = lCurrentPanel.cachedTransform.localPosition.y;

                    if (lCurrentScrollView.onDragStarted != null)
                    {
                        lCurrentScrollView.onDragStarted();
                    }

                    SpringPanel.Begin(lCurrentPanel.cachedGameObject, lCenter, 6f);
                }
            }
        }
    }
}
