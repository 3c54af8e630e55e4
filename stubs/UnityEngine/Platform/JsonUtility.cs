// Stand-in for the Unity engine's JsonUtility (engine not shipped): Unity's serialization rules (public and [SerializeField] fields of serializable types, no properties or dictionaries, UnityEngine.Object references skipped), parsed and written with Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Serialized: bool and number primitives, string, enums (as their number), [Serializable] classes and
    /// structs, UnityEngine structs and [Serializable] classes with all their fields (Vector3 as
    /// {"x":..,"y":..,"z":..}, Color as {"r":..}, Rect as its m_ fields), and arrays and
    /// List&lt;T&gt; of those. The root may be any class or struct, [Serializable] or not. Nested classes are
    /// never null: a null one is written (and, when missing from the JSON, read) as a fresh instance, ten
    /// levels deep at most, as Unity's serializer does. Keys missing from the JSON leave the rest as it is.
    /// </summary>
    public static class JsonUtility
    {
        const int k_MaxDepth = 10;

        enum Kind { None, Simple, List, Composite }

        sealed class Member
        {
            public string m_Name;
            public string[] m_OldNames;
            public Type m_Type;
            public FieldInfo m_Field;
        }

        static readonly Dictionary<Type, List<Member>> s_Members = new Dictionary<Type, List<Member>>();

        #region Public API
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            StringWriter lText = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            JsonTextWriter lWriter = new JsonTextWriter(lText);
            lWriter.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
            lWriter.Indentation = 4;
            WriteObject(obj, 0).WriteTo(lWriter);
            lWriter.Flush();
            return lText.ToString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            JObject lRoot = Parse(json);
            if (lRoot == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            return ReadObject(lRoot, NewInstance(type), 0);
        }

        /// <summary>Fills an existing object, a MonoBehaviour or ScriptableObject too.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException("objectToOverwrite");
            }
            JObject lRoot = Parse(json);
            if (lRoot != null)
            {
                ReadObject(lRoot, objectToOverwrite, 0);
            }
        }
        #endregion

        static JObject Parse(string lJson)
        {
            if (string.IsNullOrWhiteSpace(lJson))
            {
                return null;
            }
            JToken lToken;
            try
            {
                lToken = JToken.Parse(lJson);
            }
            catch (JsonReaderException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            JObject lObject = lToken as JObject;
            if (lObject == null)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return lObject;
        }

        #region Types and members
        static Kind KindOf(Type lType)
        {
            if (lType == typeof(string) || lType.IsEnum || (lType.IsPrimitive && lType != typeof(char) && lType != typeof(IntPtr) && lType != typeof(UIntPtr)))
            {
                return Kind.Simple;
            }
            Type lElement = ElementType(lType);
            if (lElement != null)
            {
                Kind lElementKind = KindOf(lElement);
                return lElementKind == Kind.Simple || lElementKind == Kind.Composite ? Kind.List : Kind.None;
            }
            // Unlike Unity, this stub leaves fields that hold a UnityEngine.Object (or a subclass)
            // out of the JSON. Unity writes such a field as an object holding the referenced
            // instance's ID.
            if (lType.IsAbstract || lType.IsInterface || lType.ContainsGenericParameters || lType.IsPointer
                || typeof(Delegate).IsAssignableFrom(lType) || typeof(Object).IsAssignableFrom(lType))
            {
                return Kind.None;
            }
            string lNamespace = lType.Namespace ?? "";
            if (lNamespace == "System" || lNamespace.StartsWith("System.", StringComparison.Ordinal))
            {
                return Kind.None;
            }
            if (lNamespace == "UnityEngine")
            {
                return lType.IsValueType || lType.IsSerializable ? Kind.Composite : Kind.None;
            }
            return lType.IsSerializable ? Kind.Composite : Kind.None;
        }

        // The element type of a one-dimensional array or a List<T>, else null.
        static Type ElementType(Type lType)
        {
            if (lType.IsArray)
            {
                return lType.GetArrayRank() == 1 ? lType.GetElementType() : null;
            }
            if (lType.IsGenericType && lType.GetGenericTypeDefinition() == typeof(List<>))
            {
                return lType.GetGenericArguments()[0];
            }
            return null;
        }

        static List<Member> MembersOf(Type lType)
        {
            lock (s_Members)
            {
                List<Member> lMembers;
                if (!s_Members.TryGetValue(lType, out lMembers))
                {
                    lMembers = lType.Namespace == "UnityEngine" && !typeof(Object).IsAssignableFrom(lType) ? EngineTypeMembers(lType) : ScriptMembers(lType);
                    s_Members[lType] = lMembers;
                }
                return lMembers;
            }
        }

        // Fields of the type and its bases, base fields first; the engine's own base classes add none.
        static List<Member> ScriptMembers(Type lType)
        {
            List<Type> lChain = new List<Type>();
            for (Type t = lType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                if (t.Namespace != "UnityEngine")
                {
                    lChain.Insert(0, t);
                }
            }
            List<Member> lMembers = new List<Member>();
            foreach (Type t in lChain)
            {
                foreach (FieldInfo lField in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (lField.IsInitOnly || lField.IsNotSerialized || KindOf(lField.FieldType) == Kind.None
                        || !(lField.IsPublic || lField.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    List<string> lOldNames = new List<string>();
                    foreach (FormerlySerializedAsAttribute lOld in lField.GetCustomAttributes(typeof(FormerlySerializedAsAttribute), false))
                    {
                        lOldNames.Add(lOld.oldName);
                    }
                    lMembers.Add(new Member { m_Name = lField.Name, m_OldNames = lOldNames.ToArray(), m_Type = lField.FieldType, m_Field = lField });
                }
            }
            return lMembers;
        }

        // The engine's own types (Vector3, Color, Rect, AnimationCurve, ...) keep their data as the engine
        // does: every field, public or not.
        static List<Member> EngineTypeMembers(Type lType)
        {
            List<Member> lMembers = new List<Member>();
            foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!lField.IsInitOnly && !lField.IsNotSerialized && KindOf(lField.FieldType) != Kind.None)
                {
                    lMembers.Add(new Member { m_Name = lField.Name, m_OldNames = new string[0], m_Type = lField.FieldType, m_Field = lField });
                }
            }
            return lMembers;
        }

        static object NewInstance(Type lType)
        {
            if (lType.IsValueType)
            {
                return Activator.CreateInstance(lType);
            }
            if (lType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(lType, true);
            }
            return FormatterServices.GetUninitializedObject(lType);
        }
        #endregion

        #region Writing
        static JObject WriteObject(object lObject, int lDepth)
        {
            ISerializationCallbackReceiver lReceiver = lObject as ISerializationCallbackReceiver;
            if (lReceiver != null)
            {
                lReceiver.OnBeforeSerialize();
            }
            JObject lResult = new JObject();
            foreach (Member lMember in MembersOf(lObject.GetType()))
            {
                JToken lToken = WriteValue(lMember.m_Type, lMember.m_Field.GetValue(lObject), lDepth + 1);
                if (lToken != null)
                {
                    lResult[lMember.m_Name] = lToken;
                }
            }
            return lResult;
        }

        // Null when the value is not written (too deep).
        static JToken WriteValue(Type lType, object lValue, int lDepth)
        {
            switch (KindOf(lType))
            {
                case Kind.Simple:
                    if (lType.IsEnum)
                    {
                        return new JValue(Convert.ToInt64(lValue));
                    }
                    return new JValue(lValue ?? "");
                case Kind.List:
                    Type lElement = ElementType(lType);
                    JArray lArray = new JArray();
                    if (lValue != null)
                    {
                        foreach (object lItem in (IEnumerable)lValue)
                        {
                            JToken lToken = WriteValue(lElement, lItem, lDepth);
                            if (lToken != null)
                            {
                                lArray.Add(lToken);
                            }
                        }
                    }
                    return lArray;
                case Kind.Composite:
                    if (lDepth > k_MaxDepth)
                    {
                        return null;
                    }
                    return WriteObject(lValue ?? NewInstance(lType), lDepth);
            }
            return null;
        }
        #endregion

        #region Reading
        // Returns the target (for a struct, the filled box).
        static object ReadObject(JObject lJson, object lTarget, int lDepth)
        {
            foreach (Member lMember in MembersOf(lTarget.GetType()))
            {
                JToken lToken = lJson[lMember.m_Name];
                for (int i = 0; lToken == null && i < lMember.m_OldNames.Length; i++)
                {
                    lToken = lJson[lMember.m_OldNames[i]];
                }
                object lCurrent = lMember.m_Field.GetValue(lTarget);
                if (lToken == null)
                {
                    // A missing key keeps the value; only a null class or collection is made anew.
                    Kind lKind = KindOf(lMember.m_Type);
                    if (lCurrent != null || lKind == Kind.Simple || lDepth >= k_MaxDepth)
                    {
                        continue;
                    }
                    lToken = lKind == Kind.List ? (JToken)new JArray() : new JObject();
                }
                bool lRead;
                object lValue = ReadValue(lMember.m_Type, lToken, lCurrent, lDepth + 1, out lRead);
                if (lRead)
                {
                    lMember.m_Field.SetValue(lTarget, lValue);
                }
            }
            ISerializationCallbackReceiver lReceiver = lTarget as ISerializationCallbackReceiver;
            if (lReceiver != null)
            {
                lReceiver.OnAfterDeserialize();
            }
            return lTarget;
        }

        // lRead is false when the JSON value does not fit the type; the field then keeps its value.
        static object ReadValue(Type lType, JToken lToken, object lCurrent, int lDepth, out bool lRead)
        {
            lRead = false;
            switch (KindOf(lType))
            {
                case Kind.Simple:
                    return ReadSimple(lType, lToken, out lRead);
                case Kind.List:
                    JArray lArray = lToken as JArray;
                    if (lArray == null)
                    {
                        return null;
                    }
                    Type lElement = ElementType(lType);
                    IList lList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(lElement));
                    foreach (JToken lItem in lArray)
                    {
                        bool lItemRead;
                        object lItemValue = ReadValue(lElement, lItem, null, lDepth, out lItemRead);
                        lList.Add(lItemRead ? lItemValue : (lElement.IsValueType ? Activator.CreateInstance(lElement) : null));
                    }
                    lRead = true;
                    if (lType.IsArray)
                    {
                        Array lResult = Array.CreateInstance(lElement, lList.Count);
                        lList.CopyTo(lResult, 0);
                        return lResult;
                    }
                    return lList;
                case Kind.Composite:
                    JObject lObject = lToken as JObject;
                    if (lObject == null)
                    {
                        return null;
                    }
                    lRead = true;
                    return ReadObject(lObject, lCurrent ?? NewInstance(lType), lDepth);
            }
            return null;
        }

        static object ReadSimple(Type lType, JToken lToken, out bool lRead)
        {
            lRead = false;
            JValue lValue = lToken as JValue;
            if (lValue == null)
            {
                return null;
            }
            if (lType == typeof(string))
            {
                if (lToken.Type == JTokenType.String || lToken.Type == JTokenType.Null)
                {
                    lRead = true;
                    return lToken.Type == JTokenType.Null ? "" : (string)lValue;
                }
                return null;
            }
            if (lType == typeof(bool))
            {
                if (lToken.Type == JTokenType.Boolean)
                {
                    lRead = true;
                    return (bool)lValue;
                }
                return null;
            }
            if (lToken.Type != JTokenType.Integer && lToken.Type != JTokenType.Float)
            {
                return null;
            }
            lRead = true;
            if (lType.IsEnum)
            {
                return Enum.ToObject(lType, Convert.ToInt64(lValue.Value));
            }
            return Convert.ChangeType(lValue.Value, lType, System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
