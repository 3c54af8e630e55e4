// Stand-in for the Unity engine's Texture, Texture2D and RenderTexture (engine not shipped): sizes and settings; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        protected Texture() { }

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        // The blank placeholder that stands for art that does not ship: one pixel.
        internal Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_TemporaryPool = new List<RenderTexture>();

        bool m_Temporary;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        // The GPU side is made, freed and cleared in Unity; there is none here.
        public bool Create() { return true; }
        public void Release() { }
        public void DiscardContents() { }

        /// <summary>A free pooled texture of the same size, depth and format, or a new one.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
        {
            for (int i = 0; i < s_TemporaryPool.Count; i++)
            {
                RenderTexture lPooled = s_TemporaryPool[i];
                if (lPooled == null)
                {
                    s_TemporaryPool.RemoveAt(i--);
                    continue;
                }
                if (lPooled.width == width && lPooled.height == height && lPooled.depth == depthBuffer && lPooled.format == format)
                {
                    s_TemporaryPool.RemoveAt(i);
                    return lPooled;
                }
            }
            RenderTexture lTexture = new RenderTexture(width, height, depthBuffer, format, readWrite);
            lTexture.m_Temporary = true;
            lTexture.Create();
            return lTexture;
        }

        /// <summary>Gives a texture from GetTemporary back to the pool.</summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null || !temp.m_Temporary || s_TemporaryPool.Contains(temp))
                return;
            s_TemporaryPool.Add(temp);
        }
    }
}
