using System;

using UnityEngine;

namespace ZenveVio.Audio
{
    /// <summary>
    /// A clip asset with the volume and pitch it is meant to be played at; players combine these
    /// with their own settings.
    /// </summary>
    public class AudioClipBase : ScriptableObject
    {
        [Serializable]
        public class ClipSettings
        {
            public AudioClip audioClip;
            [Range( 0, 1 )] public float volume = 1;
            [Range( -3, 3 )] public float pitch = 1;
        }

        [SerializeField] private ClipSettings m_Clip = new ClipSettings();

        /// <summary>
        /// The clip to play, with its volume and pitch.
        /// </summary>
        public ClipSettings clip
        {
            get { return m_Clip; }
        }
    }
}
