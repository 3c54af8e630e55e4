// Stand-in for the global FullSerializer library (not shipped): the attribute, converter base, data and result types the files name; nothing in the build serializes through it.
using System;
using Newtonsoft.Json;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class fsObjectAttribute : Attribute
    {
        public fsObjectAttribute(string versionString = null)
        {
            VersionString = versionString;
        }

        public string VersionString { get; private set; }

        public Type Converter { get; set; }
    }

    /// <summary>
    /// Only a string can be held in this stub, unlike FullSerializer's fsData, which also holds
    /// numbers, booleans, lists and dictionaries.
    /// </summary>
    public sealed class fsData
    {
        private readonly object value;

        public fsData(string value)
        {
            this.value = value;
        }

        public bool IsString
        {
            get { return value is string; }
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(value);
        }
    }

    public struct fsResult
    {
        private bool failed;
        private string message;

        public static readonly fsResult Success = new fsResult();

        public static fsResult Fail(string message)
        {
            fsResult result = new fsResult();
            result.failed = true;
            result.message = message;
            return result;
        }
    }

    public abstract class fsDirectConverter
    {
        public abstract Type ModelType { get; }

        public abstract object CreateInstance(fsData data, Type storageType);

        public abstract fsResult TrySerialize(object instance, out fsData serialized, Type storageType);

        public abstract fsResult TryDeserialize(fsData data, ref object instance, Type storageType);
    }
}
