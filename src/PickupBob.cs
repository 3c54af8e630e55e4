/*
 * Bobs a pickup by setting its local Y position from one curve and, if assigned, its Y rotation
 * from another, using the time since it was last enabled.
 */
using UnityEngine;

public class PickupBob : MonoBehaviour
{
    public AnimationCurve m_YAxisCurve;
    public AnimationCurve m_YRotCurve;

    private Vector3 _scratchPos;
    private float _animTime=0;

    public void OnEnable()
    {
        _animTime = 0;
    }

    void Update()
    {
        _animTime += Time.deltaTime;

        // X and Z of _scratchPos are never set, so the object stays on its parent's vertical axis.
        _scratchPos.y = m_YAxisCurve.Evaluate( _animTime );

        transform.localPosition = _scratchPos;

        if (m_YRotCurve != null)
        {
            // The curve value is in turns; for example, 0.25 gives 90 degrees.
            transform.localRotation = Quaternion.Euler(0.0f, m_YRotCurve.Evaluate(_animTime) * 360.0f, 0.0f);
        }
    }
}
