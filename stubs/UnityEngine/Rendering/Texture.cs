// Stand-in for the Unity engine's Texture, Texture2D and RenderTexture (engine not shipped): sizes, settings and a plain pixel array; nothing is drawn.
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
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        // The blank placeholder that stands for art that does not ship: one white pixel.
        internal Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = NewPixels(width, height);
        }

        static Color[] NewPixels(int width, int height)
        {
            Color[] lPixels = new Color[System.Math.Max(0, width) * System.Math.Max(0, height)];
            for (int i = 0; i < lPixels.Length; i++)
                lPixels[i] = Color.white;
            return lPixels;
        }

        Color[] Pixels { get { if (m_Pixels == null) m_Pixels = NewPixels(m_Width, m_Height); return m_Pixels; } }

        // Coordinates clamp to the edge or wrap, following wrapMode.
        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % m_Width) + m_Width) % m_Width;
                y = ((y % m_Height) + m_Height) % m_Height;
            }
            else
            {
                x = Mathf.Clamp(x, 0, m_Width - 1);
                y = Mathf.Clamp(y, 0, m_Height - 1);
            }
            return y * m_Width + x;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width <= 0 || m_Height <= 0)
                return Color.white;
            return Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
                return;
            Pixels[y * m_Width + x] = color;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != Pixels.Length)
                throw new System.ArgumentException("Array size must be at least width*height");
            System.Array.Copy(colors, Pixels, colors.Length);
        }

        /// <summary>Uploads to the GPU in Unity; nothing to do here.</summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_TemporaryPool = new List<RenderTexture>();

        bool m_Temporary;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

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
