// Stand-in for AdvancedInspector's RangeFloat and RangeInt (editor extension not shipped): a serializable min/max pair.
using System;

namespace AdvancedInspector
{
    [Serializable]
    public struct RangeFloat
    {
        public float min;
        public float max;

        public RangeFloat(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [Serializable]
    public struct RangeInt
    {
        public int min;
        public int max;

        public RangeInt(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
