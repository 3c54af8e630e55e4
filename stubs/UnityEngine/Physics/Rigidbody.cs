// Stand-in for the Unity engine's Rigidbody (engine not shipped): velocity, constraints and forces as state; the physics step (PhysicsStep) moves the non-kinematic bodies.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] RigidbodyConstraints m_Constraints;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_UseGravity = true;
        [System.NonSerialized] Vector3 m_Velocity;

        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }

        /// <summary>The body's world position (its transform's).</summary>
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>Moves the body at once (Unity moves it on the next physics step).</summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        /// <summary>Changes the velocity as one physics step of the force would (frozen axes stay still).</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            Vector3 lChange;
            switch (mode)
            {
                case ForceMode.VelocityChange: lChange = force; break;
                case ForceMode.Impulse: lChange = force / m_Mass; break;
                case ForceMode.Acceleration: lChange = force * Time.fixedDeltaTime; break;
                default: lChange = force * Time.fixedDeltaTime / m_Mass; break;
            }
            if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) lChange.x = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) lChange.y = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) lChange.z = 0f;
            m_Velocity += lChange;
        }
    }
}
