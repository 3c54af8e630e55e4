// Stand-in for the Unity engine's Component and Behaviour (engine not shipped): a part of a GameObject; forwards lookups and messages to it; Behaviour adds enabled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject != null ? m_GameObject.m_Transform : null; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_GameObject != null ? m_GameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public void GetComponents<T>(List<T> results)
        {
            m_GameObject.GetComponents(results);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInParent<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessageInternal(methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            m_GameObject.SendMessageInternal(methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            m_GameObject.SendMessageInternal(methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            m_GameObject.SendMessageInternal(methodName, value, true, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            m_GameObject.BroadcastMessageInternal(methodName, null, false, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            m_GameObject.BroadcastMessageInternal(methodName, parameter, true, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                // The hook runs on every change of enabled, whether or not the GameObject is
                // active; Unity sends OnEnable and OnDisable only while the GameObject is active
                // in the hierarchy, so any check for that rests with the overrides.
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }

        // Scripts send OnEnable/OnDisable from here; other engine stand-ins may hook it too.
        internal virtual void OnEnabledChanged()
        {
        }
    }
}
