// Stand-in for the Unity engine's Shader (engine not shipped): named shader handles, stable property ids and the global shader values and keywords as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // Global values by property id, and the enabled global keywords.
        static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();
        static readonly HashSet<string> s_GlobalKeywords = new HashSet<string>();

        internal Shader() { }

        /// <summary>No shader files ship, so every name finds a blank shader of that name (the same one each time).</summary>
        public static Shader Find(string name)
        {
            Shader lShader;
            if (!s_Shaders.TryGetValue(name, out lShader) || lShader == null)
            {
                lShader = new Shader();
                lShader.name = name;
                s_Shaders[name] = lShader;
            }
            return lShader;
        }

        // For EngineLoop.Reset: no shader found yet, no global value or keyword set (property ids stay, as scripts keep them).
        internal static void ResetAll()
        {
            s_Shaders.Clear();
            s_Globals.Clear();
            s_GlobalKeywords.Clear();
        }

        /// <summary>The same id for the same name for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            int lId;
            if (!s_PropertyIds.TryGetValue(name, out lId))
            {
                lId = s_PropertyIds.Count + 1;
                s_PropertyIds[name] = lId;
            }
            return lId;
        }

        public static void SetGlobalFloat(int nameID, float value) { s_Globals[nameID] = value; }
        public static void SetGlobalVector(int nameID, Vector4 value) { s_Globals[nameID] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { SetGlobalVector(PropertyToID(name), value); }
        public static void SetGlobalColor(int nameID, Color value) { s_Globals[nameID] = value; }
        public static void SetGlobalTexture(int nameID, Texture value) { s_Globals[nameID] = value; }

        public static float GetGlobalFloat(string name) { object lValue; return s_Globals.TryGetValue(PropertyToID(name), out lValue) && lValue is float ? (float)lValue : 0f; }
        public static Vector4 GetGlobalVector(string name) { object lValue; return s_Globals.TryGetValue(PropertyToID(name), out lValue) && lValue is Vector4 ? (Vector4)lValue : Vector4.zero; }
        public static bool IsKeywordEnabled(string keyword) { return s_GlobalKeywords.Contains(keyword); }

        public static void EnableKeyword(string keyword) { s_GlobalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_GlobalKeywords.Remove(keyword); }
    }
}
