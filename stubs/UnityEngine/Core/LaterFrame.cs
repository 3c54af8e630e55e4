// Stand-in support (not a Unity type): the service stand-ins answer on a later frame through a hidden object's Update, as a server's answer would arrive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class LaterFrame
    {
        static readonly Dictionary<string, Runner> s_Runners = new Dictionary<string, Runner>();

        /// <summary>Runs action from the Update of the hidden object named owner, on a frame after this one.</summary>
        internal static void Run(string owner, Action action)
        {
            Runner lRunner;
            if (!s_Runners.TryGetValue(owner, out lRunner) || lRunner == null)
            {
                GameObject lObject = new GameObject(owner);
                lObject.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(lObject);
                s_Runners[owner] = lRunner = lObject.AddComponent<Runner>();
            }
            lRunner.m_Pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        sealed class Runner : MonoBehaviour
        {
            internal readonly List<KeyValuePair<int, Action>> m_Pending = new List<KeyValuePair<int, Action>>();

            void Update()
            {
                List<KeyValuePair<int, Action>> lDue = m_Pending.FindAll(p => p.Key < Time.frameCount);
                m_Pending.RemoveAll(p => p.Key < Time.frameCount);
                foreach (KeyValuePair<int, Action> lEntry in lDue)
                {
                    lEntry.Value();
                }
            }
        }
    }
}
