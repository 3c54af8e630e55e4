// Stand-in for the Unity engine's AudioClip (engine not shipped): a named clip with a length and no samples; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_Length;

        /// <summary>Seconds; 0 for a blank placeholder clip.</summary>
        public float length
        {
            get { return m_Length; }
        }

        /// <summary>Makes an empty clip of lengthSamples / frequency seconds (how tests make a clip of a
        /// given length).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip lClip = new AudioClip();
            lClip.name = name;
            lClip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return lClip;
        }
    }
}
