// Stand-in for the Unity engine's colliders (engine not shipped): shapes with their world-space bounding boxes, which the Physics queries test.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // The shape's box in the transform's local space.
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        /// <summary>The world-space box around the shape (an empty box at the position when disabled or inactive, as Unity gives).</summary>
        public Bounds bounds
        {
            get
            {
                if (!m_Enabled || !gameObject.activeInHierarchy)
                    return new Bounds(Vector3.zero, Vector3.zero);
                return WorldBounds.FromLocal(transform, LocalBounds);
            }
        }

        /// <summary>A ray against this collider's box; a ray starting inside it finds nothing, as in Unity.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!m_Enabled || !gameObject.activeInHierarchy)
                return false;
            float lDistance;
            Vector3 lNormal;
            if (!PhysicsShapes.RayBox(ray.origin, ray.direction, bounds, out lDistance, out lNormal) || lDistance > maxDistance)
                return false;
            hitInfo = new RaycastHit(this, ray.origin + ray.direction * lDistance, lNormal, lDistance);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Bounds LocalBounds { get { return new Bounds(m_Center, m_Size); } }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Bounds LocalBounds { get { return new Bounds(m_Center, Vector3.one * (m_Radius * 2f)); } }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        /// <summary>The axis the capsule lies along: 0 = x, 1 = y, 2 = z.</summary>
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        internal override Bounds LocalBounds
        {
            get
            {
                Vector3 lSize = Vector3.one * (m_Radius * 2f);
                lSize[m_Direction] = Mathf.Max(m_Height, m_Radius * 2f);
                return new Bounds(m_Center, lSize);
            }
        }
    }

    public class MeshCollider : Collider
    {
        [SerializeField] Mesh m_SharedMesh;

        public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }

        internal override Bounds LocalBounds
        {
            get { return m_SharedMesh != null ? m_SharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); }
        }
    }

    // The 2D colliders take part in no query here; NGUI and the UI only switch them and size them.
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
    }
}
