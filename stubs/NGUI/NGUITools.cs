// Stand-in for NGUI's NGUITools (NGUI not shipped): the helpers the game calls (children, activation, parent search, camera sides, screen size).
using UnityEngine;

public static class NGUITools
{
	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

	/// <summary>An instance of prefab under parent, at its origin with unit scale, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Detaches every child at once and destroys it.</summary>
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>True when the behaviour is enabled and its object active in the hierarchy.</summary>
	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	/// <summary>The first T on go or one of its parents, active or not.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>
	/// Middles of the camera's left, top, right and bottom edges, halfway between its clip planes, in
	/// relativeTo's space (world space when null).
	/// </summary>
	public static Vector3[] GetSides(Camera cam, Transform relativeTo)
	{
		float depth = Mathf.Lerp(cam.nearClipPlane, cam.farClipPlane, 0.5f);
		Vector3[] sides = new Vector3[]
		{
			cam.ViewportToWorldPoint(new Vector3(0f, 0.5f, depth)),
			cam.ViewportToWorldPoint(new Vector3(0.5f, 1f, depth)),
			cam.ViewportToWorldPoint(new Vector3(1f, 0.5f, depth)),
			cam.ViewportToWorldPoint(new Vector3(0.5f, 0f, depth)),
		};
		if (relativeTo != null)
		{
			for (int i = 0; i < 4; ++i) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		}
		return sides;
	}

	/// <summary>NGUI builds the draw calls of the panels under root at once; nothing is drawn here.</summary>
	public static void ImmediatelyCreateDrawCalls(GameObject root) { }

	/// <summary>The first enabled camera whose culling mask includes the layer, else the main camera.</summary>
	internal static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera[] cameras = Object.FindObjectsOfType<Camera>();
		for (int i = 0; i < cameras.Length; ++i)
		{
			if (cameras[i].enabled && (cameras[i].cullingMask & mask) != 0) return cameras[i];
		}
		return Camera.main;
	}
}
