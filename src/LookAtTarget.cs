/*
 * Each frame, turns this object toward the player's position with its height replaced by the
 * root's height plus m_HeightOffset, then adds m_Offset as an extra Euler rotation.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class LookAtTarget : MonoBehaviour {
	public Transform	m_Root ;
	public float		m_HeightOffset ;
	private Quaternion	m_Start ;
	public Vector3		m_Offset ;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void LateUpdate () {
		MonoBehaviour.print("LookAtController");
		if( PlayerController.Instance != null )
		{
			Vector3 lTargetPosition = PlayerController.Instance.CurrentPlayerPosition ;
			lTargetPosition.y = m_Root.position.y ;
			lTargetPosition.y += m_HeightOffset ;
			transform.LookAt(lTargetPosition,Vector3.up );
			transform.Rotate( m_Offset ) ;
		}
	}
}
