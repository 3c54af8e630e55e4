// Stand-in for the Unity engine's Instantiate (engine not shipped): clones a GameObject hierarchy with its components, copying serialised fields and pointing references inside the hierarchy at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    // What is copied:
    // - scripts (MonoBehaviour) and ScriptableObjects: the fields Unity serialises (public or [SerializeField], not static,
    //   readonly or [NonSerialized], of a serialisable type); lists, arrays and [Serializable] classes are copied deeply
    //   (10 levels, as Unity); other fields keep what the constructor gave them;
    // - other components (engine stand-ins) and engine value classes (AnimationCurve, UnityEvent...): every instance
    //   field except [NonSerialized] and delegate ones; arrays and lists are copied, other references shared;
    // - everywhere, a reference to an object of the cloned hierarchy is pointed at its clone.
    internal static class EngineCloner
    {
        const BindingFlags kDeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int kMaxDepth = 10;
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Object Clone(Object original, Transform parent, bool withParent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject lGameObject = original as GameObject;
            Component lComponent = original as Component;
            if (lGameObject != null || lComponent != null)
            {
                return CloneHierarchy(lGameObject ?? lComponent.m_GameObject, lComponent, withParent ? parent : null);
            }

            ScriptableObject lScriptableObject = original as ScriptableObject;
            if (lScriptableObject != null)
            {
                ScriptableObject lCopy = ScriptableObject.CreateWithoutMessages(original.GetType());
                Dictionary<Object, Object> lMap = new Dictionary<Object, Object>();
                lMap[original] = lCopy;
                CopyObject(original, lCopy, lMap);
                lCopy.name = original.name + "(Clone)";
                lCopy.SendAwakeAndEnable();
                return lCopy;
            }

            // Other assets are copied with MemberwiseClone, which is a shallow copy: their
            // reference fields, arrays and lists stay shared with the original. Unity's
            // Instantiate gives a cloned asset its own copy of the asset's data.
            Object lAssetCopy = (Object)s_MemberwiseClone.Invoke(original, null);
            lAssetCopy.Register();
            lAssetCopy.name = original.name + "(Clone)";
            return lAssetCopy;
        }

        static Object CloneHierarchy(GameObject sourceRoot, Component requested, Transform parent)
        {
            Dictionary<Object, Object> lMap = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> lPairs = new List<KeyValuePair<Component, Component>>();
            GameObject lRoot = CloneTree(sourceRoot, lMap, lPairs);
            lRoot.name = sourceRoot.name + "(Clone)";

            Transform lSource = sourceRoot.m_Transform;
            Transform lClone = lRoot.m_Transform;
            if (parent != null)
            {
                // Placed under the parent with the original's local values.
                lClone.m_Parent = parent;
                parent.m_Children.Add(lClone);
            }
            else
            {
                // A root where the original is in the world.
                lClone.localPosition = lSource.position;
                lClone.localRotation = lSource.rotation;
            }

            foreach (KeyValuePair<Component, Component> lPair in lPairs)
            {
                CopyObject(lPair.Key, lPair.Value, lMap);
            }

            if (lRoot.activeInHierarchy)
            {
                GameObject.Activate(lRoot);
            }
            return requested != null ? lMap[requested] : lRoot;
        }

        // A copy of source and its children with the same components, not yet awake and not yet filled.
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject lCopy = new GameObject(source.name);
            lCopy.m_ActiveSelf = source.m_ActiveSelf;
            lCopy.tag = source.tag;
            lCopy.layer = source.layer;
            lCopy.hideFlags = source.hideFlags;
            map[source] = lCopy;

            Transform lSourceTransform = source.m_Transform;
            Transform lTransform = lCopy.m_Transform;
            if (lSourceTransform.GetType() != typeof(Transform))
            {
                lTransform = lCopy.ReplaceTransform(lSourceTransform.GetType());
                pairs.Add(new KeyValuePair<Component, Component>(lSourceTransform, lTransform));
            }
            lTransform.CopyLocalValues(lSourceTransform);
            map[lSourceTransform] = lTransform;

            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component lSourceComponent = source.m_Components[i];
                Component lComponent = (Component)Activator.CreateInstance(lSourceComponent.GetType(), true);
                lComponent.m_GameObject = lCopy;
                lCopy.m_Components.Add(lComponent);
                Behaviour lSourceBehaviour = lSourceComponent as Behaviour;
                if (lSourceBehaviour != null)
                {
                    ((Behaviour)lComponent).m_Enabled = lSourceBehaviour.m_Enabled;
                }
                MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
                if (lBehaviour != null)
                {
                    EngineLoop.s_Behaviours.Add(lBehaviour);
                }
                map[lSourceComponent] = lComponent;
                pairs.Add(new KeyValuePair<Component, Component>(lSourceComponent, lComponent));
            }

            foreach (Transform lChild in lSourceTransform.m_Children)
            {
                Transform lChildCopy = CloneTree(lChild.m_GameObject, map, pairs).m_Transform;
                lChildCopy.m_Parent = lTransform;
                lTransform.m_Children.Add(lChildCopy);
            }
            return lCopy;
        }

        static void CopyObject(Object source, Object target, Dictionary<Object, Object> map)
        {
            bool lScript = source is MonoBehaviour || source is ScriptableObject;
            BeforeSerialize(source);
            for (Type t = source.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo lField in t.GetFields(kDeclaredFields))
                {
                    if (lScript)
                    {
                        if (IsSerialized(lField))
                        {
                            lField.SetValue(target, CopySerialized(lField.GetValue(source), map, 0));
                        }
                    }
                    else if (IsCopiedAsIs(lField))
                    {
                        lField.SetValue(target, CopyAll(lField.GetValue(source), map, 0));
                    }
                }
            }
            AfterDeserialize(target);
        }

        static bool IsEngineBase(Type type)
        {
            return type == null || type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(ScriptableObject) || type == typeof(Transform);
        }

        #region Serialised copy (scripts)

        static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
            {
                return false;
            }
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(field.FieldType);
        }

        static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            Type lElement = ElementType(type);
            if (lElement != null)
            {
                return ElementType(lElement) == null && IsSerializableType(lElement);
            }
            if (type.IsInterface || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (IsEngineType(type))
            {
                return true;
            }
            if (type.Namespace != null && (type.Namespace == "System" || type.Namespace.StartsWith("System.")))
            {
                return false;
            }
            return type.IsSerializable;
        }

        // The element type of a one-dimensional array or a List<T>; null for anything else.
        static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        static bool IsEngineType(Type type)
        {
            return type.Namespace != null && (type.Namespace == "UnityEngine" || type.Namespace.StartsWith("UnityEngine."));
        }

        static object CopySerialized(object value, Dictionary<Object, Object> map, int depth)
        {
            // Here a null field stays null in the clone. Unity's serialiser has no null for a
            // [Serializable] class field (without SerializeReference), or for an array or list
            // field. There the clone gets a fresh default instance or an empty collection instead.
            if (value == null)
            {
                return null;
            }
            Object lObject = value as Object;
            if (!ReferenceEquals(lObject, null))
            {
                return Remap(lObject, map);
            }
            // The copy is built from the value's runtime type, so an object of a derived class
            // held in a field declared as its base class stays derived. Unity serialises such a
            // field by its declared type (without SerializeReference), so there the clone would
            // get an object of the base type.
            Type lType = value.GetType();
            if (lType.IsPrimitive || lType.IsEnum || value is string)
            {
                return value;
            }
            if (ElementType(lType) != null)
            {
                return CopyCollection(value, lType, map, depth, CopySerialized);
            }
            if (depth >= kMaxDepth)
            {
                return lType.IsValueType ? value : null;
            }
            if (IsEngineType(lType))
            {
                return CopyEngineValue(value, map, depth);
            }

            // A [Serializable] class or struct of the project: a fresh one with its serialised fields copied.
            BeforeSerialize(value);
            object lCopy = CreateFresh(lType);
            for (Type t = lType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo lField in t.GetFields(kDeclaredFields))
                {
                    if (IsSerialized(lField))
                    {
                        lField.SetValue(lCopy, CopySerialized(lField.GetValue(value), map, depth + 1));
                    }
                }
            }
            AfterDeserialize(lCopy);
            return lCopy;
        }

        #endregion

        #region Full copy (engine stand-ins)

        static bool IsCopiedAsIs(FieldInfo field)
        {
            if (field.IsStatic || field.IsLiteral || field.IsNotSerialized)
            {
                return false;
            }
            Type lType = field.FieldType;
            Type lElement = ElementType(lType);
            return !typeof(Delegate).IsAssignableFrom(lType) && (lElement == null || !typeof(Delegate).IsAssignableFrom(lElement));
        }

        static object CopyAll(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object lObject = value as Object;
            if (!ReferenceEquals(lObject, null))
            {
                return Remap(lObject, map);
            }
            Type lType = value.GetType();
            if (lType.IsPrimitive || lType.IsEnum || value is string)
            {
                return value;
            }
            if (ElementType(lType) != null)
            {
                return CopyCollection(value, lType, map, depth, CopyAll);
            }
            if (IsEngineType(lType) && depth < kMaxDepth)
            {
                return CopyEngineValue(value, map, depth);
            }
            return value;
        }

        // Engine structs are copied by value; engine classes get a fresh instance with every field copied.
        static object CopyEngineValue(object value, Dictionary<Object, Object> map, int depth)
        {
            Type lType = value.GetType();
            if (lType.IsValueType)
            {
                return value;
            }
            object lCopy = CreateFresh(lType);
            for (Type t = lType; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo lField in t.GetFields(kDeclaredFields))
                {
                    if (IsCopiedAsIs(lField))
                    {
                        lField.SetValue(lCopy, CopyAll(lField.GetValue(value), map, depth + 1));
                    }
                }
            }
            return lCopy;
        }

        #endregion

        static object CopyCollection(object value, Type type, Dictionary<Object, Object> map, int depth, Func<object, Dictionary<Object, Object>, int, object> copyElement)
        {
            if (type.IsArray)
            {
                Array lSource = (Array)value;
                Array lArray = Array.CreateInstance(type.GetElementType(), lSource.Length);
                for (int i = 0; i < lSource.Length; i++)
                {
                    lArray.SetValue(copyElement(lSource.GetValue(i), map, depth + 1), i);
                }
                return lArray;
            }
            IList lList = (IList)Activator.CreateInstance(type);
            foreach (object lItem in (IList)value)
            {
                lList.Add(copyElement(lItem, map, depth + 1));
            }
            return lList;
        }

        static Object Remap(Object value, Dictionary<Object, Object> map)
        {
            Object lClone;
            return map.TryGetValue(value, out lClone) ? lClone : value;
        }

        static object CreateFresh(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            ConstructorInfo lConstructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return lConstructor != null ? lConstructor.Invoke(null) : FormatterServices.GetUninitializedObject(type);
        }

        static void BeforeSerialize(object value)
        {
            ISerializationCallbackReceiver lReceiver = value as ISerializationCallbackReceiver;
            if (lReceiver != null)
            {
                try
                {
                    lReceiver.OnBeforeSerialize();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static void AfterDeserialize(object value)
        {
            ISerializationCallbackReceiver lReceiver = value as ISerializationCallbackReceiver;
            if (lReceiver != null)
            {
                try
                {
                    lReceiver.OnAfterDeserialize();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
