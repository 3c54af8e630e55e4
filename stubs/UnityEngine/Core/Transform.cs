// Stand-in for the Unity engine's Transform (engine not shipped): a real parent/child hierarchy with local and world position, rotation and scale maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation;
        Vector3 m_LocalScale;

        protected internal Transform()
        {
            m_LocalPosition = Vector3.zero;
            m_LocalRotation = Quaternion.identity;
            m_LocalScale = Vector3.one;
        }

        internal void CopyLocalValues(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }

        #region Local and world values

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            // Unity keeps rotations normalised: a quaternion built by hand is scaled to unit length on assignment.
            set { m_LocalRotation = Quaternion.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = Quaternion.Normalize(m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // The product of the scales up the hierarchy (rotation is not taken into account, as an approximation like Unity's).
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = FromTo(Vector3.up, value); }
        }

        // The smallest rotation taking direction from onto direction to.
        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 lAxis = Vector3.Cross(from, to);
            float lAngle = Vector3.Angle(from, to);
            if (lAxis.sqrMagnitude < 1e-12f)
            {
                if (lAngle < 90f)
                {
                    return Quaternion.identity;
                }
                lAxis = Vector3.Cross(from, Mathf.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up);
            }
            return Quaternion.AngleAxis(lAngle, lAxis.normalized);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 lLocal = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? lLocal : m_Parent.localToWorldMatrix * lLocal;
            }
        }

        #endregion

        #region Space conversions

        public Vector3 TransformPoint(Vector3 position)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                position = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, position) + t.m_LocalPosition;
            }
            return position;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            if (m_Parent != null)
            {
                position = m_Parent.InverseTransformPoint(position);
            }
            return DivideByScale(Quaternion.Inverse(m_LocalRotation) * (position - m_LocalPosition), m_LocalScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        static Vector3 DivideByScale(Vector3 v, Vector3 scale)
        {
            return new Vector3(scale.x == 0f ? 0f : v.x / scale.x, scale.y == 0f ? 0f : v.y / scale.y, scale.z == 0f ? 0f : v.z / scale.z);
        }

        #endregion

        #region Movement

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion lRotation = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * lRotation;
            }
            else
            {
                rotation = lRotation * rotation;
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 lDirection = worldPosition - position;
            if (lDirection.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(lDirection, worldUp);
            }
        }

        #endregion

        #region Hierarchy

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == null)
            {
                parent = null;
            }
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            GameObject lGameObject = m_GameObject;
            bool lWasActive = lGameObject.activeInHierarchy;
            Vector3 lPosition = position;
            Quaternion lRotation = rotation;
            Vector3 lScale = lossyScale;

            if (m_Parent != null)
            {
                // A detached object stays in the scene of the root it leaves.
                lGameObject.m_SceneHandle = root.m_GameObject.m_SceneHandle;
                RemoveExact(m_Parent.m_Children, this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }

            if (worldPositionStays)
            {
                position = lPosition;
                rotation = lRotation;
                m_LocalScale = parent == null ? lScale : DivideByScale(lScale, parent.lossyScale);
            }

            bool lIsActive = lGameObject.activeInHierarchy;
            if (lWasActive != lIsActive)
            {
                if (lIsActive)
                {
                    GameObject.Activate(lGameObject);
                }
                else
                {
                    GameObject.Deactivate(lGameObject);
                }
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException
            // here, where Unity throws a UnityException reporting the child as out of bounds.
            return m_Children[index];
        }

        // A child by name, or a descendant by a path of names separated by '/'; inactive ones too.
        public Transform Find(string n)
        {
            Transform lCurrent = this;
            foreach (string lPart in n.Split('/'))
            {
                Transform lFound = null;
                foreach (Transform lChild in lCurrent.m_Children)
                {
                    if (lChild.m_GameObject.name == lPart)
                    {
                        lFound = lChild;
                        break;
                    }
                }
                if (lFound == null)
                {
                    return null;
                }
                lCurrent = lFound;
            }
            return lCurrent;
        }

        // Roots are ordered among the roots of their scene, in creation order.
        public int GetSiblingIndex()
        {
            if (m_Parent != null)
            {
                return IndexOfExact(m_Parent.m_Children, this);
            }
            int lIndex = 0;
            int lScene = m_GameObject.m_SceneHandle;
            foreach (Object lObject in s_Live.Values)
            {
                GameObject lGameObject = lObject as GameObject;
                if (lGameObject == null || lGameObject.m_Transform.m_Parent != null || lGameObject.m_SceneHandle != lScene)
                {
                    continue;
                }
                if (lGameObject == m_GameObject)
                {
                    return lIndex;
                }
                lIndex++;
            }
            return lIndex;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is in this stub, unlike Unity, where the sibling
            // index of a root orders it among the root objects of its scene. SetAsFirstSibling on
            // a root therefore does nothing here either.
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> lSiblings = m_Parent.m_Children;
            RemoveExact(lSiblings, this);
            if (index < 0)
            {
                index = 0;
            }
            lSiblings.Insert(index > lSiblings.Count ? lSiblings.Count : index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            // A root is not moved here, while Unity would move it to the end of its scene's roots.
            if (m_Parent != null)
            {
                SetSiblingIndex(m_Parent.m_Children.Count - 1);
            }
        }

        // Walks the children by index, as Unity does, so a child leaving during the loop shifts the rest.
        public IEnumerator GetEnumerator()
        {
            return new ChildEnumerator(this);
        }

        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform m_Owner;
            int m_Index = -1;

            public ChildEnumerator(Transform owner)
            {
                m_Owner = owner;
            }

            public object Current
            {
                get { return m_Owner.GetChild(m_Index); }
            }

            public bool MoveNext()
            {
                m_Index++;
                return m_Index < m_Owner.childCount;
            }

            public void Reset()
            {
                m_Index = -1;
            }
        }

        #endregion
    }
}
