// Stand-in for the Unity engine's UnityEngine.Audio AudioMixer, AudioMixerGroup and AudioMixerSnapshot (engine not shipped): exposed parameters are held by name; snapshots are found by name; nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerSnapshot> m_Snapshots = new Dictionary<string, AudioMixerSnapshot>();

        /// <summary>Stand-in only: the snapshot last transitioned to (null before any).</summary>
        public AudioMixerSnapshot CurrentSnapshot { get; internal set; }

        /// <summary>The mixer asset is not shipped, so every parameter name counts as exposed.</summary>
        public bool SetFloat(string name, float value)
        {
            m_Parameters[name] = value;
            return true;
        }

        /// <summary>False (value 0) for a parameter never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            return m_Parameters.TryGetValue(name, out value);
        }

        /// <summary>The mixer asset is not shipped, so the mixer has every snapshot asked for (one object per name).</summary>
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            AudioMixerSnapshot lSnapshot;
            if (!m_Snapshots.TryGetValue(name, out lSnapshot))
            {
                lSnapshot = new AudioMixerSnapshot();
                lSnapshot.name = name;
                lSnapshot.audioMixer = this;
                m_Snapshots[name] = lSnapshot;
            }
            return lSnapshot;
        }
    }

    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }

        /// <summary>No sound is mixed, so the mixer just takes this snapshot as its state.</summary>
        public void TransitionTo(float timeToReach)
        {
            audioMixer.CurrentSnapshot = this;
        }
    }
}
