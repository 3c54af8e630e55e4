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

    [Serializable]
    public struct ObscuredUInt
    {
        [SerializeField]
        private uint plainValue;

        private ObscuredUInt(uint value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredUInt(uint value)
        {
            return new ObscuredUInt(value);
        }

        public static implicit operator uint(ObscuredUInt value)
        {
            return value.plainValue;
        }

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

        private ObscuredULong(ulong value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredULong(ulong value)
        {
            return new ObscuredULong(value);
        }

        public static implicit operator ulong(ObscuredULong value)
        {
            return value.plainValue;
        }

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

        private ObscuredShort(short value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredShort(short value)
        {
            return new ObscuredShort(value);
        }

        public static implicit operator short(ObscuredShort value)
        {
            return value.plainValue;
        }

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

        private ObscuredDouble(double value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredDouble(double value)
        {
            return new ObscuredDouble(value);
        }

        public static implicit operator double(ObscuredDouble value)
        {
            return value.plainValue;
        }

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

        private ObscuredVector2(Vector2 value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredVector2(Vector2 value)
        {
            return new ObscuredVector2(value);
        }

        public static implicit operator Vector2(ObscuredVector2 value)
        {
            return value.plainValue;
        }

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

        private ObscuredVector3(Vector3 value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredVector3(Vector3 value)
        {
            return new ObscuredVector3(value);
        }

        public static implicit operator Vector3(ObscuredVector3 value)
        {
            return value.plainValue;
        }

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

        private ObscuredString(string value)
        {
            plainValue = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return value == null ? null : value.plainValue;
        }

        public override string ToString()
        {
            return plainValue;
        }
    }
}
