/*
 * Drives the weight of the animator's "Shock" layer from how close the player is to the nearest
 * weak point. Awake looks the layer up once, and Update recomputes the weight every frame by
 * passing a normalised closeness value through a designer-edited curve.
 */
using UnityEngine;

public class BossSquid_ShockLayer : MonoBehaviour
{
	
	[SerializeField] private Animator m_Animator;
	[SerializeField] private Transform[] m_WeakPoints;
	[SerializeField] private float m_MaxDistance;
	[SerializeField] private AnimationCurve m_DistanceWeighting;
	/// <summary>
	/// Index of the "Shock" layer, or -1 when the animator has no layer of that name.
	/// </summary>
	private int m_LayerID;



	private void Awake ()
	{
		m_LayerID = m_Animator.GetLayerIndex ("Shock");
	}
	
	private void Update ()
	{
		// A missing layer or player makes the update do nothing, so the layer keeps its last
		// weight.
		if (m_LayerID == -1) { return; }
		if (m_WeakPoints == null) { return; }
		if (SingletonMonoBehaviour<PlayerController>.Instance == null) { return; }
		if (SingletonMonoBehaviour<PlayerController>.Instance.TransformRoot == null) { return; }

		Vector3 lPlayerPosition = SingletonMonoBehaviour<PlayerController>.Instance.TransformRoot.position;
		// Starts at infinity, so any weak point found replaces it.
		float lNearestDistance = Mathf.Infinity;
		
		for (int i = 0; i < m_WeakPoints.Length; i++)
		{
			Transform pWeakSpot = m_WeakPoints [i];
			
			if (pWeakSpot == null) { continue; }
			
			lNearestDistance = Mathf.Min (lNearestDistance, Vector3.Distance (lPlayerPosition, pWeakSpot.transform.position));
		}
		
		// Closeness runs from 1 at a weak point down to 0 at m_MaxDistance and goes negative
		// beyond it. For example, with a maximum of 10 and a nearest distance of 4, the value is 1
		// - 4/10 = 0.6.
		float lNegativeDistance = 1f - lNearestDistance / m_MaxDistance;
		// The curve maps closeness to the final layer weight, so its shape sets how fast the shock
		// fades in.
		float lWeighting = m_DistanceWeighting.Evaluate (lNegativeDistance);
		m_Animator.SetLayerWeight (m_LayerID, lWeighting);
	}
	
}
