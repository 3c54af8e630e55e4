// Stand-in for the Unity engine's UnityEngine.Events (engine not shipped): listener lists that code fills with AddListener and runs with Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Runs its listeners in the order they were added. Invoke works on a snapshot, so a listener
    /// added while it runs is first called by the next Invoke.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction lCall in m_Calls.ToArray())
            {
                lCall();
            }
        }
    }

    /// <summary>
    /// One-argument form; as in Unity it is abstract and each event type is a named subclass.
    /// </summary>
    [Serializable]
    public abstract class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> lCall in m_Calls.ToArray())
            {
                lCall(arg0);
            }
        }
    }
}
