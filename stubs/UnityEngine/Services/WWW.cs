// Stand-in for the Unity engine's WWW (engine not shipped): there is no network here, so every download fails on the next frame; a local file (a path or file:// URL) is read.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A download that a coroutine yields on. It finishes on the frame after it was made, with
    /// the error Unity gives when the host cannot be reached and no text; a local file comes
    /// with its text, or an error when it is not there.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly int m_StartFrame;
        private readonly string m_File;

        public WWW(string url)
        {
            m_StartFrame = Time.frameCount;
            if (url.IndexOf("://") < 0 || url.StartsWith("file://"))
            {
                m_File = url.StartsWith("file://") ? url.Substring(7) : url;
            }
        }

        public override bool keepWaiting
        {
            get { return Time.frameCount <= m_StartFrame; }
        }

        public string error
        {
            get { return keepWaiting ? null : m_File == null ? "Cannot resolve destination host" : File.Exists(m_File) ? null : "Couldn't open file " + m_File; }
        }

        public string text
        {
            get { return !keepWaiting && m_File != null && File.Exists(m_File) ? File.ReadAllText(m_File) : string.Empty; }
        }

        /// <summary>
        /// No image bytes arrive, so the texture keeps what it holds.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
        }

        public void Dispose()
        {
        }
    }
}
