// Stand-in for the Unity engine's Gradient, GradientColorKey and GradientAlphaKey (engine not shipped): real colour ramps.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        // Kept sorted by time. A new gradient is opaque white from 0 to 1.
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set
            {
                // Any number of keys is taken here, while Unity allows at most eight colour keys
                // and eight alpha keys in a gradient.
                m_ColorKeys = (GradientColorKey[])value.Clone();
                Array.Sort(m_ColorKeys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set
            {
                m_AlphaKeys = (GradientAlphaKey[])value.Clone();
                Array.Sort(m_AlphaKeys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>The colour at time: rgb blended linearly between colour keys, alpha between alpha keys, held past the ends.</summary>
        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int n = m_ColorKeys.Length;
            if (n > 0)
            {
                if (time <= m_ColorKeys[0].time) c = m_ColorKeys[0].color;
                else if (time >= m_ColorKeys[n - 1].time) c = m_ColorKeys[n - 1].color;
                else
                {
                    int i = 0;
                    while (time > m_ColorKeys[i + 1].time) i++;
                    GradientColorKey k0 = m_ColorKeys[i], k1 = m_ColorKeys[i + 1];
                    float t = k1.time > k0.time ? (time - k0.time) / (k1.time - k0.time) : 0f;
                    c = Color.LerpUnclamped(k0.color, k1.color, t);
                }
            }

            float alpha = 1f;
            int m = m_AlphaKeys.Length;
            if (m > 0)
            {
                if (time <= m_AlphaKeys[0].time) alpha = m_AlphaKeys[0].alpha;
                else if (time >= m_AlphaKeys[m - 1].time) alpha = m_AlphaKeys[m - 1].alpha;
                else
                {
                    int i = 0;
                    while (time > m_AlphaKeys[i + 1].time) i++;
                    GradientAlphaKey k0 = m_AlphaKeys[i], k1 = m_AlphaKeys[i + 1];
                    float t = k1.time > k0.time ? (time - k0.time) / (k1.time - k0.time) : 0f;
                    alpha = k0.alpha + (k1.alpha - k0.alpha) * t;
                }
            }
            c.a = alpha;
            return c;
        }
    }
}
