// Stand-in for the Unity engine's SystemInfo, NPOTSupport and UnityEngine.Rendering.GraphicsDeviceType (engine not shipped): fixed, plausible values of a desktop machine with no real GPU.
namespace UnityEngine
{
    public enum NPOTSupport
    {
        None,
        Restricted,
        Full
    }

    /// <summary>
    /// Every property here returns a fixed value, whatever machine runs it. Unity reports the
    /// running device's real memory, GPU, operating system and processor.
    /// </summary>
    public static class SystemInfo
    {
        /// <summary>Megabytes.</summary>
        public static int systemMemorySize
        {
            get { return 8192; }
        }

        /// <summary>Megabytes.</summary>
        public static int graphicsMemorySize
        {
            get { return 1024; }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }

        public static string graphicsDeviceVendor
        {
            get { return "None"; }
        }

        public static string graphicsDeviceVersion
        {
            get { return "NULL 1.0 [1.0]"; }
        }

        public static Rendering.GraphicsDeviceType graphicsDeviceType
        {
            get { return Rendering.GraphicsDeviceType.Null; }
        }

        public static int graphicsShaderLevel
        {
            get { return 50; }
        }

        public static NPOTSupport npotSupport
        {
            get { return NPOTSupport.Full; }
        }

        public static string operatingSystem
        {
            get { return "Stand-in desktop OS 64bit"; }
        }

        public static int processorCount
        {
            get { return 4; }
        }

        public static string processorType
        {
            get { return "x86_64 stand-in CPU"; }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        OpenGLES2,
        OpenGLES3,
        Metal,
        Vulkan,
        Null
    }
}
