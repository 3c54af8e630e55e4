// Stand-in for the Unity engine's ScriptableObject (engine not shipped): data objects made by CreateInstance or Resources.Load, with Awake/OnEnable/OnDisable/OnDestroy sent by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        EngineMessages m_Messages;
        bool m_Enabled;
        internal bool m_BeingDestroyed;

        EngineMessages Messages
        {
            get
            {
                if (m_Messages == null)
                {
                    m_Messages = EngineMessages.For(GetType());
                }
                return m_Messages;
            }
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject lInstance = CreateWithoutMessages(type);
            if (lInstance != null)
            {
                lInstance.SendAwakeAndEnable();
            }
            return lInstance;
        }

        // The object with its field initialisers run and the serializer's defaults, but no message sent yet (loading fills it first).
        internal static ScriptableObject CreateWithoutMessages(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("Instance of " + type + " couldn't be created because it is not a ScriptableObject type.");
                return null;
            }
            ScriptableObject lInstance = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedDefaults.Fill(lInstance);
            return lInstance;
        }

        internal void SendAwakeAndEnable()
        {
            EngineMessages.Call(this, Messages.Awake, null);
            if (!m_Destroyed)
            {
                m_Enabled = true;
                EngineMessages.Call(this, Messages.OnEnable, null);
            }
        }

        internal void SendDisableAndDestroy()
        {
            if (m_Enabled)
            {
                m_Enabled = false;
                EngineMessages.Call(this, Messages.OnDisable, null);
            }
            EngineMessages.Call(this, Messages.OnDestroy, null);
        }
    }
}
