// Stand-in for the Unity engine's script message lookup (engine not shipped): finds Awake/Start/Update/... and SendMessage targets by reflection on any access level, cached per type; logs what they throw.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class EngineMessages
    {
        const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, EngineMessages> s_ByType = new Dictionary<Type, EngineMessages>();
        static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_ByName = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

        public MethodInfo Awake;
        public MethodInfo OnEnable;
        public MethodInfo Start;
        public MethodInfo Update;
        public MethodInfo LateUpdate;
        public MethodInfo FixedUpdate;
        public MethodInfo OnDisable;
        public MethodInfo OnDestroy;

        public static EngineMessages For(Type type)
        {
            EngineMessages lMessages;
            if (!s_ByType.TryGetValue(type, out lMessages))
            {
                lMessages = new EngineMessages();
                lMessages.Awake = Find(type, "Awake", 0);
                lMessages.OnEnable = Find(type, "OnEnable", 0);
                lMessages.Start = Find(type, "Start", 0);
                lMessages.Update = Find(type, "Update", 0);
                lMessages.LateUpdate = Find(type, "LateUpdate", 0);
                lMessages.FixedUpdate = Find(type, "FixedUpdate", 0);
                lMessages.OnDisable = Find(type, "OnDisable", 0);
                lMessages.OnDestroy = Find(type, "OnDestroy", 0);
                s_ByType[type] = lMessages;
            }
            return lMessages;
        }

        // The most-derived declaration of name taking parameterCount parameters (any access level), or null.
        public static MethodInfo Find(Type type, string name, int parameterCount)
        {
            foreach (MethodInfo lMethod in Candidates(type, name))
            {
                if (lMethod.GetParameters().Length == parameterCount)
                {
                    return lMethod;
                }
            }
            return null;
        }

        // A receiver for SendMessage/StartCoroutine(string): with a value, a one-parameter method that accepts it, else a
        // parameterless one; without a value, a parameterless method, else a one-parameter method (called with null).
        public static MethodInfo FindForMessage(Type type, string name, object value, bool hasValue)
        {
            MethodInfo lNoParameter = null;
            MethodInfo lOneParameter = null;
            foreach (MethodInfo lMethod in Candidates(type, name))
            {
                ParameterInfo[] lParameters = lMethod.GetParameters();
                if (lParameters.Length == 0 && lNoParameter == null)
                {
                    lNoParameter = lMethod;
                }
                else if (lParameters.Length == 1 && lOneParameter == null)
                {
                    Type lType = lParameters[0].ParameterType;
                    bool lAccepts = value == null ? !lType.IsValueType : lType.IsInstanceOfType(value);
                    if (lAccepts)
                    {
                        lOneParameter = lMethod;
                    }
                }
            }
            if (hasValue)
            {
                return lOneParameter ?? lNoParameter;
            }
            return lNoParameter ?? lOneParameter;
        }

        // Methods called name, most-derived type first, stopping at the engine's own base classes.
        static List<MethodInfo> Candidates(Type type, string name)
        {
            Dictionary<string, List<MethodInfo>> lByName;
            if (!s_ByName.TryGetValue(type, out lByName))
            {
                lByName = new Dictionary<string, List<MethodInfo>>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo lMethod in t.GetMethods(kDeclared))
                    {
                        if (lMethod.IsGenericMethodDefinition)
                        {
                            continue;
                        }
                        List<MethodInfo> lList;
                        if (!lByName.TryGetValue(lMethod.Name, out lList))
                        {
                            lList = new List<MethodInfo>();
                            lByName[lMethod.Name] = lList;
                        }
                        lList.Add(lMethod);
                    }
                }
                s_ByName[type] = lByName;
            }
            List<MethodInfo> lFound;
            return lByName.TryGetValue(name, out lFound) ? lFound : s_None;
        }

        static readonly List<MethodInfo> s_None = new List<MethodInfo>();

        // Calls the method; an exception is logged (as Unity logs it) and null returned.
        public static object Call(object target, MethodInfo method, object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }
}
