/*
 * Moves the object back and forth along _axis from its starting local position, repeating every
 * _movementTime seconds; _movementCurve maps normalized time 0..1 to a blend between
 * _lowerDistance and _upperDistance.
 */
using UnityEngine;

public class GenericMover : MonoBehaviour
{
	public Vector3		_axis;
	public float		_lowerDistance;
	public float		_upperDistance;
	public float		_movementTime;
	public AnimationCurve _movementCurve;
	
	private float		_angle;
	private float		_timer;
	private Vector3		_positionRoot;
	
	private float		_preCalculatedDistance;
	
	private Vector3		_t_position;
	
	// Use this for initialization
	void Start () 
	{
		_timer = 0.0f;
		_positionRoot = transform.localPosition;
		_t_position = _positionRoot;
		
		_preCalculatedDistance = ( _upperDistance - _lowerDistance );
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (( _timer += Time.deltaTime ) >= _movementTime )
		{
			// Subtracting keeps the overshoot: period 2, timer 2.1 becomes 0.1.
			_timer -= _movementTime;
		}
		
		float l_diff_curve = _movementCurve.Evaluate( _timer / _movementTime );
		
		// Curve value 0 gives _lowerDistance; 1 gives _upperDistance.
		_angle = _lowerDistance + ( _preCalculatedDistance * l_diff_curve );
		
		// Translate
		_t_position = _positionRoot + ( _angle * _axis );
		transform.localPosition = _t_position;
	}
}
