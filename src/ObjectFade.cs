/*
 * Fades this object's material out as the player moves past a fade point along z, and restores
 * full opacity each time the object is enabled.
 */
using UnityEngine;

public class ObjectFade : MonoBehaviour {
	[SerializeField]
	private Transform			m_FadePoint ;

	Material					m_Material ;
	Color						m_Color ;

	// Use this for initialization
	void OnEnable () {
		// The material and its starting color are fetched once and reused on later enables.
		if( m_Material == null ) {
			Renderer lRenderer = GetComponent<Renderer>();
			m_Material = lRenderer.material ;
			m_Color = m_Material.color ;
		}
		if( m_FadePoint == null )
			m_FadePoint = transform ;

		m_Color.a = 1.0f ;
		m_Material.color = m_Color;
	}
	
	// Update is called once per frame
	void Update () {
		if( m_Material != null ) {
			if( PlayerController.Instance.CurrentLanePosition.z >= m_FadePoint.position.z ) {
				// Alpha falls linearly over 4 units past the point: 2 units past gives 1 - 0.5 =
				// 0.5, and 4 or more gives 0.
				m_Color.a = 1.0f - Mathf.Clamp01( 0.25f*(PlayerController.Instance.CurrentLanePosition.z - m_FadePoint.position.z)) ;
				m_Material.color = m_Color;
			}
		}
	}
}
