/*
 * In each LateUpdate, updates this particle trail according to GameController's state. During
 * gameplay it can follow m_ObjectTransform's position and set start speed to the player's velocity
 * plus m_Offset. In the intro it resets rotation, and in the main menu it copies the target's pose
 * and uses m_Offset alone as start speed.
 */
using UnityEngine;

public class TrailVelocity : MonoBehaviour
{
	public bool	m_Parient = false;
	public bool m_UpdateVelocity = false;
	public float m_Offset = 0f;

	public Transform m_ObjectTransform;
	
	private ParticleSystem	m_ParticleSystem = null;
	private Transform		m_Transform = null;
	
	void Awake()
	{
		m_Transform = GetComponent<Transform>();
		m_Transform.rotation = Quaternion.identity;
		m_ParticleSystem = GetComponent<ParticleSystem>();
	}
	
	void LateUpdate ()
	{
		switch( GameController.Instance.state )
		{
			case GameController.State.LevelGameplay:
				if( m_Parient )
				{
					// Only position is copied during gameplay; rotation keeps its last value.
					m_Transform.position = m_ObjectTransform.position;
				}
				
				if( m_UpdateVelocity )
				{
					m_ParticleSystem.startSpeed = PlayerController.Instance.CurrentVelocity + m_Offset;
				}

				break;

			case GameController.State.Intro:
				m_Transform.rotation = Quaternion.identity;

				break;

			case GameController.State.MainMenu:
				if( m_Parient && m_ObjectTransform != null )
				{
					m_Transform.rotation = m_ObjectTransform.rotation;
					m_Transform.position = m_ObjectTransform.position;
				}
				
				if( m_UpdateVelocity )
				{
					m_ParticleSystem.startSpeed = m_Offset;
				}

				break;
		}
	}
}
