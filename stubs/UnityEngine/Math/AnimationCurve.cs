// Stand-in for the Unity engine's AnimationCurve, Keyframe and WrapMode (engine not shipped): real Hermite key curves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    [Serializable]
    public struct Keyframe
    {
        float m_Time;
        float m_Value;
        float m_InTangent;
        float m_OutTangent;

        public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        /// <summary>Slope (value per time) arriving at the key.</summary>
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        /// <summary>Slope (value per time) leaving the key.</summary>
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    [Serializable]
    public class AnimationCurve
    {
        // Kept sorted by time.
        List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>How time before the first key is read: Loop, PingPong, or (anything else) the first key's value.</summary>
        public WrapMode preWrapMode = WrapMode.ClampForever;
        /// <summary>How time after the last key is read: Loop, PingPong, or (anything else) the last key's value.</summary>
        public WrapMode postWrapMode = WrapMode.ClampForever;

        /// <summary>A copy of the keys: changing the array leaves the curve as it was.</summary>
        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
                m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        /// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        /// <summary>
        /// Not a Unity member: what the game's PrecalculateArc calls after moving keys. Gives every key
        /// a single tangent, the mean of the angles of its in and out tangents, so the curve passes each
        /// key without a kink.
        /// </summary>
        public void SmoothAllTangents()
        {
            for (int i = 0; i < m_Keys.Count; i++)
            {
                Keyframe k = m_Keys[i];
                double angle = (Math.Atan(k.inTangent) + Math.Atan(k.outTangent)) * 0.5;
                float tangent = (float)Math.Tan(angle);
                k.inTangent = tangent;
                k.outTangent = tangent;
                m_Keys[i] = k;
            }
        }

        /// <summary>The curve's value at time: cubic Hermite between the two keys around it.</summary>
        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0) return 0f;
            if (count == 1) return m_Keys[0].value;

            Keyframe first = m_Keys[0], last = m_Keys[count - 1];
            float span = last.time - first.time;
            if (time < first.time)
            {
                if (span <= 0f || !Wraps(preWrapMode)) return first.value;
                time = Wrap(time, first.time, span, preWrapMode);
            }
            else if (time > last.time)
            {
                if (span <= 0f || !Wraps(postWrapMode)) return last.value;
                time = Wrap(time, first.time, span, postWrapMode);
            }

            int i = 0;
            while (i < count - 2 && time > m_Keys[i + 1].time) i++;
            Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

            float s = (time - k0.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        static bool Wraps(WrapMode mode) { return mode == WrapMode.Loop || mode == WrapMode.PingPong; }

        static float Wrap(float time, float start, float span, WrapMode mode)
        {
            if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, span);
            return start + Mathf.PingPong(time - start, span);
        }
    }
}
