// Stand-in for the Unity engine's WWW (engine not shipped): there is no network here, so every download fails on the next frame.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A download that a coroutine yields on. It finishes on the frame after it was made, with
    /// the error Unity gives when the host cannot be reached and no text.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly int m_StartFrame;

        public WWW(string url)
        {
            m_StartFrame = Time.frameCount;
        }

        public override bool keepWaiting
        {
            get { return Time.frameCount <= m_StartFrame; }
        }

        public string error
        {
            get { return keepWaiting ? null : "Cannot resolve destination host"; }
        }

        public string text
        {
            get { return string.Empty; }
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
