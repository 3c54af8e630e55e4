/*
 * On each enable, decides from the track's day or night state and this object's per-time flags
 * whether it is hostile, and plays the awake or sleeping idle to match. The attack animation plays
 * when something enters its trigger, but only while hostile.
 */
using UnityEngine;

public class ObjectAttackPlayer : MonoBehaviour {
	[SerializeField]
	private Animation			m_Animation ;
	[SerializeField]
	private Transform			m_TwistRoot ;
	[SerializeField]
	private bool				m_AttackDay ;
	[SerializeField]
	private bool				m_AttackNight ;
	[SerializeField]
	private string 				m_Animation_AwakeIdle ;
	[SerializeField]
	private string 				m_Animation_Attack ;
	[SerializeField]
	private string 				m_Animation_SleepIdle ;

	private bool				m_Attack ;

	public void OnEnable ()
	{
		// GeneratedTrackManager.Instance must exist whenever this is enabled; the choice holds
		// until the next enable.
		if( ( GeneratedTrackManager.Instance.Day && m_AttackDay ) || 
		    ( !GeneratedTrackManager.Instance.Day && m_AttackNight ))
		{
			m_Attack = true ;
		}
		else
		{			
			m_Attack = false ;
		}

		if( m_Attack )
			m_Animation.Play( m_Animation_AwakeIdle );
		else
			m_Animation.Play( m_Animation_SleepIdle );
	}

	public void OnTriggerEnter( Collider pCollider )
	{
		// trigger attack state
		if( m_Attack )
			m_Animation.Play( m_Animation_Attack );
	}
}
