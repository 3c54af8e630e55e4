// Stand-in for the Unity engine's Screen and SleepTimeout (engine not shipped): a fixed 1280 x 720 landscape screen (the game's landscape phone layout at 720p).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        /// <summary>Seconds before the screen dims, or a SleepTimeout constant; held, nothing sleeps.</summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
