/*
 * Each frame after movement, turns this object toward the player, or toward the override transform
 * when one is set. It then limits the turn about each local axis to the matching
 * m_AngleRestrictions value in degrees.
 */
using UnityEngine;
using AdvancedInspector;

[System.Serializable]
[AdvancedInspector]
[Expandable(true)]
public class LookAtPlayer : MonoBehaviour {
	[SerializeField]
	private Transform			m_OverrideLookAt ;
	[SerializeField]
	private Vector3				m_AngleRestrictions = new Vector3(30,30,30);
	
	// Update is called once per frame
	void LateUpdate () {
		if( PlayerController.Instance != null )
		{
			Vector3 lTargetPosition = Vector3.zero;
			if( m_OverrideLookAt != null )
				lTargetPosition = m_OverrideLookAt.position ;
			else
				lTargetPosition = PlayerController.Instance.CurrentPlayerPosition ;
			
			transform.LookAt(lTargetPosition );
			Quaternion q = transform.localRotation;
			// Dividing by w turns each component into the tangent of half the angle about that
			// axis.
			q.x = QuatClamp( q.x/q.w, -m_AngleRestrictions.x, m_AngleRestrictions.x);
			q.y = QuatClamp( q.y/q.w, -m_AngleRestrictions.y, m_AngleRestrictions.y);
			q.z = QuatClamp( q.z/q.w, -m_AngleRestrictions.z, m_AngleRestrictions.z);
			q.w = 1.0f;
			transform.localRotation = q;
		}
	}

	private float QuatClamp(float lAngle, float lMin, float lMax ) {
		// 114.59156 is 2 × 180/π and 0.008726646 is π/360. For example, tan 25° (a 50° turn) with
		// a 30° limit comes back as tan 15°.
		lAngle = Mathf.Clamp( 114.59156f * Mathf.Atan (lAngle ), lMin, lMax);
		return Mathf.Tan( 0.008726646f * lAngle );
	}
}
