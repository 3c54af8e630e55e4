// Stand-in for the Unity engine's Time (engine not shipped): every EngineLoop frame lasts exactly 1/60 s of real time, times timeScale in game time, so runs repeat exactly.
namespace UnityEngine
{
    public class Time
    {
        internal const double kFrameSeconds = 1.0 / 60.0;
        // Slack for comparing times (float delays, accumulated frames), far below a frame's length.
        internal const double kEpsilon = 1e-5;

        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_Realtime;
        internal static double s_FixedTime;
        internal static double s_LevelLoadTime;
        static double s_DeltaTime;
        static double s_FixedDeltaTime;
        static float s_TimeScale;
        static int s_FrameCount;
        // True while FixedUpdate runs: time and deltaTime then report the fixed step, as in Unity.
        internal static bool s_InFixedStep;

        static Time()
        {
            ResetAll();
        }

        internal static void ResetAll()
        {
            s_Time = 0.0;
            s_UnscaledTime = 0.0;
            s_Realtime = 0.0;
            s_FixedTime = 0.0;
            s_LevelLoadTime = 0.0;
            s_TimeScale = 1f;
            s_DeltaTime = kFrameSeconds;
            s_FixedDeltaTime = kFrameSeconds;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }

        internal static void BeginFrame()
        {
            s_FrameCount++;
            s_DeltaTime = kFrameSeconds * s_TimeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += kFrameSeconds;
            s_Realtime += kFrameSeconds;
        }

        // Takes the next fixed step if game time has reached it (none while timeScale is 0).
        internal static bool TakeFixedStep()
        {
            if (s_FixedDeltaTime <= 0.0 || s_FixedTime + s_FixedDeltaTime > s_Time + kEpsilon)
            {
                return false;
            }
            s_FixedTime += s_FixedDeltaTime;
            return true;
        }

        internal static void LevelLoaded()
        {
            s_LevelLoadTime = s_Time;
        }

        public static float deltaTime
        {
            get { return (float)(s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime); }
        }

        public static float unscaledDeltaTime
        {
            get { return (float)kFrameSeconds; }
        }

        public static float fixedDeltaTime
        {
            get { return (float)s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        public static float time
        {
            get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); }
        }

        public static float unscaledTime
        {
            get { return (float)s_UnscaledTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_Realtime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(s_Time - s_LevelLoadTime); }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }
    }
}
