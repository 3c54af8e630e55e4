// Stand-in for the Unity engine's Material and MaterialPropertyBlock (engine not shipped): property values kept in dictionaries by property id; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    // Values by property id (Shader.PropertyToID); shared by Material and MaterialPropertyBlock.
    // Created on first use, as assets made without a constructor have no field initialisers run.
    internal class ShaderPropertyValues
    {
        readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

        public void Set(int id, object value) { m_Values[id] = value; }

        public T Get<T>(int id, T fallback)
        {
            object lValue;
            if (m_Values.TryGetValue(id, out lValue) && lValue is T)
                return (T)lValue;
            return fallback;
        }

        public void Clear() { m_Values.Clear(); }

        public void CopyFrom(ShaderPropertyValues other)
        {
            m_Values.Clear();
            foreach (KeyValuePair<int, object> lPair in other.m_Values)
                m_Values[lPair.Key] = lPair.Value;
        }
    }

    public class Material : Object
    {
        static readonly int s_ColorId = Shader.PropertyToID("_Color");
        static readonly int s_MainTexId = Shader.PropertyToID("_MainTex");

        Shader m_Shader;
        int m_RenderQueue = -1;
        ShaderPropertyValues m_Values;
        Dictionary<int, Vector2> m_TextureOffsets;
        Dictionary<int, Vector2> m_TextureScales;
        HashSet<string> m_Keywords;

        // The renderer that made this material as its own copy (Renderer.material), if any.
        internal Renderer m_InstanceOwner;

        internal Material() { }

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        /// <summary>A copy of the source's shader, values and keywords, with its name.</summary>
        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            CopyPropertiesFromMaterial(source);
        }

        ShaderPropertyValues Values { get { if (m_Values == null) m_Values = new ShaderPropertyValues(); return m_Values; } }
        Dictionary<int, Vector2> Offsets { get { if (m_TextureOffsets == null) m_TextureOffsets = new Dictionary<int, Vector2>(); return m_TextureOffsets; } }
        Dictionary<int, Vector2> Scales { get { if (m_TextureScales == null) m_TextureScales = new Dictionary<int, Vector2>(); return m_TextureScales; } }
        HashSet<string> Keywords { get { if (m_Keywords == null) m_Keywords = new HashSet<string>(); return m_Keywords; } }

        public Color color { get { return GetColor(s_ColorId); } set { SetColor(s_ColorId, value); } }
        public Texture mainTexture { get { return GetTexture(s_MainTexId); } set { SetTexture(s_MainTexId, value); } }

        /// <summary>-1 (the default) means the shader's own queue, which is Geometry (2000) here.</summary>
        public int renderQueue
        {
            get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; }
            set { m_RenderQueue = value; }
        }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { Values.Set(nameID, value); }
        /// <summary>
        /// An unset colour reads here as transparent black, whereas Unity gives the default that
        /// the material's shader declares for the property.
        /// </summary>
        public Color GetColor(int nameID) { return Values.Get(nameID, new Color(0f, 0f, 0f, 0f)); }

        public void SetTexture(int nameID, Texture value) { Values.Set(nameID, value); }
        public Texture GetTexture(int nameID) { return Values.Get<Texture>(nameID, null); }

        public void SetTextureOffset(string name, Vector2 value) { SetTextureOffset(Shader.PropertyToID(name), value); }
        public void SetTextureOffset(int nameID, Vector2 value) { Offsets[nameID] = value; }
        public Vector2 GetTextureOffset(string name) { return GetTextureOffset(Shader.PropertyToID(name)); }
        public Vector2 GetTextureOffset(int nameID)
        {
            Vector2 lValue;
            return Offsets.TryGetValue(nameID, out lValue) ? lValue : Vector2.zero;
        }

        /// <summary>Makes this material's pass current for the next draw in Unity; nothing is drawn here.</summary>
        public bool SetPass(int pass) { return true; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            Values.CopyFrom(mat.Values);
            Offsets.Clear();
            foreach (KeyValuePair<int, Vector2> lPair in mat.Offsets)
                Offsets[lPair.Key] = lPair.Value;
            Scales.Clear();
            foreach (KeyValuePair<int, Vector2> lPair in mat.Scales)
                Scales[lPair.Key] = lPair.Value;
            Keywords.Clear();
            Keywords.UnionWith(mat.Keywords);
            m_RenderQueue = mat.m_RenderQueue;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        ShaderPropertyValues m_Values = new ShaderPropertyValues();

        internal ShaderPropertyValues Values { get { return m_Values; } }

        public void SetFloat(int nameID, float value) { m_Values.Set(nameID, value); }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return m_Values.Get(nameID, 0f); }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { m_Values.Set(nameID, value); }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return m_Values.Get(nameID, new Color(0f, 0f, 0f, 0f)); }

        public void Clear() { m_Values.Clear(); }
    }
}
