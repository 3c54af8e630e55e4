// Stand-in for the Unity engine's physics result types (engine not shipped): RaycastHit, Collision, ContactPoint and QueryTriggerInteraction.
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        Collider m_Collider;
        Vector3 m_Point;
        Vector3 m_Normal;
        float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
        }

        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
    }

    public struct ContactPoint
    {
        Vector3 m_Point;
        Vector3 m_Normal;

        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
    }

    /// <summary>What OnCollisionEnter receives: the other collider and the contacts.</summary>
    public class Collision
    {
        readonly Collider m_Collider;
        readonly ContactPoint[] m_Contacts;
        readonly Vector3 m_RelativeVelocity;

        /// <summary>Stand-in only: the physics step makes collisions (without contact points), as the host and tests may.</summary>
        public Collision(Collider collider, ContactPoint[] contacts, Vector3 relativeVelocity)
        {
            m_Collider = collider;
            m_Contacts = contacts ?? new ContactPoint[0];
            m_RelativeVelocity = relativeVelocity;
        }

        public Collider collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
    }
}
