/*
 * Static, parameterless methods that each place one UnityEngine.Object operator call in code
 * (equality, inequality or the implicit bool conversion) next to a StaticFunctionInvoker closed
 * over that operator's exact signature. Every method builds its operands with
 * default(UnityEngine.Object), which is null for that class type, and evaluates the operator once.
 * It then constructs the invoker with null and calls Invoke twice: once with the typed operands
 * after a leading null, and once with only that null. The methods share no state and need no call
 * order. The type named in each method name appears nowhere in its body; only UnityEngine.Object
 * does.
 */
using System;
using Ludiq;
using Bolt;

namespace Ludiq.Generated.Aot
{
	public partial class AotStubs
	{
		/// <summary>
		/// The operands are declared as UnityEngine.Object rather than ActivationTrack, so overload
		/// resolution binds the != operator declared on that base class. Nothing in the body refers
		/// to the type in the method name.
		/// </summary>
		public static void UnityEngine_Timeline_ActivationTrack_op_Inequality()
		{
			// The default of a reference type is null, so both operands are null and no Unity
			// object has to be created or loaded before the operator runs.
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			// With both sides null, UnityEngine.Object's inequality treats them as the same object
			// and yields false. A destroyed object compared with null would also yield false,
			// because Unity's operator counts destroyed objects as null.
			var Output = left != right;
			// The type arguments copy the operator's signature in order: two Object parameters,
			// then System.Boolean for the result. If the operand type above changes, these must
			// change with it so the invoker and the operator call still describe one signature.
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			// The first argument is null in both calls; here it is followed by left and right, in
			// the same order the operator takes them.
			EqualityOperatorInvoker.Invoke(null, left, right);
			// This call passes only the leading null, so each method holds both the typed call and
			// this shorter call on the same closed invoker type.
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// Equality for two null operands: UnityEngine.Object's == counts two nulls as equal, so
		/// Output is true. That is the mirror image of the inequality result for the same inputs.
		/// </summary>
		public static void UnityEngine_Timeline_AnimationPlayableAsset_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			// This is the same closed type as in the inequality stubs. Equality and inequality
			// share the Object, Object, Boolean signature, so only the operator line tells the two
			// method kinds apart.
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// This stub covers the bool conversion declared on UnityEngine.Object. It takes one
		/// operand, not two, so its body is one line shorter than the equality and inequality
		/// stubs.
		/// </summary>
		public static void UnityEngine_Timeline_AnimationPlayableAsset_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			// Explicit cast syntax here runs the user-defined implicit operator, since C# lets a
			// cast use an implicit conversion. For this null operand, UnityEngine.Object's
			// operator bool returns false.
			var Output = (System.Boolean)operand;
			// Only two type arguments appear here: the single parameter type and the Boolean
			// result, matching a unary conversion. The variable name matches the binary stubs, but
			// the signature does not.
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			// One typed argument follows the leading null, matching the one-parameter signature
			// closed above.
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// Like every inequality stub here, this one binds the base-class operator; with null on
		/// both sides it yields false.
		/// </summary>
		public static void UnityEngine_Timeline_AnimationPlayableAsset_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// Within a type, stubs appear in the order Equality, Implicit, Inequality, and types
		/// follow the ordinal order of their method names. That order shows where an entry for
		/// another type would sit.
		/// </summary>
		public static void UnityEngine_Timeline_AnimationTrack_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// Method names join the namespace path and type name with underscores and end with
		/// op_Equality, op_Implicit or op_Inequality, the metadata names C# gives these operators.
		/// </summary>
		public static void UnityEngine_Timeline_AnimationTrack_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			// Here null converts to false. A live object would convert to true, and a destroyed
			// one to false, since Unity's bool operator checks that the underlying native object
			// still exists.
			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_AnimationTrack_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// This body is identical to every other equality stub here, because nothing in it depends
		/// on AudioPlayableAsset. Editing one such body does not change the others.
		/// </summary>
		public static void UnityEngine_Timeline_AudioPlayableAsset_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_AudioPlayableAsset_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_AudioPlayableAsset_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			// UnityEngine.Object's inequality is the negation of the same comparison its equality
			// uses. For these inputs it is therefore false wherever the matching equality stub
			// gives true.
			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_AudioTrack_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			// Because the operands are typed as UnityEngine.Object, this is a call to Unity's
			// user-defined operator, not a plain reference comparison. If both were typed as
			// object, C# would compare references and bypass Unity's operator.
			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_AudioTrack_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			// The invoker for the conversion is built the same way in every op_Implicit stub, with
			// a single null constructor argument and the one-parameter signature.
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_AudioTrack_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// These stubs take no parameters and return nothing, so a caller gets no value from them.
		/// Running one only evaluates the operator and makes the two Invoke calls.
		/// </summary>
		public static void UnityEngine_Timeline_ControlPlayableAsset_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_ControlPlayableAsset_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			// A cast to bool here is not a simple reference-to-null test. It goes through
			// UnityEngine.Object's conversion, so a destroyed object would give false even though
			// its reference is non-null.
			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_ControlPlayableAsset_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// The ControlTrack stubs use operators inherited from UnityEngine.Object. ControlTrack
		/// itself is never referenced, so these bodies compile against the base type alone.
		/// </summary>
		public static void UnityEngine_Timeline_ControlTrack_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_ControlTrack_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_ControlTrack_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_GroupTrack_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			// Trace for null == null: both references are null, Unity's comparison sees two
			// missing objects, and Output is true.
			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_GroupTrack_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_GroupTrack_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// PlayableTrack gets the same three shapes as the Timeline types before it, each with null
		/// operands and a Boolean result.
		/// </summary>
		public static void UnityEngine_Timeline_PlayableTrack_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_PlayableTrack_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_PlayableTrack_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			// Inequality on two nulls again gives false; only the operator token differs from the
			// equality stub just above.
			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// Typing these operands as TimelineAsset would still bind the inherited operator. However,
		/// the locals would then no longer match the Object parameters closed into the invoker.
		/// </summary>
		public static void UnityEngine_Timeline_TimelineAsset_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_TimelineAsset_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			// The default operand converts to false, which is also the Output of every other
			// op_Implicit stub here.
			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_TimelineAsset_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// The same null-operand traces hold for TrackAsset: true for equality, false for
		/// inequality and for the conversion.
		/// </summary>
		public static void UnityEngine_Timeline_TrackAsset_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_TrackAsset_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Timeline_TrackAsset_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// From here the names leave the Timeline namespace, but the bodies do not change.
		/// TrailRenderer, like every type here, is served by the base-class operators.
		/// </summary>
		public static void UnityEngine_TrailRenderer_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_TrailRenderer_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_TrailRenderer_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Transform_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			// Transform equality still compares the two Object references through Unity's own
			// check, not through any Transform member, so null == null gives true.
			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Transform_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Transform_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// Tree follows Transform in ordinal name order, and its three stubs keep the Equality,
		/// Implicit, Inequality order.
		/// </summary>
		public static void UnityEngine_Tree_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Tree_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_Tree_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// SpriteAtlas sits under the U2D namespace; the underscore between U2D and SpriteAtlas
		/// replaces the namespace dot.
		/// </summary>
		public static void UnityEngine_U2D_SpriteAtlas_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_U2D_SpriteAtlas_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_U2D_SpriteAtlas_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// The UI types begin here. They use the same base-class operators, so the three-stub
		/// pattern and its null traces carry over unchanged.
		/// </summary>
		public static void UnityEngine_UI_AspectRatioFitter_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_AspectRatioFitter_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_AspectRatioFitter_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// BaseMeshEffect equality against two nulls gives true, regardless of which derived type
		/// the method name cites.
		/// </summary>
		public static void UnityEngine_UI_BaseMeshEffect_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_BaseMeshEffect_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_BaseMeshEffect_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_Button_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_Button_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			// Button's conversion stub casts a null UnityEngine.Object, so the conversion operator
			// returns false.
			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_Button_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// The CanvasScaler stubs close the invoker over the same Object-based signatures as all
		/// the others, two parameters for equality and one for the conversion.
		/// </summary>
		public static void UnityEngine_UI_CanvasScaler_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_CanvasScaler_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_CanvasScaler_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_ContentSizeFitter_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			// Output is true here for the same reason as in every equality stub: both operands
			// come from default and are null.
			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_ContentSizeFitter_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_ContentSizeFitter_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// The Dropdown stubs repeat the pattern unchanged; nothing in the bodies ties them to
		/// Dropdown's own members.
		/// </summary>
		public static void UnityEngine_UI_Dropdown_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_Dropdown_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}

		public static void UnityEngine_UI_Dropdown_op_Inequality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left != right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// Graphic equality: both operands are null, so Unity's operator reports them equal and
		/// Output is true.
		/// </summary>
		public static void UnityEngine_UI_Graphic_op_Equality()
		{
			var left = default(UnityEngine.Object);
			var right = default(UnityEngine.Object);

			var Output = left == right;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, left, right);
			EqualityOperatorInvoker.Invoke(null);
		}

		/// <summary>
		/// Graphic's conversion stub casts a null operand, so, like every op_Implicit stub, it
		/// converts to false.
		/// </summary>
		public static void UnityEngine_UI_Graphic_op_Implicit()
		{
			var operand = default(UnityEngine.Object);

			var Output = (System.Boolean)operand;
			var EqualityOperatorInvoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			EqualityOperatorInvoker.Invoke(null, operand);
			EqualityOperatorInvoker.Invoke(null);
		}
	}
}
