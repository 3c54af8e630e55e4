/*
 * Holds a run of static methods on the partial AotStubs class. Each one names a Unity type in its
 * identifier but works only on UnityEngine.Object operands: it takes default (null) values,
 * applies one of UnityEngine.Object's operators (the implicit bool conversion, == or !=), then
 * builds a StaticFunctionInvoker closed over the matching operand and bool types and calls two of
 * its Invoke overloads. None of the methods returns a value or touches shared state, so they can
 * run in any order. Warning 219 is raised for locals that are assigned but never read, which is
 * what every result local below is.
 */
#pragma warning disable 219

using Bolt;
using FullSerializer;
using Ludiq;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Ludiq.Generated.Aot
{
	public partial class AotStubs
	{
		/// <summary>
		/// Applies UnityEngine.Object's implicit bool conversion under a ConstantForce2D name. The
		/// operand is typed as the base class because the conversion is declared on
		/// UnityEngine.Object and ConstantForce2D inherits it.
		/// </summary>
		public static void UnityEngine_ConstantForce2D_op_Implicit()
		{
                	// default of a reference type is null, so the conversion on the next line runs
                	// on a null reference and, under UnityEngine.Object's rules, gives false.
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	// The type arguments mirror the conversion's signature, one UnityEngine.Object
                	// in and a bool out. The invoker gets a null MethodInfo rather than one looked
                	// up by reflection, so what Invoke does with it is up to
                	// StaticFunctionInvoker.
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	// Both calls pass null first. This one also passes the operand, so the
                	// overload taking a typed UnityEngine.Object argument is referenced.
                	computer.Invoke(null, value0);
                	// Passes only the leading null, which references the overload with no typed
                	// operands. Both Invoke shapes appear in every stub in this class section.
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Applies != to two null UnityEngine.Object references. Tracing it: value0 and value1 are
		/// both default, so UnityEngine.Object treats them as equal and result is false.
		/// </summary>
		public static void UnityEngine_ConstantForce2D_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	// Two UnityEngine.Object type arguments plus bool match the inequality
                	// operator's two operands and its result. That makes this a different closed
                	// invoker type from the three-argument one in the conversion stub above.
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	// Supplies both operands after the leading null, in the same order as the
                	// operator expression on the line above.
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the Cubemap group, which covers ==, the bool conversion and != in that order. With
		/// both operands default, null == null gives true.
		/// </summary>
		public static void UnityEngine_Cubemap_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	// UnityEngine.Object overloads ==, so this binds to that operator rather than
                	// to plain reference equality. For two nulls the result is true either way.
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// The Cubemap bool conversion stub. Its body matches the ConstantForce2D one line for
		/// line, because the conversion belongs to UnityEngine.Object and the Cubemap name changes
		/// nothing in the body.
		/// </summary>
		public static void UnityEngine_Cubemap_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	// The explicit (bool) cast calls the implicit conversion operator. With value0
                	// null, result is false.
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// The Cubemap inequality stub: two null operands compare as equal, so != gives false.
		/// </summary>
		public static void UnityEngine_Cubemap_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the CubemapArray group with the equality stub. Its operands are still
		/// UnityEngine.Object, and null == null gives true.
		/// </summary>
		public static void UnityEngine_CubemapArray_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	// The result is assigned and never read; only the binding of the operator
                	// matters here.
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// The CubemapArray bool conversion: a null operand gives false. The invoker below uses the
		/// one-operand, bool-result shape.
		/// </summary>
		public static void UnityEngine_CubemapArray_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// The CubemapArray inequality stub: two default references give false for !=.
		/// </summary>
		public static void UnityEngine_CubemapArray_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the CustomRenderTexture group. Equality on two null UnityEngine.Object values
		/// yields true.
		/// </summary>
		public static void UnityEngine_CustomRenderTexture_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	// Same generic closing as every equality stub: two UnityEngine.Object
                	// parameters and a bool result, built with a null MethodInfo.
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// CustomRenderTexture bool conversion on a null operand, which gives false.
		/// </summary>
		public static void UnityEngine_CustomRenderTexture_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// CustomRenderTexture inequality: default operands are equal, so the result is false.
		/// </summary>
		public static void UnityEngine_CustomRenderTexture_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the DistanceJoint2D group with equality. The trace is the same as elsewhere, with
		/// both operands null and the result true.
		/// </summary>
		public static void UnityEngine_DistanceJoint2D_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// DistanceJoint2D bool conversion. The null operand converts to false.
		/// </summary>
		public static void UnityEngine_DistanceJoint2D_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	// Passes the single operand after the leading null, matching the one-input
                	// invoker built on the line above.
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// DistanceJoint2D inequality: null != null gives false.
		/// </summary>
		public static void UnityEngine_DistanceJoint2D_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the EdgeCollider2D group with equality on two nulls, which gives true.
		/// </summary>
		public static void UnityEngine_EdgeCollider2D_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// EdgeCollider2D bool conversion: false for the default operand.
		/// </summary>
		public static void UnityEngine_EdgeCollider2D_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// EdgeCollider2D inequality. Both operands are null, so the result is false.
		/// </summary>
		public static void UnityEngine_EdgeCollider2D_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the Effector2D group. The equality of two defaults gives true.
		/// </summary>
		public static void UnityEngine_Effector2D_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Effector2D bool conversion: a null UnityEngine.Object converts to false.
		/// </summary>
		public static void UnityEngine_Effector2D_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Effector2D inequality: false for two null operands.
		/// </summary>
		public static void UnityEngine_Effector2D_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the EventSystems.BaseInput group. The namespace path shows up in the method name
		/// with dots turned into underscores, while the operand type stays UnityEngine.Object. null
		/// == null gives true.
		/// </summary>
		public static void UnityEngine_EventSystems_BaseInput_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// BaseInput bool conversion: false on the default operand.
		/// </summary>
		public static void UnityEngine_EventSystems_BaseInput_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// BaseInput inequality: false for two nulls.
		/// </summary>
		public static void UnityEngine_EventSystems_BaseInput_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the BaseInputModule group with equality. Both defaults are null, so the result is
		/// true.
		/// </summary>
		public static void UnityEngine_EventSystems_BaseInputModule_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// BaseInputModule bool conversion, which yields false for null.
		/// </summary>
		public static void UnityEngine_EventSystems_BaseInputModule_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// BaseInputModule inequality: two equal nulls give false.
		/// </summary>
		public static void UnityEngine_EventSystems_BaseInputModule_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the BaseRaycaster group. Equality of two defaults gives true.
		/// </summary>
		public static void UnityEngine_EventSystems_BaseRaycaster_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	// The invoker's generic arguments follow the operator, not the type in the
                	// method name, so this line is the same in every equality stub.
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// BaseRaycaster bool conversion: false for a null operand.
		/// </summary>
		public static void UnityEngine_EventSystems_BaseRaycaster_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// BaseRaycaster inequality: false, since both operands are null.
		/// </summary>
		public static void UnityEngine_EventSystems_BaseRaycaster_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the EventSystem group. null == null gives true.
		/// </summary>
		public static void UnityEngine_EventSystems_EventSystem_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// EventSystem bool conversion: a default reference gives false.
		/// </summary>
		public static void UnityEngine_EventSystems_EventSystem_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// EventSystem inequality: the operands are equal, so the result is false.
		/// </summary>
		public static void UnityEngine_EventSystems_EventSystem_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the EventTrigger group with equality on two nulls, which gives true.
		/// </summary>
		public static void UnityEngine_EventSystems_EventTrigger_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// EventTrigger bool conversion, false for null.
		/// </summary>
		public static void UnityEngine_EventSystems_EventTrigger_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// EventTrigger inequality: false for two default references.
		/// </summary>
		public static void UnityEngine_EventSystems_EventTrigger_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the HoloLensInput group. Equality of the null operands gives true.
		/// </summary>
		public static void UnityEngine_EventSystems_HoloLensInput_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// HoloLensInput bool conversion: the null operand gives false.
		/// </summary>
		public static void UnityEngine_EventSystems_HoloLensInput_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// HoloLensInput inequality: false.
		/// </summary>
		public static void UnityEngine_EventSystems_HoloLensInput_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the HoloLensInputModule group. Two nulls compare equal, so the result is true.
		/// </summary>
		public static void UnityEngine_EventSystems_HoloLensInputModule_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// HoloLensInputModule bool conversion: false on null.
		/// </summary>
		public static void UnityEngine_EventSystems_HoloLensInputModule_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// HoloLensInputModule inequality: false for equal null operands.
		/// </summary>
		public static void UnityEngine_EventSystems_HoloLensInputModule_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the Physics2DRaycaster group with equality. The default operands give true.
		/// </summary>
		public static void UnityEngine_EventSystems_Physics2DRaycaster_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Physics2DRaycaster bool conversion: false for null.
		/// </summary>
		public static void UnityEngine_EventSystems_Physics2DRaycaster_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Physics2DRaycaster inequality: two nulls give false.
		/// </summary>
		public static void UnityEngine_EventSystems_Physics2DRaycaster_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the PhysicsRaycaster group. null == null gives true.
		/// </summary>
		public static void UnityEngine_EventSystems_PhysicsRaycaster_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// PhysicsRaycaster bool conversion, giving false on the default operand.
		/// </summary>
		public static void UnityEngine_EventSystems_PhysicsRaycaster_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// PhysicsRaycaster inequality: false for two null references.
		/// </summary>
		public static void UnityEngine_EventSystems_PhysicsRaycaster_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the PointerInputModule group. Equality on defaults gives true.
		/// </summary>
		public static void UnityEngine_EventSystems_PointerInputModule_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// PointerInputModule bool conversion: false for null.
		/// </summary>
		public static void UnityEngine_EventSystems_PointerInputModule_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// PointerInputModule inequality: the operands are equal, so the result is false.
		/// </summary>
		public static void UnityEngine_EventSystems_PointerInputModule_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the StandaloneInputModule group. Two nulls give true for ==.
		/// </summary>
		public static void UnityEngine_EventSystems_StandaloneInputModule_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// StandaloneInputModule bool conversion: the null operand converts to false.
		/// </summary>
		public static void UnityEngine_EventSystems_StandaloneInputModule_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// StandaloneInputModule inequality: false.
		/// </summary>
		public static void UnityEngine_EventSystems_StandaloneInputModule_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the UIBehaviour group with equality. Both default operands give true.
		/// </summary>
		public static void UnityEngine_EventSystems_UIBehaviour_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// UIBehaviour bool conversion: false for null.
		/// </summary>
		public static void UnityEngine_EventSystems_UIBehaviour_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// UIBehaviour inequality: two nulls give false.
		/// </summary>
		public static void UnityEngine_EventSystems_UIBehaviour_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the Experimental.Rendering.RenderPipelineAsset group. The nested namespace is
		/// flattened into the method name, and equality of two nulls gives true.
		/// </summary>
		public static void UnityEngine_Experimental_Rendering_RenderPipelineAsset_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// RenderPipelineAsset bool conversion: false on the default operand.
		/// </summary>
		public static void UnityEngine_Experimental_Rendering_RenderPipelineAsset_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// RenderPipelineAsset inequality: false for two null references.
		/// </summary>
		public static void UnityEngine_Experimental_Rendering_RenderPipelineAsset_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Opens the FixedJoint group. Equality of null operands gives true.
		/// </summary>
		public static void UnityEngine_FixedJoint_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// FixedJoint bool conversion: a null reference converts to false.
		/// </summary>
		public static void UnityEngine_FixedJoint_op_Implicit()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	bool result = (bool)value0;
                	StaticFunctionInvoker<UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// FixedJoint inequality: the operands are equal, so the result is false.
		/// </summary>
		public static void UnityEngine_FixedJoint_op_Inequality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 != value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

		/// <summary>
		/// Equality stub for FixedJoint2D, the last method in this section of the partial class.
		/// Like the rest, it compares two null UnityEngine.Object values, giving true, then calls
		/// both Invoke shapes on a two-operand invoker.
		/// </summary>
		public static void UnityEngine_FixedJoint2D_op_Equality()
		{
                	UnityEngine.Object value0 = default(UnityEngine.Object);
                	UnityEngine.Object value1 = default(UnityEngine.Object);
                	bool result = value0 == value1;
                	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> computer = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>((MethodInfo)null);
                	computer.Invoke(null, value0, value1);
                	computer.Invoke(null);
    	}

	}
}
