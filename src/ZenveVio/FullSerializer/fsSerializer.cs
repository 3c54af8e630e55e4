/*
 * Converts objects to and from fsData trees by reflection, with one recursive method per
 * direction. TrySerialize checks the runtime type in a fixed order: null, bool and string, enum,
 * float, double and decimal, other primitives, lists, then objects. TryDeserialize follows the
 * same order on the declared type, so the two must change together. MembersOf builds each type's
 * field list once and caches it in a static map shared by all instances. Nested results are
 * combined with Merge, so warnings from deep fields reach the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

namespace ZenveVio.FullSerializer
{
	/// <summary>
	/// Turns objects into fsData and back by reflection.
	/// - Fields are serialized when public, [SerializeField] or [fsProperty], and not [NonSerialized];
	///   base class fields come first. [fsProperty("name")] stores a field under another name.
	/// - bool, numbers and strings map to JSON values, enums to their names, arrays and List&lt;T&gt;
	///   to JSON arrays, other classes and structs to JSON objects.
	/// - An object whose type differs from the declared one carries "$type" (the full type name);
	///   a type with [fsObject("...")] carries "$version", and data under another version is refused.
	/// - Deserializing into an existing object fills it: fields missing from the data keep their
	///   values. New objects are made with the parameterless constructor, or without any
	///   constructor when the type has none.
	/// </summary>
	public class fsSerializer
	{
		private const string TYPE_KEY = "$type";
		private const string VERSION_KEY = "$version";

		/// <summary>
		/// Static, so shared by every fsSerializer; each type maps to its (stored name, field)
		/// pairs in MembersOf order.
		/// </summary>
		private static readonly Dictionary<Type, List<KeyValuePair<string, FieldInfo>>> s_Members = new Dictionary<Type, List<KeyValuePair<string, FieldInfo>>>();

		public fsResult TrySerialize<T>(T lInstance, out fsData lData)
		{
			// typeof(T) is the declared type, so an object root gets $type only when its runtime
			// type differs from T.
			return TrySerialize(typeof(T), lInstance, out lData);
		}

		public fsResult TryDeserialize<T>(fsData lData, ref T lInstance)
		{
			// Boxed so an existing class instance, or a boxed copy of a struct, is filled in place
			// and then assigned back.
			object lBoxed = lInstance;
			fsResult lResult = TryDeserialize(lData, typeof(T), ref lBoxed);
			// On failure the caller's value is left as it was.
			if (!lResult.Failed)
			{
				lInstance = (T)lBoxed;
			}
			return lResult;
		}

		#region Serialize

		private fsResult TrySerialize(Type lStorageType, object lInstance, out fsData lData)
		{
			lData = fsData.Null;
			if (lInstance == null)
			{
				return fsResult.Success;
			}

			Type lType = lInstance.GetType();
			if (lType == typeof(bool) || lType == typeof(string))
			{
				lData = new fsData(lInstance);
				return fsResult.Success;
			}
			if (lType.IsEnum)
			{
				lData = new fsData(lInstance.ToString());
				return fsResult.Success;
			}
			if (lType == typeof(float))
			{
				// Through the float's own shortest text, so 0.1f is stored as 0.1.
				lData = new fsData(double.Parse(((float)lInstance).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
				return fsResult.Success;
			}
			if (lType == typeof(double) || lType == typeof(decimal))
			{
				lData = new fsData(Convert.ToDouble(lInstance, CultureInfo.InvariantCulture));
				return fsResult.Success;
			}
			// Remaining primitives such as int, byte and char are stored as long.
			if (lType.IsPrimitive)
			{
				lData = new fsData(Convert.ToInt64(lInstance, CultureInfo.InvariantCulture));
				return fsResult.Success;
			}

			fsResult lResult = fsResult.Success;
			// Arrays and List<T> both arrive here through IList; each item is serialized against
			// the element type, so an item of a subclass gets $type.
			if (lInstance is IList)
			{
				Type lElementType = ElementType(lType);
				List<fsData> lArray = new List<fsData>();
				foreach (object lItem in (IList)lInstance)
				{
					fsData lItemData;
					lResult = lResult.Merge(TrySerialize(lElementType, lItem, out lItemData));
					lArray.Add(lItemData);
				}
				lData = new fsData(lArray);
				return lResult;
			}

			Dictionary<string, fsData> lObject = new Dictionary<string, fsData>();
			// For example, a field declared as a base class but holding a subclass writes "$type"
			// with the subclass's full name.
			if (lType != lStorageType)
			{
				lObject[TYPE_KEY] = new fsData(lType.FullName);
			}
			string lVersion = VersionOf(lType);
			if (lVersion != null)
			{
				lObject[VERSION_KEY] = new fsData(lVersion);
			}
			foreach (KeyValuePair<string, FieldInfo> lMember in MembersOf(lType))
			{
				fsData lMemberData;
				lResult = lResult.Merge(TrySerialize(lMember.Value.FieldType, lMember.Value.GetValue(lInstance), out lMemberData));
				lObject[lMember.Key] = lMemberData;
			}
			lData = new fsData(lObject);
			return lResult;
		}

		#endregion

		#region Deserialize

		private fsResult TryDeserialize(fsData lData, Type lStorageType, ref object lInstance)
		{
			object lValue = lData.Value;
			if (lValue == null)
			{
				// Null data gives the default for value types, e.g. 0 or false, and null
				// otherwise.
				lInstance = lStorageType.IsValueType ? Activator.CreateInstance(lStorageType) : null;
				return fsResult.Success;
			}

			if (lStorageType == typeof(string) || lStorageType == typeof(bool))
			{
				// Exact type match, so a number is never read as a string or a bool.
				if (lValue.GetType() != lStorageType)
				{
					return fsResult.Fail("Expected " + lStorageType.Name + " but got " + lData);
				}
				lInstance = lValue;
				return fsResult.Success;
			}
			if (lStorageType.IsEnum)
			{
				if (lValue is string)
				{
					lInstance = Enum.Parse(lStorageType, (string)lValue);
				}
				else if (lValue is long)
				{
					// Numbers stored as long are also accepted and converted by value.
					lInstance = Enum.ToObject(lStorageType, (long)lValue);
				}
				else
				{
					return fsResult.Fail("Expected a name of " + lStorageType.Name + " but got " + lData);
				}
				return fsResult.Success;
			}
			if (lStorageType.IsPrimitive || lStorageType == typeof(decimal))
			{
				if (!(lValue is long) && !(lValue is double))
				{
					return fsResult.Fail("Expected a number for " + lStorageType.Name + " but got " + lData);
				}
				// Numbers convert to the target type, e.g. 2.6 into an int gives 3 by rounding,
				// and out-of-range values make Convert throw.
				lInstance = Convert.ChangeType(lValue, lStorageType, CultureInfo.InvariantCulture);
				return fsResult.Success;
			}

			// Checked before the object case, so a list type is never read from a JSON object.
			if (typeof(IList).IsAssignableFrom(lStorageType))
			{
				List<fsData> lArray = lValue as List<fsData>;
				if (lArray == null)
				{
					return fsResult.Fail("Expected an array for " + lStorageType.Name + " but got " + lData);
				}
				return TryDeserializeList(lArray, lStorageType, ref lInstance);
			}

			Dictionary<string, fsData> lObject = lValue as Dictionary<string, fsData>;
			if (lObject == null)
			{
				return fsResult.Fail("Expected an object for " + lStorageType.Name + " but got " + lData);
			}
			return TryDeserializeObject(lObject, lStorageType, ref lInstance);
		}

		private fsResult TryDeserializeList(List<fsData> lArray, Type lStorageType, ref object lInstance)
		{
			Type lElementType = ElementType(lStorageType);
			// A new array or list is always built, so an instance passed in is replaced rather
			// than filled.
			IList lList = lStorageType.IsArray ? (IList)Array.CreateInstance(lElementType, lArray.Count) : (IList)Activator.CreateInstance(lStorageType);
			fsResult lResult = fsResult.Success;
			for (int i = 0; i < lArray.Count; i++)
			{
				object lItem = null;
				lResult = lResult.Merge(TryDeserialize(lArray[i], lElementType, ref lItem));
				if (lResult.Failed)
				{
					return lResult;
				}
				if (lStorageType.IsArray)
				{
					lList[i] = lItem;
				}
				else
				{
					lList.Add(lItem);
				}
			}
			lInstance = lList;
			return lResult;
		}

		private fsResult TryDeserializeObject(Dictionary<string, fsData> lObject, Type lStorageType, ref object lInstance)
		{
			fsResult lResult = fsResult.Success;
			Type lType = lStorageType;
			fsData lTypeData;
			if (lObject.TryGetValue(TYPE_KEY, out lTypeData))
			{
				// $type is used only when it names a loaded type assignable to the declared one;
				// otherwise a warning is added and the declared type is kept.
				Type lNamedType = lTypeData.Value is string ? FindType((string)lTypeData.Value) : null;
				if (lNamedType == null || !lStorageType.IsAssignableFrom(lNamedType))
				{
					lResult = lResult.Merge(fsResult.Warn("Ignoring $type " + lTypeData + ", which is not a " + lStorageType.FullName + "."));
				}
				else
				{
					lType = lNamedType;
				}
			}

			fsData lVersionData;
			string lVersion = VersionOf(lType);
			// Refused only when both sides have a version and they differ; data without $version,
			// or a type without fsObject, is read unchecked.
			if (lObject.TryGetValue(VERSION_KEY, out lVersionData) && lVersion != null && !lVersion.Equals(lVersionData.Value))
			{
				return lResult.Merge(fsResult.Fail("Data of version " + lVersionData + " cannot be read as " + lType.FullName + " version " + lVersion + "."));
			}

			// An instance of exactly this type is filled in place, so fields absent from the data
			// keep their values; any other instance is replaced.
			if (lInstance == null || lInstance.GetType() != lType)
			{
				if (lType.IsAbstract || lType.IsInterface)
				{
					return lResult.Merge(fsResult.Fail("Cannot create an instance of " + lType.FullName + "."));
				}
				// Non-public parameterless constructors count; without one, GetUninitializedObject
				// runs no constructor or field initialiser, leaving every field at its default.
				lInstance = lType.IsValueType || lType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(lType, true)
					: FormatterServices.GetUninitializedObject(lType);
			}

			foreach (KeyValuePair<string, FieldInfo> lMember in MembersOf(lType))
			{
				fsData lMemberData;
				if (!lObject.TryGetValue(lMember.Key, out lMemberData))
				{
					continue;
				}
				// The current value goes in, so a nested object of the same type is filled rather
				// than rebuilt.
				object lMemberValue = lMember.Value.GetValue(lInstance);
				lResult = lResult.Merge(TryDeserialize(lMemberData, lMember.Value.FieldType, ref lMemberValue));
				if (lResult.Failed)
				{
					return lResult;
				}
				lMember.Value.SetValue(lInstance, lMemberValue);
			}
			return lResult;
		}

		#endregion

		#region Reflection

		private static Type ElementType(Type lListType)
		{
			if (lListType.IsArray)
			{
				return lListType.GetElementType();
			}
			// Other non-array lists use their first generic argument, or object when not generic.
			return lListType.IsGenericType ? lListType.GetGenericArguments()[0] : typeof(object);
		}

		private static string VersionOf(Type lType)
		{
			// inherit is false, so a subclass without its own fsObject has no version even when
			// its base has one.
			fsObjectAttribute lAttribute = (fsObjectAttribute)Attribute.GetCustomAttribute(lType, typeof(fsObjectAttribute), false);
			return lAttribute == null ? null : lAttribute.VersionString;
		}

		private static Type FindType(string lFullName)
		{
			// The first assembly in AppDomain order that defines the name wins.
			foreach (Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type lType = lAssembly.GetType(lFullName);
				if (lType != null)
				{
					return lType;
				}
			}
			return null;
		}

		/// <summary>
		/// The serialized fields of a type with the names they are stored under, base class first.
		/// </summary>
		private static List<KeyValuePair<string, FieldInfo>> MembersOf(Type lType)
		{
			List<KeyValuePair<string, FieldInfo>> lMembers;
			if (s_Members.TryGetValue(lType, out lMembers))
			{
				return lMembers;
			}

			// The base list is copied, so adding this type's fields never changes the cached base
			// list.
			lMembers = lType.BaseType == null ? new List<KeyValuePair<string, FieldInfo>>() : new List<KeyValuePair<string, FieldInfo>>(MembersOf(lType.BaseType));
			foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (lField.IsNotSerialized)
				{
					continue;
				}
				fsPropertyAttribute lProperty = (fsPropertyAttribute)Attribute.GetCustomAttribute(lField, typeof(fsPropertyAttribute));
				if (lField.IsPublic || lProperty != null || Attribute.IsDefined(lField, typeof(SerializeField)))
				{
					// An fsProperty without a name keeps the field's own name.
					string lName = lProperty != null && !string.IsNullOrEmpty(lProperty.Name) ? lProperty.Name : lField.Name;
					lMembers.Add(new KeyValuePair<string, FieldInfo>(lName, lField));
				}
			}
			s_Members[lType] = lMembers;
			return lMembers;
		}

		#endregion
	}
}
