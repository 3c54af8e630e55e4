/*
 * Drives a looping wind cycle for shaders. Each LateUpdate advances a phase in [0, 1) by deltaTime
 * over Duration. It then publishes that phase as a global property, along with the phase spacing,
 * directions and strengths. Directions are normalized before publishing, and a zero duration or
 * zero phase distance becomes a zero value instead of a divisor. Editor gizmos show the phase axis
 * with quarter marks and the wind vector.
 */
using UnityEngine;

public class WindController : SingletonMonoBehaviour<WindController>
{
    [SerializeField]
    float m_Duration = 1.0f;
    [SerializeField]
    float m_PhaseDistance = 200.0f;
    [SerializeField]
    Vector3 m_PhaseDirection = Vector3.right;
    [SerializeField]
    Vector3 m_WindDirection = Vector3.right;
    [SerializeField]
    float m_WindStrength = 1.0f;
    [SerializeField]
    float m_WindBouncePhaseOffset = 0.0f;
    [SerializeField]
    float m_WindStrengthBounce = 1.0f;

    float m_Time = 0.0f;

    //Cache shader property names
    int id_FFR_WindMod;
    int id_FFR_InversePhaseDistance;
    int id_FFR_PhaseDirection;
    int id_FFR_WindStrengthVector;
    int id_FFR_WindBouncePhaseOffset;
    int id_FFR_WindStrengthBounce;

    public override void Awake()
    {
        base.Awake();

        m_Time = 0.0f;

        id_FFR_WindMod = Shader.PropertyToID("FFR_WindMod");
        id_FFR_InversePhaseDistance = Shader.PropertyToID("FFR_InversePhaseDistance");
        id_FFR_PhaseDirection = Shader.PropertyToID("FFR_PhaseDirection");
        id_FFR_WindStrengthVector = Shader.PropertyToID("FFR_WindStrengthVector");
        id_FFR_WindBouncePhaseOffset = Shader.PropertyToID("FFR_WindBouncePhaseOffset");
        id_FFR_WindStrengthBounce = Shader.PropertyToID("FFR_WindStrengthBounce");
    }

    void LateUpdate()
    {
        // Duration is the number of seconds per cycle: with Duration 1 and a 0.016 step the phase
        // grows by 0.016, and a Duration of 0 freezes the phase.
        m_Time += (Duration == 0.0f) ? 0.0f : (Time.deltaTime / Duration);
        // Dropping the integer part wraps the phase, so 1.01 becomes 0.01. Truncation goes toward
        // zero, so a negative Duration keeps the phase in (-1, 0].
        m_Time -= (int)m_Time;

        Shader.SetGlobalFloat(id_FFR_WindMod, m_Time);
        Shader.SetGlobalFloat(id_FFR_InversePhaseDistance, (m_PhaseDistance == 0.0f) ? 0.0f : (1.0f / m_PhaseDistance));
        Shader.SetGlobalVector(id_FFR_PhaseDirection, m_PhaseDirection.normalized);
        // Strength scales the unit direction, so the vector's length is the strength's magnitude
        // whenever the direction is nonzero.
        Shader.SetGlobalVector(id_FFR_WindStrengthVector, m_WindDirection.normalized * m_WindStrength);
        Shader.SetGlobalFloat(id_FFR_WindBouncePhaseOffset, m_WindBouncePhaseOffset);
        Shader.SetGlobalFloat(id_FFR_WindStrengthBounce, m_WindStrengthBounce);
    }

    void OnDrawGizmos()
    {
        // The matrix holds translation only, so the gizmo ignores the object's rotation and scale;
        // it is reset to identity at the end.
        Gizmos.matrix = Matrix4x4.TRS(transform.position, Quaternion.identity, Vector3.one);

        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(Vector3.zero, m_PhaseDirection.normalized * m_PhaseDistance);

        // Long marks sit at the ends and the middle, short ones at the quarters; with the default
        // distance of 200 they fall at 0, 50, 100, 150 and 200.
        DrawGizmosNotch(m_PhaseDistance * 0.0f, 5.0f);
        DrawGizmosNotch(m_PhaseDistance * 0.25f, 3.0f);
        DrawGizmosNotch(m_PhaseDistance * 0.5f, 5.0f);
        DrawGizmosNotch(m_PhaseDistance * 0.75f, 3.0f);
        DrawGizmosNotch(m_PhaseDistance * 1.0f, 5.0f);

        Gizmos.color = Color.red;
        Gizmos.DrawLine(Vector3.zero, m_WindDirection.normalized * m_WindStrength);

        Gizmos.matrix = Matrix4x4.identity;
    }

    void DrawGizmosNotch(float lDistance, float lSize)
    {
        Vector3 position = m_PhaseDirection.normalized * lDistance;
        // The notch crosses the phase line after a 90 degree turn about up. A vertical phase
        // direction is unchanged by that turn, so its notches lie along the line.
        Vector3 offset = Quaternion.AngleAxis(90, Vector3.up) * m_PhaseDirection.normalized * lSize;
        Gizmos.DrawLine(position - offset, position + offset);
    }

    public float Duration
    {
        get { return m_Duration; }
        set { m_Duration = value; }
    }

    public float PhaseDistance
    {
        get { return m_PhaseDistance; }
        set { m_PhaseDistance = value; }
    }

    public Vector3 PhaseDirection
    {
        get { return m_PhaseDirection; }
        set { m_PhaseDirection = value; }
    }

    public Vector3 WindDirection
    {
        get { return m_WindDirection; }
        set { m_WindDirection = value; }
    }

    public float WindStrength
    {
        get { return m_WindStrength; }
        set { m_WindStrength = value; }
    }

    public float WindBouncePhaseOffset
    {
        get { return m_WindBouncePhaseOffset; }
        set { m_WindBouncePhaseOffset = value; }
    }

    public float WindStrengthBounce
    {
        get { return m_WindStrengthBounce; }
        set { m_WindStrengthBounce = value; }
    }
}
