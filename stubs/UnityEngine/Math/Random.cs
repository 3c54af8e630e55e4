// Stand-in for the Unity engine's Random (engine not shipped): a seeded xorshift128 generator, seed 0 unless set.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint s_X, s_Y, s_Z, s_W;
        static int s_Seed;

        static Random() { InitState(0); }

        /// <summary>Restarts the sequence from the given seed; the same seed always gives the same numbers.</summary>
        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_X = (uint)seed;
            s_Y = s_X * 1812433253u + 1u;
            s_Z = s_Y * 1812433253u + 1u;
            s_W = s_Z * 1812433253u + 1u;
        }

        [Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }

        static uint NextUInt()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y; s_Y = s_Z; s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
            return s_W;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value { get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF; } }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>An int in [min, max): max is excluded. min == max gives min; min > max gives (max, min].</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + (long)(NextUInt() % (ulong)((long)max - min)));
            return (int)(min - (long)(NextUInt() % (ulong)((long)min - max)));
        }

        [Obsolete("Use Random.Range instead")]
        public static float RandomRange(float min, float max) { return Range(min, max); }
    }
}
