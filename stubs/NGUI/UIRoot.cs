// Stand-in for NGUI's UIRoot (NGUI not shipped): the top of a UI hierarchy and its pixel size adjustment (UI units per screen pixel).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
	}

	/// <summary>Flexible: one UI unit per pixel. Constrained: the screen is always manualHeight units tall.</summary>
	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;

	float pixelSizeAdjustment
	{
		get
		{
			if (scalingStyle == Scaling.Flexible || Screen.height <= 0) return 1f;
			return (float)manualHeight / Screen.height;
		}
	}

	/// <summary>The adjustment of the UIRoot above go, or 1 when there is none.</summary>
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = go != null ? NGUITools.FindInParents<UIRoot>(go) : null;
		return root != null ? root.pixelSizeAdjustment : 1f;
	}
}
