// Stand-in for the Unity engine's Animator, AnimatorStateInfo and StateMachineBehaviour (engine not shipped): parameters, layer weights and the current state as plain state; no controller graph ships, so states change only through Play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        readonly string m_LayerName;

        internal AnimatorStateInfo(string name, string layerName)
        {
            m_Name = name;
            m_LayerName = layerName;
        }

        /// <summary>Matches the state's name or its full path ("Base Layer.Name").</summary>
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(m_Name))
                return false;
            return name == m_Name || name == m_LayerName + "." + m_Name;
        }
    }

    public class Animator : Behaviour
    {
        const string kBaseLayer = "Base Layer";

        // Triggers that were set; no transition consumes them.
        [NonSerialized] Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        [NonSerialized] List<float> m_LayerWeights = new List<float> { 1f };
        [NonSerialized] string m_CurrentState;

        /// <summary>Only the base layer exists (no controller ships): "Base Layer" is 0, other names -1.</summary>
        public int GetLayerIndex(string layerName)
        {
            return layerName == kBaseLayer ? 0 : -1;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (layerIndex >= 0 && layerIndex < m_LayerWeights.Count)
                m_LayerWeights[layerIndex] = weight;
        }

        public void SetTrigger(string name) { m_Bools[name] = true; }

        /// <summary>Whether the trigger is set.</summary>
        public bool GetBool(string name)
        {
            bool lValue;
            return m_Bools.TryGetValue(name, out lValue) && lValue;
        }

        /// <summary>Makes stateName the current state of the base layer.</summary>
        public void Play(string stateName)
        {
            m_CurrentState = stateName;
        }

        /// <summary>The current state; with none played yet it matches no name.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(layerIndex == 0 ? m_CurrentState : null, kBaseLayer);
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
