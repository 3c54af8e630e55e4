// Stand-in for the Unity engine's serializer defaults (engine not shipped): a new script object's serialized strings, lists, arrays, curves and serializable classes are never null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: what the engine's serializer gives a new MonoBehaviour or ScriptableObject.</summary>
    public static class SerializedDefaults
    {
        const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Fresh serializable classes (by JsonUtility's rules), then empty strings, curves, arrays and lists.</summary>
        public static void Fill(Object lTarget)
        {
            if (!IsScript(lTarget.GetType()))
            {
                return;
            }
            JsonUtility.FromJsonOverwrite("{}", lTarget);
            for (Type lType = lTarget.GetType(); lType != null && IsScript(lType); lType = lType.BaseType)
            {
                foreach (FieldInfo lField in lType.GetFields(kFields))
                {
                    if (lField.IsNotSerialized || !(lField.IsPublic || lField.IsDefined(typeof(SerializeField), false)) || lField.GetValue(lTarget) != null)
                    {
                        continue;
                    }
                    if (lField.FieldType == typeof(string))
                    {
                        lField.SetValue(lTarget, string.Empty);
                    }
                    else if (lField.FieldType == typeof(AnimationCurve))
                    {
                        lField.SetValue(lTarget, new AnimationCurve());
                    }
                    else if (lField.FieldType.IsArray)
                    {
                        lField.SetValue(lTarget, Array.CreateInstance(lField.FieldType.GetElementType(), 0));
                    }
                    else if (lField.FieldType.IsGenericType && lField.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        lField.SetValue(lTarget, Activator.CreateInstance(lField.FieldType));
                    }
                }
            }
        }

        static bool IsScript(Type lType)
        {
            return lType.Assembly != typeof(Object).Assembly;
        }
    }
}
