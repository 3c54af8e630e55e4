// Stand-in for the Unity engine's Object (engine not shipped): a destroyed object compares equal to null, Destroy waits for the frame's end, Instantiate clones, FindObjectOfType looks at live objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;

        // Every live object in creation order (instance IDs only grow).
        internal static readonly SortedDictionary<int, Object> s_Live = new SortedDictionary<int, Object>();

        int m_InstanceID;
        string m_Name = "";
        HideFlags m_HideFlags;
        internal bool m_Destroyed;

        public Object()
        {
            Register();
        }

        // Gives the object a fresh instance ID and makes it live (also used for clones and placeholders made without a constructor).
        internal void Register()
        {
            m_InstanceID = ++s_NextInstanceID;
            m_Destroyed = false;
            s_Live[m_InstanceID] = this;
        }

        internal virtual void MarkDestroyed()
        {
            m_Destroyed = true;
            s_Live.Remove(m_InstanceID);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        public HideFlags hideFlags
        {
            get { return m_HideFlags; }
            set { m_HideFlags = value; }
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override bool Equals(object other)
        {
            Object lOther = other as Object;
            if (ReferenceEquals(lOther, null) && other != null)
            {
                return false;
            }
            return CompareBaseObjects(this, lOther);
        }

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !CompareBaseObjects(exists, null);
        }

        // List lookups by reference: Equals would take any two destroyed objects for the same one.
        internal static int IndexOfExact<T>(List<T> list, T item) where T : Object
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        internal static void RemoveExact<T>(List<T> list, T item) where T : Object
        {
            int lIndex = IndexOfExact(list, item);
            if (lIndex >= 0)
            {
                list.RemoveAt(lIndex);
            }
        }

        #region Instantiate

        public static Object Instantiate(Object original)
        {
            return EngineCloner.Clone(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return EngineCloner.Clone(original, parent, true);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)EngineCloner.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)EngineCloner.Clone(original, parent, true);
        }

        #endregion

        #region Destroy

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            EngineLoop.QueueDestroy(obj, t);
        }

        // Unity's old name for Destroy.
        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject lGameObject = target as GameObject;
            Component lComponent = target as Component;
            if (lGameObject == null && lComponent != null)
            {
                lGameObject = lComponent.gameObject;
            }
            if (lGameObject == null)
            {
                return;
            }
            if (lGameObject.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            lGameObject.m_SceneHandle = SceneManagement.SceneManager.kDontDestroyOnLoadHandle;
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object lObject in s_Live.Values)
            {
                if (IsFindable(lObject, type))
                {
                    return lObject;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }

        // The array's element type is the requested type, as in Unity, so "as T[]" works on the result.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> lFound = new List<Object>();
            foreach (Object lObject in s_Live.Values)
            {
                if (IsFindable(lObject, type))
                {
                    lFound.Add(lObject);
                }
            }
            return ToTypedArray(lFound, type);
        }

        // Components count only while their GameObject is active in the hierarchy.
        static bool IsFindable(Object obj, Type type)
        {
            if (!type.IsInstanceOfType(obj))
            {
                return false;
            }
            Component lComponent = obj as Component;
            if (lComponent != null)
            {
                return lComponent.m_GameObject != null && lComponent.m_GameObject.activeInHierarchy;
            }
            GameObject lGameObject = obj as GameObject;
            return lGameObject == null || lGameObject.activeInHierarchy;
        }

        internal static Object[] ToTypedArray(List<Object> objects, Type type)
        {
            Type lElementType = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
            Object[] lArray = (Object[])Array.CreateInstance(lElementType, objects.Count);
            for (int i = 0; i < objects.Count; i++)
            {
                lArray[i] = objects[i];
            }
            return lArray;
        }

        #endregion
    }
}
