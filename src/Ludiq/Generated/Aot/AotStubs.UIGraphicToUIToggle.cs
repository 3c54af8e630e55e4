/*
 * Each static method here is parameterless and covers one UI component name and one operator:
 * equality, inequality or the implicit bool conversion. It applies that operator to default
 * UnityEngine.Object values, builds a StaticFunctionInvoker whose generic arguments match the
 * operator's signature, and calls Invoke on it in two shapes. No method takes input, returns a
 * value or shares state with another, so they can run in any order or not at all. What they
 * contribute is the code they spell out: a closed generic invoker type and an operator call,
 * written in plain code. On ahead-of-time platforms, writing such an instantiation out is the
 * usual way to make it exist for later use through reflection.
 */
using System;
using UnityEngine;
using Ludiq;
using Bolt;

namespace Ludiq.Generated.Aot {
public partial class AotStubs {
/// <summary>
/// Both operands are declared as UnityEngine.Object, so != binds to the operator on that base type,
/// not to anything on Graphic. With both operands null, Unity's operator yields false.
/// </summary>
public static void UnityEngine_UI_Graphic_op_Inequality()
{
	// A reference type's default is null, so no live object is needed for the comparison below to
	// compile.
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	// The generic arguments follow the operator's signature in order: the two parameter types
	// first, then the bool return type last.
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	// The first argument fills the target slot, which is null because the operator is static; the
	// two operands follow it.
	start.Invoke(null, p0, p1);
	// A second call shape, with only the leading null and no operands, is also written out, so
	// that overload is referenced as well.
	start.Invoke(null);
}

/// <summary>
/// Unity overloads == on UnityEngine.Object so that two null references compare equal; rt is
/// therefore true here.
/// </summary>
public static void UnityEngine_UI_GraphicRaycaster_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	// These are the same three type arguments as in the inequality method above; only the operator
	// in the body differs.
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The (bool) cast calls the implicit conversion declared on UnityEngine.Object, which reports
/// whether the reference points at an existing object. A null p0 gives false.
/// </summary>
public static void UnityEngine_UI_GraphicRaycaster_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	// This invoker takes two type arguments: the single Object parameter, then the bool result.
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	// The null target comes first, then the lone operand, matching the invoker's one-parameter
	// shape.
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// This body is the negation of the equality method for the same name; with both operands null, !=
/// yields false.
/// </summary>
public static void UnityEngine_UI_GraphicRaycaster_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The GridLayoutGroup name only selects the method. Nothing in the body mentions GridLayoutGroup,
/// so the operator resolved is Object's ==.
/// </summary>
public static void UnityEngine_UI_GridLayoutGroup_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	// Changing these type arguments would reference a different instantiation from the Object,
	// Object, bool one that matches the comparison above.
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// A null p0 comes out false through Unity's conversion operator, not through any null check
/// written in this body.
/// </summary>
public static void UnityEngine_UI_GridLayoutGroup_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// The body matches the other inequality methods; two null operands make rt false.
/// </summary>
public static void UnityEngine_UI_GridLayoutGroup_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

public static void UnityEngine_UI_HorizontalLayoutGroup_op_Equality()
{
	// Both locals are set with default instead of being left unassigned, because C# rejects
	// reading an unassigned local. Default leaves them null.
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	// The invoker is created inside the method and is not stored anywhere, so nothing it holds
	// outlives the call.
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The method follows the conversion pattern of the earlier ones: one default operand, a cast to
/// bool, then an invoker with one parameter type.
/// </summary>
public static void UnityEngine_UI_HorizontalLayoutGroup_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	// The cast is written explicitly, but it resolves to the operator Unity declares as implicit;
	// the result for null is false.
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// The inequality pattern is repeated for HorizontalLayoutGroup; only the method name changes from
/// the earlier copies.
/// </summary>
public static void UnityEngine_UI_HorizontalLayoutGroup_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// HorizontalOrVerticalLayoutGroup gets the same three methods as the concrete layout groups, each
/// typed against UnityEngine.Object.
/// </summary>
public static void UnityEngine_UI_HorizontalOrVerticalLayoutGroup_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	// Because the locals are typed as Object, overload resolution picks Object's == even if a
	// derived type were to declare its own.
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	// The short Invoke form again passes only the null target, with no operands following it.
	start.Invoke(null);
}

/// <summary>
/// The conversion here gives false for the null default, just as the other op_Implicit methods do.
/// </summary>
public static void UnityEngine_UI_HorizontalOrVerticalLayoutGroup_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Two null operands make != false, so rt is false here as well.
/// </summary>
public static void UnityEngine_UI_HorizontalOrVerticalLayoutGroup_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Image's equality method binds Object's == because the operands' static type is Object; two nulls
/// give true.
/// </summary>
public static void UnityEngine_UI_Image_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	// The operands are passed in declaration order, p0 then p1, after the null target.
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The single-parameter invoker mirrors the conversion's signature, from Object to bool.
/// </summary>
public static void UnityEngine_UI_Image_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// The operands are identical defaults, so the comparison is decided by Unity's null handling and
/// yields false.
/// </summary>
public static void UnityEngine_UI_Image_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// InputField follows the same pattern; its == on two nulls evaluates to true.
/// </summary>
public static void UnityEngine_UI_InputField_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	// The type arguments must list the parameters before the return type; swapping them would name
	// a different instantiation.
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Casting a null Object to bool here returns false without any exception being raised.
/// </summary>
public static void UnityEngine_UI_InputField_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// InputField's inequality on two nulls gives false.
/// </summary>
public static void UnityEngine_UI_InputField_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// LayoutElement's equality method also binds Object's operator; for the null pair, rt is true.
/// </summary>
public static void UnityEngine_UI_LayoutElement_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	// An identical closed type is written in several methods, each repeating the same three type
	// arguments.
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The conversion's result for the null default is false.
/// </summary>
public static void UnityEngine_UI_LayoutElement_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// LayoutElement's != on two nulls yields false.
/// </summary>
public static void UnityEngine_UI_LayoutElement_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// LayoutGroup's equality method has the same body shape; the null pair makes == true.
/// </summary>
public static void UnityEngine_UI_LayoutGroup_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The LayoutGroup conversion applies (bool) to a null Object, which gives false.
/// </summary>
public static void UnityEngine_UI_LayoutGroup_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Inequality of two nulls is false, as in every != method here.
/// </summary>
public static void UnityEngine_UI_LayoutGroup_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Mask's equality method compares two null Object references, which gives true.
/// </summary>
public static void UnityEngine_UI_Mask_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	// The StaticFunctionInvoker here has the same generic arguments as the other equality methods.
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The single operand is null, so the conversion gives false.
/// </summary>
public static void UnityEngine_UI_Mask_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Mask's inequality on the null pair yields false.
/// </summary>
public static void UnityEngine_UI_Mask_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// MaskableGraphic's equality method uses Object-typed locals, so its two nulls compare equal and
/// rt is true.
/// </summary>
public static void UnityEngine_UI_MaskableGraphic_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The conversion check on the null default yields false.
/// </summary>
public static void UnityEngine_UI_MaskableGraphic_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Both operands are null, so != is false.
/// </summary>
public static void UnityEngine_UI_MaskableGraphic_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Outline's equality method follows the pattern; the null pair gives true.
/// </summary>
public static void UnityEngine_UI_Outline_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Outline's conversion gives false for null.
/// </summary>
public static void UnityEngine_UI_Outline_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Outline's inequality on two nulls gives false.
/// </summary>
public static void UnityEngine_UI_Outline_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// PositionAsUV1's equality method has the same shape, and both operands are null, so rt is true.
/// </summary>
public static void UnityEngine_UI_PositionAsUV1_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The conversion of the null default yields false.
/// </summary>
public static void UnityEngine_UI_PositionAsUV1_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// With equal null operands, != is false.
/// </summary>
public static void UnityEngine_UI_PositionAsUV1_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// RawImage's equality method binds Object's ==, and two nulls give true.
/// </summary>
public static void UnityEngine_UI_RawImage_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// RawImage's conversion on null gives false.
/// </summary>
public static void UnityEngine_UI_RawImage_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// RawImage's inequality on the null pair gives false.
/// </summary>
public static void UnityEngine_UI_RawImage_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// RectMask2D's equality method makes the same Object-typed comparison; the nulls compare equal.
/// </summary>
public static void UnityEngine_UI_RectMask2D_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// For a null operand, the bool conversion returns false.
/// </summary>
public static void UnityEngine_UI_RectMask2D_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Two nulls make != false.
/// </summary>
public static void UnityEngine_UI_RectMask2D_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Scrollbar's equality method uses the same pair of null operands, so rt is true.
/// </summary>
public static void UnityEngine_UI_Scrollbar_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Scrollbar's conversion gives false for null.
/// </summary>
public static void UnityEngine_UI_Scrollbar_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Scrollbar's != on two nulls gives false.
/// </summary>
public static void UnityEngine_UI_Scrollbar_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// ScrollRect's equality method binds Object's operator through the static type of its locals; the
/// result is true for nulls.
/// </summary>
public static void UnityEngine_UI_ScrollRect_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// The conversion of a null Object yields false.
/// </summary>
public static void UnityEngine_UI_ScrollRect_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// The null pair makes != false.
/// </summary>
public static void UnityEngine_UI_ScrollRect_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Selectable's equality method compares two nulls, which gives true.
/// </summary>
public static void UnityEngine_UI_Selectable_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Selectable's conversion gives false for null.
/// </summary>
public static void UnityEngine_UI_Selectable_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Selectable's inequality on the null pair gives false.
/// </summary>
public static void UnityEngine_UI_Selectable_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Shadow's equality method has the same shape; rt is true for the null pair.
/// </summary>
public static void UnityEngine_UI_Shadow_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Shadow's bool conversion of null gives false.
/// </summary>
public static void UnityEngine_UI_Shadow_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Shadow's != on two nulls gives false.
/// </summary>
public static void UnityEngine_UI_Shadow_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Slider's equality method binds Object's ==, and the null pair compares equal.
/// </summary>
public static void UnityEngine_UI_Slider_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Slider's conversion on null yields false.
/// </summary>
public static void UnityEngine_UI_Slider_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Slider's inequality on two nulls yields false.
/// </summary>
public static void UnityEngine_UI_Slider_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Text's equality method compares two null Object references, which gives true.
/// </summary>
public static void UnityEngine_UI_Text_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Text's conversion of the null default gives false.
/// </summary>
public static void UnityEngine_UI_Text_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Text's != on the null pair gives false.
/// </summary>
public static void UnityEngine_UI_Text_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Toggle's equality method repeats the pattern; the two null operands compare equal, so rt is
/// true.
/// </summary>
public static void UnityEngine_UI_Toggle_op_Equality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 == p1;
	// The invoker's generic arguments match the == signature: Object, Object, then bool.
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

/// <summary>
/// Toggle's conversion applies (bool) to null, which yields false.
/// </summary>
public static void UnityEngine_UI_Toggle_op_Implicit()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	bool rt = (bool)p0;
	StaticFunctionInvoker<UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
	// The one-argument call passes the null target followed by the single operand.
	start.Invoke(null, p0);
	start.Invoke(null);
}

/// <summary>
/// Toggle's inequality method is the last of the set; with two null operands, != yields false.
/// </summary>
public static void UnityEngine_UI_Toggle_op_Inequality()
{
	UnityEngine.Object p0 = default (UnityEngine.Object);
	UnityEngine.Object p1 = default (UnityEngine.Object);
	bool rt = p0 != p1;
	StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool> start = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
	// The target slot is null, followed by both operands, as in the other two-parameter invokers.
	start.Invoke(null, p0, p1);
	start.Invoke(null);
}

} // AotStubs
} // namespace
