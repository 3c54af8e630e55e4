// Stand-in for the EvneDor SDK's data-object serialisation (SDK not shipped): public fields to and from MiniJSON-style dictionaries, each object tagged with its type under "$type".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvneDor
{
    /// <summary>Base of the SDK's data objects (responses, store data, bulletins...): their public fields are their data.</summary>
    public abstract class FuzzNetObject
    {
        /// <summary>JSON text of this object, with "$type" holding its type name, readable back by Deserialise or EvneDorTools.ConvertObject.</summary>
        public string Serialise()
        {
            return JsonConvert.SerializeObject(EvneDorTools.ToData(this));
        }

        /// <summary>Fills the fields named in data (a parsed JSON object); fields it does not name keep their values.</summary>
        public void Deserialise(Dictionary<string, object> data)
        {
            if (data == null)
            {
                return;
            }
            foreach (FieldInfo lField in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object lValue;
                if (!lField.IsNotSerialized && data.TryGetValue(lField.Name, out lValue))
                {
                    lField.SetValue(this, EvneDorTools.FromData(lValue, lField.FieldType));
                }
            }
        }
    }

    public static class EvneDorTools
    {
        internal const string TYPE_KEY = "$type";

        /// <summary>Makes the data object that data describes: its type comes from data["$type"], its fields from the rest.</summary>
        public static object ConvertObject(Dictionary<string, object> data)
        {
            return FromData(data, typeof(FuzzNetObject));
        }

        /// <summary>Parses JSON text the way MiniJSON does: objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double; null when the text is not JSON.</summary>
        internal static object ParseJson(string text)
        {
            return string.IsNullOrEmpty(text) ? null : global::MiniJSON.Json.Deserialize(text);
        }

        internal static object ToData(object value)
        {
            if (value == null || value is string || value is bool)
            {
                return value;
            }
            if (value is Enum)
            {
                return value.ToString();
            }
            if (value is float || value is double || value is decimal)
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            if (value.GetType().IsPrimitive)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            FuzzNetObject lObject = value as FuzzNetObject;
            if (lObject != null)
            {
                Dictionary<string, object> lData = new Dictionary<string, object>();
                lData[TYPE_KEY] = value.GetType().FullName;
                foreach (FieldInfo lField in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!lField.IsNotSerialized)
                    {
                        lData[lField.Name] = ToData(lField.GetValue(value));
                    }
                }
                return lData;
            }
            IDictionary lDictionary = value as IDictionary;
            if (lDictionary != null)
            {
                Dictionary<string, object> lData = new Dictionary<string, object>();
                foreach (DictionaryEntry lEntry in lDictionary)
                {
                    lData[lEntry.Key.ToString()] = ToData(lEntry.Value);
                }
                return lData;
            }
            IEnumerable lList = value as IEnumerable;
            if (lList != null)
            {
                List<object> lData = new List<object>();
                foreach (object lItem in lList)
                {
                    lData.Add(ToData(lItem));
                }
                return lData;
            }
            return value.ToString();
        }

        internal static object FromData(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            Type lNullable = Nullable.GetUnderlyingType(type);
            if (lNullable != null)
            {
                return FromData(value, lNullable);
            }
            if (type == typeof(object) || type.IsInstanceOfType(value) && !(value is IEnumerable) || type == typeof(string) && value is string)
            {
                return value;
            }
            if (type.IsEnum)
            {
                return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            Dictionary<string, object> lData = value as Dictionary<string, object>;
            if (typeof(FuzzNetObject).IsAssignableFrom(type) && lData != null)
            {
                Type lType = type;
                object lTypeName;
                if (lData.TryGetValue(TYPE_KEY, out lTypeName) && lTypeName is string)
                {
                    Type lNamed = FindType((string)lTypeName);
                    if (lNamed == null || !type.IsAssignableFrom(lNamed))
                    {
                        throw new ArgumentException("Unknown data type '" + lTypeName + "' for " + type.Name);
                    }
                    lType = lNamed;
                }
                FuzzNetObject lObject = (FuzzNetObject)Activator.CreateInstance(lType);
                lObject.Deserialise(lData);
                return lObject;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>) && lData != null)
            {
                Type lValueType = type.GetGenericArguments()[1];
                IDictionary lDictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (KeyValuePair<string, object> lEntry in lData)
                {
                    lDictionary[lEntry.Key] = FromData(lEntry.Value, lValueType);
                }
                return lDictionary;
            }
            IList lItems = value as IList;
            if (lItems != null && (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type lItemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                Array lArray = Array.CreateInstance(lItemType, lItems.Count);
                for (int i = 0; i < lItems.Count; i++)
                {
                    lArray.SetValue(FromData(lItems[i], lItemType), i);
                }
                return type.IsArray ? lArray : Activator.CreateInstance(type, lArray);
            }
            throw new ArgumentException("Cannot read " + value.GetType().Name + " as " + type.Name);
        }

        // The SDK's own data types, looked up by full name (or by class name alone).
        static Type FindType(string name)
        {
            foreach (Type lType in typeof(FuzzNetObject).Assembly.GetTypes())
            {
                if (typeof(FuzzNetObject).IsAssignableFrom(lType) && !lType.IsAbstract && (lType.FullName == name || lType.Name == name))
                {
                    return lType;
                }
            }
            return null;
        }
    }
}
