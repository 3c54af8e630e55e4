// Stand-in for the Unity engine's Application, RuntimePlatform, SystemLanguage and NetworkReachability (engine not shipped): a playing Android player with no network, its folders under the temp directory.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android
    }

    public enum SystemLanguage
    {
        Danish, English, Finnish, French, German, Italian, Norwegian, Polish, Portuguese, Russian, Spanish,
        Swedish, Thai, Turkish, Vietnamese, Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        static RuntimePlatform s_Platform = RuntimePlatform.Android;
        static readonly string s_Root = Path.Combine(Path.GetTempPath(), "BrivaRoStandIn").Replace('\\', '/');

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>The game's mobile platform, Android; the setter is stand-in only (for tests).</summary>
        public static RuntimePlatform platform
        {
            get { return s_Platform; }
            set { s_Platform = value; }
        }

        public static bool isMobilePlatform
        {
            get { return s_Platform == RuntimePlatform.Android || s_Platform == RuntimePlatform.IPhonePlayer; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        /// <summary>No network here, so NotReachable; the setter is stand-in only (for tests).</summary>
        public static NetworkReachability internetReachability { get; set; }

        public static string productName
        {
            get { return "BrivaRo"; }
        }

        /// <summary>Not created on disk; a folder under the temp directory.</summary>
        public static string dataPath
        {
            get { return s_Root + "/Data"; }
        }

        /// <summary>The folder StreamingAssets that ships beside Resources (the first Resources root's sibling).</summary>
        public static string streamingAssetsPath
        {
            get { return Resources.Roots.Count > 0 ? Path.Combine(Path.GetDirectoryName(Resources.Roots[0]), "StreamingAssets").Replace('\\', '/') : s_Root + "/Data/StreamingAssets"; }
        }

        /// <summary>Unity's default, -1: the platform's own rate.</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>No browser here: the URL is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
