/*
 * Finds where a chain of bones crosses the horizontal plane at the fluid object's height and moves
 * a separate disruptor object to that point. LateUpdate checks consecutive bone pairs and uses the
 * first that straddles the plane. The disruptor is active only on frames with a crossing. The
 * crossing radius comes from the radius curve sampled along the chain and is drawn only as a
 * gizmo.
 */
using UnityEngine;

public class BossWave2BoneDisruptor : MonoBehaviour
{
	[SerializeField]
	private BossWave2 m_Fluid;

	[SerializeField]
	private GameObject m_FluidDisruptor;

	[SerializeField]
	private Transform[] m_Bones;

	[SerializeField]
	private float m_Radius;

	[SerializeField]
	private AnimationCurve m_RadiusCurve;

	private bool m_Intersecting;

	private Vector3 m_Intersection;

	private float m_IntersectionRadius;

	private void OnDrawGizmos()
	{
		if(m_Bones == null)
		{
			return;
		}
		Gizmos.color = Color.blue;
		for (int i = 0; i < m_Bones.Length - 1; ++i)
		{
			Gizmos.DrawLine(m_Bones[i].position, m_Bones[i + 1].position);
            // The curve is sampled at i / Length along the chain, and the last bone at 1.
            Gizmos.DrawSphere(m_Bones[i].position, m_Radius * m_RadiusCurve.Evaluate((float)i/(float)m_Bones.Length));
        }
        Gizmos.DrawSphere(m_Bones[m_Bones.Length - 1].position, m_Radius * m_RadiusCurve.Evaluate(1.0f));

		if (m_Intersecting)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(m_Intersection, m_IntersectionRadius);
		}
		
	}

	public void LateUpdate()
	{
		m_Intersecting = false;

		if (m_Fluid == null)
		{
			return;
		}

		if(m_Bones == null)
		{
			return;
		}
		for (int i = 0; i < m_Bones.Length - 1; ++i)
		{
			Vector3 v1 = m_Bones[i].transform.position;
			Vector3 v2 = m_Bones[i + 1].transform.position;
			float s1 = Mathf.Sign(m_Fluid.transform.position.y - v1.y);
			float s2 = Mathf.Sign(m_Fluid.transform.position.y - v2.y);
			// The product is -1 only when the two bones lie on opposite sides; Mathf.Sign gives 1
			// for 0, so a bone exactly at the surface counts as below it.
			if(s1 * s2 == -1.0f)
			{
				float ratio = v2.y - v1.y;
				float pos = m_Fluid.transform.position.y - v1.y;
				// Fraction along the bone pair; with v1.y 2, v2.y -2 and the fluid at 0, it is -2
				// / -4, which is 0.5.
				float intersect = pos / ratio;
				m_Intersection = Vector3.Lerp(v1, v2, intersect);
				m_Intersecting = true;

                float t1_rad = m_Radius * m_RadiusCurve.Evaluate((float)i / (float)m_Bones.Length);
                float t2_rad = m_Radius * m_RadiusCurve.Evaluate((float)(i+1) / (float)m_Bones.Length);

                m_IntersectionRadius = Mathf.Lerp(t1_rad, t2_rad, intersect);

                m_FluidDisruptor.transform.position = m_Intersection;
                m_FluidDisruptor.SetActive(true);
                // Only the first crossing pair is used.
                return;
			}
		}
        m_FluidDisruptor.SetActive(false);
    }
}
