/*
 * Swings the object's local rotation about _axis, relative to its starting Euler angles, repeating
 * every _rotationTime seconds; _rotationCurve maps normalized time 0..1 to an angle between
 * _minAngle and _maxAngle.
 */
using UnityEngine;

public class GenericRotator : MonoBehaviour
{
	public Vector3		_axis;
	public float		_minAngle;
	public float		_maxAngle;
	public float		_rotationTime;
	public AnimationCurve _rotationCurve;
	
	private float		_angle;
	private float		_timer;
	private Vector3		_rotationRoot;
	
	private float		_preCalculatedAngle;
	
	private Vector3		_t_rotation;
	
	// Use this for initialization
	void Start () 
	{
		_timer = 0.0f;
		_rotationRoot = transform.localRotation.eulerAngles;
		_t_rotation = _rotationRoot;
		
		_preCalculatedAngle = ( _maxAngle - _minAngle );
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (( _timer += Time.deltaTime ) >= _rotationTime )
		{
			_timer -= _rotationTime;
		}
		
		float l_diff_curve = _rotationCurve.Evaluate( _timer / _rotationTime );
		
		// E.g. min -30, max 30 and curve 0.5 give 0 degrees, the starting orientation.
		_angle = _minAngle + ( _preCalculatedAngle * l_diff_curve );
		
		// Rotate
		_t_rotation = _rotationRoot + ( _angle * _axis );
		transform.localRotation = Quaternion.Euler( _t_rotation );
	}
}
