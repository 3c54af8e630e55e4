// Stand-in for NGUI's PropertyReference (NGUI not shipped): names a field or property of a component and reads it by reflection.
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
public class PropertyReference
{
	[SerializeField] Component mTarget;
	[SerializeField] string mName;

	public Component target { get { return mTarget; } set { mTarget = value; } }
	public string name { get { return mName; } set { mName = value; } }

	public bool isValid { get { return mTarget != null && !string.IsNullOrEmpty(mName); } }

	/// <summary>The named property's (or else field's) current value; null when it cannot be found.</summary>
	public object Get()
	{
		if (!isValid) return null;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type type = mTarget.GetType(); type != null; type = type.BaseType)
		{
			PropertyInfo property = type.GetProperty(mName, flags | BindingFlags.DeclaredOnly);
			if (property != null && property.CanRead) return property.GetValue(mTarget, null);
			FieldInfo field = type.GetField(mName, flags | BindingFlags.DeclaredOnly);
			if (field != null) return field.GetValue(mTarget);
		}
		return null;
	}
}
