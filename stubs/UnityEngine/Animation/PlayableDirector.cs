// Stand-in for the Unity engine's PlayableDirector (engine not shipped): a timeline plays for its duration in game time (Time.time); no tracks ship, so nothing else happens.
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    public class PlayableDirector : Behaviour
    {
        [SerializeField] double m_Duration;

        [System.NonSerialized] bool m_Playing;
        // Time at the moment m_Stamp (Time.time); while playing it moves on with game time.
        [System.NonSerialized] double m_Time;
        [System.NonSerialized] float m_Stamp;

        /// <summary>Seconds. Unity takes it from the timeline asset; none ship, so the host and tests set it (stand-in only setter).</summary>
        public double duration { get { return m_Duration; } set { m_Duration = value; } }

        public PlayState state
        {
            get { Advance(); return m_Playing ? PlayState.Playing : PlayState.Paused; }
        }

        /// <summary>Starts (or goes on) from the current time.</summary>
        public void Play()
        {
            Advance();
            if (m_Playing)
                return;
            m_Playing = true;
            m_Stamp = Time.time;
        }

        /// <summary>Stops and goes back to the start.</summary>
        public void Stop()
        {
            m_Playing = false;
            m_Time = 0;
        }

        // Reaching the end stops the director and rewinds it, as with the default wrap mode (None).
        void Advance()
        {
            if (m_Playing && m_Time + (Time.time - m_Stamp) >= m_Duration)
                Stop();
        }
    }
}
