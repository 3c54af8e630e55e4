// Stand-in for the Unity engine's QualitySettings (engine not shipped): holds the chosen level and LOD bias; nothing is drawn.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int s_Level;

        public static float lodBias { get; set; } = 1f;

        public static void SetQualityLevel(int index)
        {
            s_Level = index;
        }
    }
}
