/*
 * Loops forever: waits _flickerDelayTime seconds, then toggles _target active/inactive
 * _flickerToggleCount times, one toggle per _flickerToggleTime seconds, using one
 * frame-accumulated timer and a two-state machine.
 */
using UnityEngine;

public class GenericFlicker : MonoBehaviour 
{
	private enum STATE
	{
		DELAY,
		FLICKER
	}
	
	public float _flickerDelayTime;
	public float _flickerToggleTime;
	public int   _flickerToggleCount;
	
	public GameObject _target;
	
	private float _timer;
	private int	  _flickerCounter;
	private STATE _state;
	
	// Use this for initialization
	void Start () 
	{
		_state = STATE.DELAY;
		_timer = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		_timer += Time.deltaTime;
		
		if ( _state == STATE.DELAY )
		{
			if ( _timer >= _flickerDelayTime )
			{
				_state = STATE.FLICKER;
				_flickerCounter = 0;
				// Preloading the timer lets the first toggle fire on the next frame instead of
				// after a full interval.
				_timer = _flickerToggleTime;
			}
		}
		else if ( _state == STATE.FLICKER )
		{
			if ( _timer > _flickerToggleTime )
			{
				_target.SetActive( !_target.activeInHierarchy );
				
				if ( ++_flickerCounter >= _flickerToggleCount )
				{
					_state = STATE.DELAY;
					_flickerCounter = 0;
					_timer = 0.0f;
				}
				else
				{
					_timer = 0.0f;
				}
			}
		}
	}
}
