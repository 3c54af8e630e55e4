/*
 * Each frame before culling, this places its object above the centre of the target camera's view
 * frustum, snapped to a grid, and publishes that point and a render texture as global shader
 * values. If no target camera is set, it deactivates its own GameObject instead.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class AoCamera : MonoBehaviour
{
	[SerializeField] Vector3 m_Offset;
	[SerializeField] Vector3 m_Rotation;
	[SerializeField] Camera m_TargetCamera;
	[SerializeField] RenderTexture m_RenderTexture;
	/// <summary>
	/// Snap step in world units for each axis. With 2, an x of 5.3 becomes round(2.65) * 2 = 6.
	/// </summary>
	[SerializeField] float m_Grid = 2;

	/// <summary>
	/// Shader property IDs are resolved once in Awake so the per-frame global setters skip string
	/// lookups.
	/// </summary>
	int id_FFR_AoCameraPosition;
	int id_FFR_AoTexture;

	void Awake()
	{
		id_FFR_AoCameraPosition = Shader.PropertyToID("FFR_AoCameraPosition");
		id_FFR_AoTexture = Shader.PropertyToID("FFR_AoTexture");
	}

	void OnPreCull()
	{
		if(m_TargetCamera == null)
		{
			// Deactivating the object stops further callbacks until something reactivates it.
			gameObject.SetActive(false);
			return;
		}

		// These are the eight world-space corners of the target frustum, four at the near plane
		// and four at the far plane.
		Vector3 p0 = m_TargetCamera.ViewportToWorldPoint(new Vector3(0, 0, m_TargetCamera.nearClipPlane));
		Vector3 p1 = m_TargetCamera.ViewportToWorldPoint(new Vector3(0, 1, m_TargetCamera.nearClipPlane));
		Vector3 p2 = m_TargetCamera.ViewportToWorldPoint(new Vector3(1, 0, m_TargetCamera.nearClipPlane));
		Vector3 p3 = m_TargetCamera.ViewportToWorldPoint(new Vector3(1, 1, m_TargetCamera.nearClipPlane));
		Vector3 p4 = m_TargetCamera.ViewportToWorldPoint(new Vector3(0, 0, m_TargetCamera.farClipPlane));
		Vector3 p5 = m_TargetCamera.ViewportToWorldPoint(new Vector3(0, 1, m_TargetCamera.farClipPlane));
		Vector3 p6 = m_TargetCamera.ViewportToWorldPoint(new Vector3(1, 0, m_TargetCamera.farClipPlane));
		Vector3 p7 = m_TargetCamera.ViewportToWorldPoint(new Vector3(1, 1, m_TargetCamera.farClipPlane));

		Vector3 min = Vector3.Min(Vector3.Min(Vector3.Min(p0, p1), Vector3.Min(p2, p3)), Vector3.Min(Vector3.Min(p4, p5), Vector3.Min(p6, p7)));
		Vector3 max = Vector3.Max(Vector3.Max(Vector3.Max(p0, p1), Vector3.Max(p2, p3)), Vector3.Max(Vector3.Max(p4, p5), Vector3.Max(p6, p7)));

		// This is the centre of the corners' axis-aligned box. Its height is then replaced so the
		// point sits 200 units above the target camera.
		Vector3 pClosest = (max - min) / 2 + min;
		pClosest.y = m_TargetCamera.transform.position.y + 200;

		// Because of the rounding, the position only moves when the centre crosses half a grid
		// step. Small camera motions leave it unchanged.
		pClosest = new Vector3(
			Mathf.Round(pClosest.x/ m_Grid) * m_Grid,
			Mathf.Round(pClosest.y/ m_Grid) * m_Grid,
			Mathf.Round(pClosest.z/ m_Grid) * m_Grid);
		

		transform.position = pClosest;
		transform.rotation = Quaternion.Euler(m_Rotation);

		Shader.SetGlobalVector(id_FFR_AoCameraPosition, pClosest);
		Shader.SetGlobalTexture(id_FFR_AoTexture, m_RenderTexture);
	}
}
