// Stand-in for the Unity engine's GameObject (engine not shipped): components, activation with Awake/OnEnable/OnDisable down the hierarchy, tags, layers, Find, messages by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal int m_SceneHandle;
        // Set while a scene builder runs: Awake/OnEnable wait until the builder returns, as for a scene's deserialised objects.
        internal bool m_Loading;
        internal bool m_BeingDestroyed;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_SceneHandle = SceneManager.CreationSceneHandle;
            if (SceneManager.s_BuildingHandle != 0)
            {
                m_Loading = true;
                SceneManager.s_LoadingObjects.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored as the tag here, whereas Unity reports an error when the tag is
            // not defined in the project's tag list.
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag)
        {
            // Only compares strings, so a tag that is not defined just gives false in this stub,
            // whereas Unity reports an error for it.
            return m_Tag == tag;
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is stored as the layer, unlike Unity, which accepts only 0 to 31 and logs an
            // error for a value outside that range.
            set { m_Layer = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    GameObject lGameObject = t.m_GameObject;
                    if (!lGameObject.m_ActiveSelf || lGameObject.m_BeingDestroyed || lGameObject.m_Destroyed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool lWasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool lIsActive = activeInHierarchy;
            if (lWasActive != lIsActive)
            {
                if (lIsActive)
                {
                    Activate(this);
                }
                else
                {
                    Deactivate(this);
                }
            }
        }

        #region Activation

        // The object just became active in the hierarchy: Awake (first time) and OnEnable on its scripts, then on its active children.
        internal static void Activate(GameObject go)
        {
            ActivateComponents(go);
            foreach (Transform lChild in go.m_Transform.m_Children.ToArray())
            {
                if (lChild.m_GameObject.m_ActiveSelf && go.activeInHierarchy)
                {
                    Activate(lChild.m_GameObject);
                }
            }
        }

        internal static void ActivateComponents(GameObject go)
        {
            if (go.m_Loading)
            {
                return;
            }
            foreach (Component lComponent in go.m_Components.ToArray())
            {
                MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
                if (lBehaviour == null || lBehaviour.m_Destroyed)
                {
                    continue;
                }
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (!lBehaviour.m_Awoken)
                {
                    lBehaviour.SendAwake();
                }
                lBehaviour.UpdateEnabledState();
            }
        }

        // The object just stopped being active in the hierarchy: OnDisable on its enabled scripts and its children's; their coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component lComponent in go.m_Components.ToArray())
            {
                MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
                if (lBehaviour != null && !lBehaviour.m_Destroyed)
                {
                    lBehaviour.UpdateEnabledState();
                    lBehaviour.StopAllCoroutines();
                }
            }
            foreach (Transform lChild in go.m_Transform.m_Children.ToArray())
            {
                if (lChild.m_GameObject.m_ActiveSelf)
                {
                    Deactivate(lChild.m_GameObject);
                }
            }
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return ReplaceTransform(componentType);
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (object lAttribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type lRequired in TypesIn(lAttribute))
                {
                    if (GetComponent(lRequired) == null)
                    {
                        AddComponent(lRequired);
                    }
                }
            }

            Component lComponent = (Component)Activator.CreateInstance(componentType, true);
            lComponent.m_GameObject = this;
            m_Components.Add(lComponent);
            MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
            if (lBehaviour != null)
            {
                EngineLoop.s_Behaviours.Add(lBehaviour);
                if (activeInHierarchy && !m_Loading)
                {
                    lBehaviour.SendAwake();
                    lBehaviour.UpdateEnabledState();
                }
            }
            return lComponent;
        }

        // The Type values a RequireComponent attribute names, whatever its fields are called.
        static IEnumerable<Type> TypesIn(object attribute)
        {
            foreach (FieldInfo lField in attribute.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (lField.FieldType == typeof(Type) && lField.GetValue(attribute) != null)
                {
                    yield return (Type)lField.GetValue(attribute);
                }
            }
        }

        // Adding a Transform subclass (RectTransform) swaps out the existing Transform, keeping its place and values.
        internal Transform ReplaceTransform(Type transformType)
        {
            if (m_Transform.GetType() == transformType)
            {
                return m_Transform;
            }
            Transform lOld = m_Transform;
            Transform lNew = (Transform)Activator.CreateInstance(transformType, true);
            lNew.m_GameObject = this;
            lNew.CopyLocalValues(lOld);
            lNew.m_Parent = lOld.m_Parent;
            if (lOld.m_Parent != null)
            {
                List<Transform> lSiblings = lOld.m_Parent.m_Children;
                lSiblings[IndexOfExact(lSiblings, lOld)] = lNew;
            }
            foreach (Transform lChild in lOld.m_Children)
            {
                lChild.m_Parent = lNew;
                lNew.m_Children.Add(lChild);
            }
            lOld.m_Children.Clear();
            m_Components[0] = lNew;
            m_Transform = lNew;
            lOld.MarkDestroyed();
            return lNew;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component lComponent in m_Components)
            {
                if (type.IsInstanceOfType(lComponent))
                {
                    return lComponent;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component lComponent in m_Components)
            {
                Type lType = lComponent.GetType();
                if (lType.Name == type || lType.FullName == type)
                {
                    return lComponent;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> lResults = new List<T>();
            GetComponents(lResults);
            return lResults.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component lComponent in m_Components)
            {
                if (lComponent is T)
                {
                    results.Add((T)(object)lComponent);
                }
            }
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> lResults = new List<Component>();
            foreach (Component lComponent in m_Components)
            {
                if (type.IsInstanceOfType(lComponent))
                {
                    lResults.Add(lComponent);
                }
            }
            return lResults.ToArray();
        }

        // Depth first from this object; only active objects unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component lFound = GetComponent(type);
            if (lFound != null)
            {
                return lFound;
            }
            foreach (Transform lChild in m_Transform.m_Children)
            {
                lFound = lChild.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (lFound != null)
                {
                    return lFound;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> lResults = new List<T>();
            GetComponentsInChildren(includeInactive, lResults);
            return lResults.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(includeInactive, results);
        }

        void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component lComponent in m_Components)
            {
                if (lComponent is T)
                {
                    results.Add((T)(object)lComponent);
                }
            }
            foreach (Transform lChild in m_Transform.m_Children)
            {
                lChild.m_GameObject.CollectInChildren(includeInactive, results);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                Component lFound = t.m_GameObject.GetComponent(typeof(T));
                if (lFound != null)
                {
                    return (T)(object)lFound;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> lResults = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component lComponent in t.m_GameObject.m_Components)
                {
                    if (lComponent is T)
                    {
                        lResults.Add((T)(object)lComponent);
                    }
                }
            }
            return lResults.ToArray();
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName)
        {
            SendMessageInternal(methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessageInternal(methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessageInternal(methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessageInternal(methodName, value, true, options);
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessageInternal(methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessageInternal(methodName, parameter, true, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessageInternal(methodName, null, false, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            BroadcastMessageInternal(methodName, parameter, true, options);
        }

        internal void SendMessageInternal(string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            bool lReceived = activeInHierarchy && Deliver(methodName, value, hasValue);
            if (!lReceived && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal void BroadcastMessageInternal(string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            bool lReceived = BroadcastDown(methodName, value, hasValue);
            if (!lReceived && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        bool BroadcastDown(string methodName, object value, bool hasValue)
        {
            if (!activeInHierarchy)
            {
                return false;
            }
            bool lReceived = Deliver(methodName, value, hasValue);
            foreach (Transform lChild in m_Transform.m_Children.ToArray())
            {
                if (lChild.m_GameObject.BroadcastDown(methodName, value, hasValue))
                {
                    lReceived = true;
                }
            }
            return lReceived;
        }

        // Calls methodName on every script of this object (disabled ones too, as Unity does).
        bool Deliver(string methodName, object value, bool hasValue)
        {
            bool lReceived = false;
            foreach (Component lComponent in m_Components.ToArray())
            {
                MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
                if (lBehaviour == null || lBehaviour.m_Destroyed)
                {
                    continue;
                }
                MethodInfo lMethod = EngineMessages.FindForMessage(lBehaviour.GetType(), methodName, value, hasValue);
                if (lMethod != null)
                {
                    lReceived = true;
                    object[] lArgs = lMethod.GetParameters().Length == 0 ? null : new object[] { value };
                    EngineMessages.Call(lBehaviour, lMethod, lArgs);
                }
            }
            return lReceived;
        }

        #endregion

        #region Find

        // By name, or by path when the name holds '/' (a leading '/' means the path starts at a root). Active objects only.
        public static GameObject Find(string name)
        {
            bool lFromRoot = name.StartsWith("/");
            string[] lParts = name.TrimStart('/').Split('/');
            foreach (Object lObject in s_Live.Values)
            {
                GameObject lGameObject = lObject as GameObject;
                if (lGameObject == null || !lGameObject.activeInHierarchy)
                {
                    continue;
                }
                if (MatchesPath(lGameObject, lParts, lFromRoot))
                {
                    return lGameObject;
                }
            }
            return null;
        }

        static bool MatchesPath(GameObject go, string[] parts, bool fromRoot)
        {
            Transform t = go.m_Transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.m_GameObject.name != parts[i])
                {
                    return false;
                }
                t = t.m_Parent;
            }
            return !fromRoot || t == null;
        }

        #endregion
    }
}
