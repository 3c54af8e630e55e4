// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types (plugin not shipped): plain value holders, no encryption, with the implicit conversions callers use.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField]
        private int plainValue;

        private ObscuredInt(int value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        /// <summary>
        /// Reading the value runs no tamper check here, unlike the toolkit, whose conversions can
        /// report a mismatch to its cheating detector.
        /// </summary>
        public static implicit operator int(ObscuredInt value)
        {
            return value.plainValue;
        }

        public static ObscuredInt operator ++(ObscuredInt value)
        {
            return new ObscuredInt(value.plainValue + 1);
        }

        public static ObscuredInt operator --(ObscuredInt value)
        {
            return new ObscuredInt(value.plainValue - 1);
        }

        public override string ToString()
        {
            return plainValue.ToString();
        }

        public string ToString(string format)
        {
            return plainValue.ToString(format);
        }
    }

    /// <summary>
    /// Unlike the toolkit's ObscuredUInt, which converts implicitly to and from uint, this stub has
    /// no conversions or public constructor, so code can only read it through ToString; the same
    /// holds for the ULong, Short, Double, Vector2, Vector3 and String stubs below.
    /// </summary>
    [Serializable]
    public struct ObscuredUInt
    {
        [SerializeField]
        private uint plainValue;

        public override string ToString()
        {
            return plainValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredLong
    {
        [SerializeField]
        private long plainValue;

        private ObscuredLong(long value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong value)
        {
            return value.plainValue;
        }

        public override string ToString()
        {
            return plainValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredULong
    {
        [SerializeField]
        private ulong plainValue;

        public override string ToString()
        {
            return plainValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredShort
    {
        [SerializeField]
        private short plainValue;

        public override string ToString()
        {
            return plainValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField]
        private float plainValue;

        private ObscuredFloat(float value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.plainValue;
        }

        public override string ToString()
        {
            return plainValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredDouble
    {
        [SerializeField]
        private double plainValue;

        public override string ToString()
        {
            return plainValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredBool
    {
        [SerializeField]
        private bool plainValue;

        private ObscuredBool(bool value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.plainValue;
        }

        public override string ToString()
        {
            return plainValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredVector2
    {
        [SerializeField]
        private Vector2 plainValue;

        public override string ToString()
        {
            return plainValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredVector3
    {
        [SerializeField]
        private Vector3 plainValue;

        public override string ToString()
        {
            return plainValue.ToString();
        }
    }

    [Serializable]
    public sealed class ObscuredString
    {
        [SerializeField]
        private string plainValue;

        public override string ToString()
        {
            return plainValue;
        }
    }
}
