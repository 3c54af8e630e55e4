// Stand-in for NGUI's UICenterOnChild (NGUI not shipped): springs the scroll view's panel so a chosen child sits at the panel's centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	/// <summary>Called with the child as centring starts.</summary>
	public OnCenterCallback onCenter;
	/// <summary>Called when the spring arrives.</summary>
	public SpringPanel.OnFinished onFinished;

	/// <summary>Springs the panel of the scroll view above this object so target ends at the panel's centre (only along the axes the view moves).</summary>
	public void CenterOn(Transform target)
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		UIPanel panel = scrollView != null ? scrollView.panel : NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;

		Transform panelTrans = panel.cachedTransform;
		Vector3[] corners = panel.worldCorners;
		Vector3 panelCenter = (corners[0] + corners[2]) * 0.5f;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(panelCenter);
		if (scrollView != null && !scrollView.canMoveHorizontally) offset.x = 0f;
		if (scrollView != null && !scrollView.canMoveVertically) offset.y = 0f;
		offset.z = 0f;

		SpringPanel.Begin(panel.cachedGameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
		if (onCenter != null) onCenter(target.gameObject);
	}
}
