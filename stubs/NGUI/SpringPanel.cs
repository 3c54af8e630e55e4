// Stand-in for NGUI's SpringPanel (NGUI not shipped): springs a panel's local position to a target by real time, moving its clip offset the other way, then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	/// <summary>Higher is faster: each second the remaining distance shrinks by a factor of e^strength.</summary>
	public float strength = 10f;
	public OnFinished onFinished;

	/// <summary>Starts (or retargets) the spring on go.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		float step = 1f - Mathf.Exp(-strength * RealTime.deltaTime);
		Vector3 after = Vector3.Lerp(before, target, step);
		bool arrived = (after - target).sqrMagnitude < 0.01f;
		if (arrived) after = target;
		t.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			co.x -= after.x - before.x;
			co.y -= after.y - before.y;
			panel.clipOffset = co;
		}

		if (arrived)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}
