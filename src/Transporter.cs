/*
 * Runs a transporter effect as a state machine that goes Off, Show, On, Hide, then Off again.
 * ActivateTransporter or ActivateBossTransporter places it 7 units from the player and starts
 * Show, and LateUpdate counts m_ScaleTime down through Show and Hide. A start transporter goes
 * straight from On to Hide, and its model is hidden three seconds after Off. A finish transporter
 * stays On until DeactivateTransporter, and reaching Off calls PlayerController.CompleteLevel.
 */
using UnityEngine;

public class Transporter : SingletonMonoBehaviour<Transporter>
{
	//---- Constants -------------------------------------------------------------------------------
	
	private enum TransporterState
	{
		Off,
		Show,
		On,
		Hide
	}
	
	//---- Serialized Fields -----------------------------------------------------------------------
	
	[SerializeField]
	private GameObject m_Model;
	[SerializeField]
	private AudioPoolClip m_TransporterAudio;
	
	[SerializeField] private float 		m_ScaleTime;			// Fixed based on artists total animation time
	[SerializeField] private Animator	m_TransportAnim;
	
	//---- Fields ----------------------------------------------------------------------------------
	
	private AudioSource m_AudioSource;
	private TransporterState	m_TransporterState = TransporterState.Off;
	private float m_Time = 0;
	/// <summary>
	/// Chosen at activation; decides whether On waits for DeactivateTransporter and what Off does.
	/// </summary>
	private bool m_IsFinishTransporter = false;
	
	//---- Private Methods -------------------------------------------------------------------------
	
	// Use this for initialization
	void Start () 
	{
		m_AudioSource = GetComponent<AudioSource>();
		m_Model.SetActive(false);
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		switch( m_TransporterState )
		{
			case TransporterState.Show:
				// Only Show and Hide are timed; On and Off change only through calls.
				m_Time -= Time.deltaTime;
				if( m_Time <= 0 )
				{
					SetState(TransporterState.On);
				}
				break;
			case TransporterState.Hide:
				m_Time -= Time.deltaTime;
				if( m_Time <= 0 )
				{
					SetState(TransporterState.Off);
				}
				break;
		}
	}
	
	//---- Public Methods --------------------------------------------------------------------------
	// At any time
	public void HideGameObject()
	{
		// m_AudioSource is the object's AudioSource, found in Start; without one the sound is skipped.
		if( m_AudioSource != null )
		{
			m_AudioSource.Stop();
		}
		
		m_Model.SetActive(false);
		// Sets the state directly, bypassing SetState, so neither CompleteLevel nor the delayed
		// hide is triggered.
		m_TransporterState = TransporterState.Off;
	}

	// At the start of a level
	public void ActivateTransporter( bool lFinish )
	{
		// Calls made while a sequence is running are ignored, so the transporter is not moved
		// mid-sequence.
		if( m_TransporterState == TransporterState.Off )
		{
			if( lFinish )
			{
				transform.position 		= new Vector3( 
					PlayerController.Instance.CurrentPlayerPosition.x, 
					PlayerController.Instance.CurrentPlayerPosition.y, 
					PlayerController.Instance.CurrentPlayerPosition.z + 7 );
				transform.rotation		= Quaternion.Euler( new Vector3(0,180,0) );
				m_IsFinishTransporter 	= true;
			}
			else
			{
				transform.position 		= new Vector3( 
					PlayerController.Instance.CurrentPlayerPosition.x, 
					PlayerController.Instance.CurrentPlayerPosition.y, 
					PlayerController.Instance.CurrentPlayerPosition.z - 7 );
				transform.rotation		= Quaternion.Euler( new Vector3(0,0,0) );
				m_IsFinishTransporter = false;
			}
			
			SetState(TransporterState.Show);
		}
	}

	public void ActivateBossTransporter( bool lFinish )
	{
		if( m_TransporterState == TransporterState.Off )
		{
			if( lFinish )
			{
				transform.position 		= PlayerController.Instance.ModelTransform.position;
				transform.rotation		= PlayerController.Instance.ModelTransform.rotation;
				// Translate works in local space by default, so -7 moves back along the player
				// model's own facing, not world z.
				transform.Translate( new Vector3(0,0,-7) );
				m_IsFinishTransporter 	= true;
			}
			else
			{
				transform.position 		= new Vector3( 
					PlayerController.Instance.ModelTransform.position.x, 
					PlayerController.Instance.ModelTransform.position.y, 
					PlayerController.Instance.TransformRoot.position.z - 7 );
				transform.rotation		= Quaternion.Euler( new Vector3(0,0,0) );
				m_IsFinishTransporter = false;
			}
			
			SetState(TransporterState.Show);
		}
	}
	
	// Shut down the transporter
	public void DeactivateTransporter()
	{
		// Calls in any other state, including Show, are ignored.
		if( m_TransporterState == TransporterState.On )
		{
			SetState(TransporterState.Hide);
		}
	}
	
	private void SetState( TransporterState lState )
	{
		switch( lState )
		{
			case TransporterState.Show:
				m_TransporterState = lState;
				m_Model.SetActive(true);
				m_Time = m_ScaleTime;
				if( m_AudioSource != null )
				{
					m_TransporterAudio.PlayClip( m_AudioSource );
				}
				break;
			case TransporterState.On:
				m_TransporterState = lState;
				if( m_AudioSource != null )
				{
					m_AudioSource.Stop();
				}
				if( !m_IsFinishTransporter )
				{
					// Works only because the state was set to On just above; a start transporter
					// therefore moves into Hide immediately.
					DeactivateTransporter();
				}
				break;
			case TransporterState.Hide:
				m_TransporterState = lState;
				m_Time = m_ScaleTime;
				m_TransportAnim.SetTrigger( "PowerDown" );
				if( m_AudioSource != null )
				{
					m_TransporterAudio.PlayClip( m_AudioSource );
				}
				break;
			case TransporterState.Off:
				m_TransporterState = lState;
				if( m_AudioSource != null )
				{
					m_AudioSource.Stop();
				}
				if( m_IsFinishTransporter ) // Begin the launch
				{
					PlayerController.Instance.CompleteLevel();
				}
				else
				{
					// Invoke finds the method by name, so renaming Invoke_HideGameObject breaks
					// this without any compile error.
					Invoke("Invoke_HideGameObject", 3);
				}
				
				break;
		}
	}
	
	private void Invoke_HideGameObject()
	{
		m_Model.SetActive(false);
	}
}
