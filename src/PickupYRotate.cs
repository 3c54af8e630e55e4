/*
 * Turns the object about Y by the curve value times m_YRotateScale degrees, reading the curve at
 * the time this component has been updating.
 */
using UnityEngine;

public class PickupYRotate : MonoBehaviour
{
    public AnimationCurve m_YRotate;
    public float m_YRotateScale = 5;

    private float _animTime = 0.0f;

    void Start()
    {
    }

    void Update()
    {
		_animTime += Time.deltaTime;

		// With the default scale of 5, a curve value of 2 gives 10 degrees.
		float yRot = m_YRotate.Evaluate(_animTime)  * m_YRotateScale;

		transform.localRotation = Quaternion.Euler(0f, yRot, 0f);
    }
}
