// Stand-in for the Unity engine's ParticleSystem (engine not shipped): play state and time over the system's duration in game time (Time.time); no particles are emitted, only the ones given to SetParticles are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
        }

        // Serialised settings.
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] float m_StartSpeed = 5f;
        [SerializeField] ParticleSystemSimulationSpace m_SimulationSpace = ParticleSystemSimulationSpace.Local;

        // Play state; the time is m_Time at the moment m_Stamp (Time.time) and moves on while playing.
        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] float m_Time;
        [NonSerialized] float m_Stamp;
        [NonSerialized] bool m_AutoPlayChecked;
        [NonSerialized] List<Particle> m_Particles = new List<Particle>();

        /// <summary>Seconds of one cycle (Unity sets it in the editor; settable here for the host and tests).</summary>
        public float duration { get { return m_Duration; } set { m_Duration = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        public ParticleSystemSimulationSpace simulationSpace { get { return m_SimulationSpace; } set { m_SimulationSpace = value; } }

        public bool isPlaying { get { Advance(); return m_Playing; } }

        /// <summary>Playback position within the cycle.</summary>
        public float time
        {
            get
            {
                Advance();
                float lTime = m_Playing ? m_Time + (Time.time - m_Stamp) : m_Time;
                return m_Loop && m_Duration > 0f ? lTime % m_Duration : Mathf.Min(lTime, m_Duration);
            }
            set
            {
                Advance();
                m_Time = value;
                m_Stamp = Time.time;
            }
        }

        List<ParticleSystem> Systems(bool withChildren)
        {
            List<ParticleSystem> lSystems = new List<ParticleSystem>();
            if (withChildren)
                lSystems.AddRange(GetComponentsInChildren<ParticleSystem>(true));
            else
                lSystems.Add(this);
            return lSystems;
        }

        /// <summary>Starts from the beginning, or goes on from a pause.</summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem lSystem in Systems(withChildren))
                lSystem.PlaySelf();
        }

        void PlaySelf()
        {
            Advance();
            m_AutoPlayChecked = true;
            if (m_Playing)
                return;
            if (!m_Paused)
                m_Time = 0f;
            m_Playing = true;
            m_Paused = false;
            m_Stamp = Time.time;
        }

        /// <summary>Stops emitting and rewinds.</summary>
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem lSystem in Systems(withChildren))
                lSystem.StopSelf();
        }

        void StopSelf()
        {
            m_AutoPlayChecked = true;
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
        }

        /// <summary>Moves the systems on by t seconds (from the start when restart) and leaves them paused, as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem lSystem in Systems(withChildren))
            {
                lSystem.Advance();
                lSystem.m_AutoPlayChecked = true;
                float lTime = lSystem.m_Playing ? lSystem.m_Time + (Time.time - lSystem.m_Stamp) : lSystem.m_Time;
                lSystem.m_Time = (restart ? 0f : lTime) + t;
                lSystem.m_Stamp = Time.time;
                lSystem.m_Playing = false;
                lSystem.m_Paused = true;
            }
        }

        /// <summary>Whether the system (and its children) still plays or holds particles.</summary>
        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem lSystem in Systems(withChildren))
            {
                if (lSystem.isPlaying || lSystem.m_Particles.Count > 0)
                    return true;
            }
            return false;
        }

        public int GetParticles(Particle[] particles)
        {
            int lCount = Math.Min(particles.Length, m_Particles.Count);
            m_Particles.CopyTo(0, particles, 0, lCount);
            return lCount;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles.Clear();
            for (int i = 0; i < size && i < particles.Length; i++)
                m_Particles.Add(particles[i]);
        }

        // A system that does not loop stops at the end of its duration. With playOnAwake it
        // starts on the first look while active (no activation hook reaches this component).
        void Advance()
        {
            if (!m_AutoPlayChecked)
            {
                m_AutoPlayChecked = true;
                if (m_PlayOnAwake && gameObject.activeInHierarchy)
                    PlaySelf();
            }
            if (m_Playing && !m_Loop && m_Time + (Time.time - m_Stamp) >= m_Duration)
                StopSelf();
        }
    }
}
