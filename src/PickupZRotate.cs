/*
 * Rolls the object about Z by the curve value times m_ZRotateScale degrees, reading the curve at
 * the time this component has been updating.
 */
using UnityEngine;

public class PickupZRotate : MonoBehaviour
{
    public AnimationCurve m_ZRotate;
    public float m_ZRotateScale = 5;
    
    private float _animTime = 0.0f;

    void Start()
    {
    }

    void Update()
    {
        _animTime += Time.deltaTime;

        float zRot = m_ZRotate.Evaluate(_animTime) * m_ZRotateScale;

        // X and Y rotation are forced to zero each frame.
        transform.localRotation = Quaternion.Euler(0f, 0.0f, zRot);
    }
}
