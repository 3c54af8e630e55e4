using UnityEngine;

namespace BrivaRo.PickupManager
{
    /// <summary>
    /// A pickup in the level. The subclasses register with the FFPickupManager while enabled; each
    /// frame the manager calls OnPickupUpdate, and OnPickup once CanPickup holds and the player is
    /// within PickupRadius of the pickup.
    /// </summary>
    public class FFPickupModel : MonoBehaviour
    {
        [SerializeField]
        FFPickupDefinition m_ModelType = null;
        [SerializeField]
        float m_PickupRadius = 1.0f;

        Transform m_Transform;
        Collider m_Collider;

        public FFPickupDefinition ModelType
        {
            get
            {
                return m_ModelType;
            }
        }

        internal float PickupRadius
        {
            get
            {
                return m_PickupRadius;
            }
        }

        public virtual void Awake()
        {
            m_Transform = transform;
            // The collider sits on the part that flies to the player (PickupAttract), so its bounds
            // follow the pickup when it is attracted.
            m_Collider = GetComponentInChildren<Collider>(true);
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Squared distance from a point to the pickup: to its collider's bounds when it has one,
        /// otherwise to its position.
        /// </summary>
        internal float SqrDistanceTo(Vector3 lPoint)
        {
            if (m_Collider != null && m_Collider.gameObject.activeInHierarchy)
            {
                return m_Collider.bounds.SqrDistance(lPoint);
            }

            Transform lTransform = m_Transform != null ? m_Transform : transform;
            return (lTransform.position - lPoint).sqrMagnitude;
        }

        public virtual bool CanPickup()
        {
            return isActiveAndEnabled;
        }

        /// <summary>
        /// Tells the pickup's type that one of its models was taken.
        /// </summary>
        public virtual void OnPickup()
        {
            if (m_ModelType != null)
            {
                m_ModelType.OnPickup(true);
            }
        }

        public virtual void OnPickupUpdate()
        {
        }
    }
}
