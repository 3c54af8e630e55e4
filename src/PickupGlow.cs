/*
 * Turns a pickup glow to face the main camera, spins its child named Glowy_1 around Z and scales
 * that child from a curve over time since enable. The camera transform is cached in a static field
 * shared by every instance, so the first Start fetches it from the camera controller. Enabling
 * resets the timer and spin, so a reused object replays the curve from the start.
 */
using UnityEngine;

public class PickupGlow : MonoBehaviour
{
    public bool				m_useSpin = true;
    public AnimationCurve	m_ScaleCurve;
    private float			m_Spin2				= 60;
    private float			m_Spin1;
    private float			m_Time;
    private Transform		m_Transform;
    private Transform		m_TransformGlow1;
    private static Transform m_Camera			= null;
    private static Vector3	m_Rotation			= Vector3.zero;

    private void Start()
    {
        m_Transform = transform;
        m_TransformGlow1 = transform.Find("Glowy_1");
        if (m_Camera == null)
        {
            m_Camera = SingletonMonoBehaviour<CameraController>.Instance.MainCameraTransform;
        }
    }

    private void OnEnable()
    {
        m_Time = 0.0f;
        m_Spin1 = 0.0f;
        m_Spin2 = 60.0f;
    }
    
    void Update()
    {
        if (m_Camera != null)
        {
            // Only runs once the shared camera has been found.
            m_Transform.LookAt(m_Camera.position);
        }

        if (m_TransformGlow1 != null)
        {
            if (m_useSpin)
            {
                // m_Rotation is static scratch storage shared by all instances. It is refilled
                // from this child's angles before use, so only Z carries this object's spin.
                m_Rotation = m_TransformGlow1.localRotation.eulerAngles;
                // Spins at 50 degrees per second, so after 2 seconds Z is 100 degrees.
                m_Spin1 += 50.0f * Time.deltaTime;
                m_Rotation.z = m_Spin1;
                m_TransformGlow1.localRotation = Quaternion.Euler( m_Rotation );
            }
            
            // The curve is read at m_Time before the frame's delta is added, so the first frame
            // uses the value at time 0.
            m_TransformGlow1.localScale = Vector3.one * m_ScaleCurve.Evaluate( m_Time );
        }

        m_Time += Time.deltaTime;
    }
}
