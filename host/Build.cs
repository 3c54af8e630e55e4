// What a scene file does for the objects the builders make: new components get the values Unity's serializer gives
// (empty strings, lists and arrays, fresh serializable classes and curves), chosen serialized fields are set, and the
// references nobody set that name an engine or library component get a fresh child object of that type.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Build
{
    const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // Components made since the last Finish, whose remaining references Finish fills.
    static readonly List<Component> s_Made = new List<Component>();

    /// <summary>A new object under lParent (a scene root when null).</summary>
    public static GameObject Object(string lName, Component lParent = null)
    {
        GameObject lObject = new GameObject(lName);
        if (lParent != null)
        {
            lObject.transform.SetParent(lParent.transform, false);
        }
        return lObject;
    }

    /// <summary>Adds T (and what it requires) with serialized defaults.</summary>
    public static T Add<T>(GameObject lObject) where T : Component
    {
        return (T)Add(lObject, typeof(T));
    }

    public static Component Add(GameObject lObject, Type lType)
    {
        Component lComponent = lObject.GetComponent(lType);
        if (lComponent == null)
        {
            lComponent = lObject.AddComponent(lType);
        }
        foreach (Component lEach in lObject.GetComponents<Component>())
        {
            if (!s_Made.Contains(lEach))
            {
                SerializedDefaults.Fill(lEach);
                s_Made.Add(lEach);
            }
        }
        return lComponent;
    }

    /// <summary>A new child object of lParent carrying T.</summary>
    public static T Child<T>(Component lParent, string lName) where T : Component
    {
        return Add<T>(Object(lName, lParent));
    }

    /// <summary>Sets a serialized field, as the scene file would.</summary>
    public static T Set<T>(T lTarget, string lField, object lValue)
    {
        FieldInfo lInfo = Field(lTarget.GetType(), lField);
        if (lInfo == null)
        {
            throw new MissingFieldException(lTarget.GetType().Name, lField);
        }
        lInfo.SetValue(lTarget, lValue);
        return lTarget;
    }

    public static object Get(object lTarget, string lField)
    {
        return Field(lTarget.GetType(), lField).GetValue(lTarget);
    }

    static FieldInfo Field(Type lType, string lField)
    {
        for (; lType != null; lType = lType.BaseType)
        {
            FieldInfo lInfo = lType.GetField(lField, kFields);
            if (lInfo != null)
            {
                return lInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives every reference left unset on the components made since the last call, whose type is an engine or
    /// library component (or GameObject), a fresh child object named after the field.
    /// </summary>
    public static void Finish()
    {
        for (int i = 0; i < s_Made.Count; i++)
        {
            Component lComponent = s_Made[i];
            if (lComponent == null || !IsScript(lComponent.GetType()))
            {
                continue;
            }
            foreach (FieldInfo lField in SerializedFields(lComponent.GetType()))
            {
                if (lField.GetValue(lComponent) as Object != null)
                {
                    continue;
                }
                Type lType = Concrete(lField.FieldType);
                if (lType == null)
                {
                    continue;
                }
                GameObject lChild = Object(lField.Name.StartsWith("m_") ? lField.Name.Substring(2) : lField.Name, lComponent);
                if (lComponent.transform is RectTransform)
                {
                    // A child of a UI object is a UI object too.
                    lChild.AddComponent<RectTransform>();
                }
                lField.SetValue(lComponent, lType == typeof(GameObject) ? (object)lChild : Add(lChild, lType));
            }
        }
        s_Made.Clear();
    }

    static bool IsScript(Type lType)
    {
        return lType.Assembly != typeof(GameObject).Assembly;
    }

    static IEnumerable<FieldInfo> SerializedFields(Type lType)
    {
        for (; lType != null && IsScript(lType); lType = lType.BaseType)
        {
            foreach (FieldInfo lField in lType.GetFields(kFields))
            {
                if (!lField.IsDefined(typeof(NonSerializedAttribute), false) && (lField.IsPublic || lField.IsDefined(typeof(SerializeField), false)))
                {
                    yield return lField;
                }
            }
        }
    }

    // The type a fresh child gets for a reference of this type: GameObject, or an engine/library component.
    static Type Concrete(Type lType)
    {
        if (lType == typeof(GameObject))
        {
            return lType;
        }
        if (!typeof(Component).IsAssignableFrom(lType) || IsScript(lType))
        {
            return null;
        }
        if (lType == typeof(Collider))
        {
            return typeof(BoxCollider);
        }
        if (lType == typeof(Renderer))
        {
            return typeof(MeshRenderer);
        }
        return lType.IsAbstract ? null : lType;
    }
}
