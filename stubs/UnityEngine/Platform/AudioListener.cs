// Stand-in for the Unity engine's AudioListener and AudioSettings (engine not shipped): the master volume is held; the audio clock is the game's unscaled clock.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        /// <summary>The master volume, 0 to 1.</summary>
        public static float volume { get; set; } = 1f;
    }

    public static class AudioSettings
    {
        /// <summary>Seconds of the audio clock: Time.unscaledTime.</summary>
        public static double dspTime
        {
            get { return Time.unscaledTime; }
        }
    }
}
