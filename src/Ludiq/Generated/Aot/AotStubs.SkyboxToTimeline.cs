/*
 * Each static method here applies one of UnityEngine.Object's operators to null references, then
 * builds and calls a StaticFunctionInvoker whose type arguments match that operator's signature.
 * Every method's name cites a Unity type. Even so, every operand is declared as
 * UnityEngine.Object, so each equality, inequality or bool conversion binds to the overloads
 * defined on that base class. The methods return nothing, share no state and need no call order.
 * Every computed value stays in a local that nothing reads. Three shapes repeat: two-operand
 * equality, one-operand conversion to bool, and two-operand inequality.
 */
using System;
using UnityEngine.XR.iOS;
using UnityEngine.Events;
using UnityEngine.Subsystems;
using UnityEngine.Advertisements;
using UnityEngine.XR.iOS.Providers;
using UnityEngine;
using UnityEngine.Audio;
using Ludiq;
using Bolt;


namespace Ludiq.Generated.Aot
{
	public partial class AotStubs
	{
		public static void UnityEngine_Skybox_op_Equality()
		{
			// The declared type UnityEngine.Object, not the Skybox in the method name, decides
			// which == overload binds. The explicit cast gives the null literal that same static
			// type.
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			// Unity's == also counts an object whose native side has been destroyed as equal to
			// null, unlike a plain reference comparison. With two null references, both rules give
			// true.
			bool @result = (@a == @b);

			// The three type arguments line up with the operator above: two UnityEngine.Object
			// operands and a System.Boolean result. The constructor receives null rather than any
			// member reference.
			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			// A null comes first, followed by the two null operands. That makes three arguments in
			// all, one more than the invoker's operand type parameters.
			invoker.Invoke(null, @a, @b);
			// The single-argument form of Invoke is also referenced on the same closed invoker
			// type. Its result is discarded, like the one above.
			invoker.Invoke(null);
		}

		public static void UnityEngine_Skybox_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			// The cast syntax calls UnityEngine.Object's implicit bool operator. That operator
			// gives true only for a live, non-destroyed object, so the null here yields false.
			bool @result = ((bool)@exists);

			// Two type arguments here, one UnityEngine.Object operand and a System.Boolean result,
			// matching the conversion's signature.
			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			// The lone operand follows the leading null, so this call has two arguments against
			// the three used by the equality shape.
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Inequality shape. It is built like the equality method, but != on two null operands
		/// gives false, because Unity's != is the negation of its ==.
		/// </summary>
		public static void UnityEngine_Skybox_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			// This invoker type is the same one the equality method builds, because both operators
			// take two UnityEngine.Object values and return System.Boolean. Only the operator line
			// above tells the two methods apart.
			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// The name cites SliderJoint2D, but the body matches the Skybox equality method exactly.
		/// It therefore references the same operator and the same closed invoker type.
		/// </summary>
		public static void UnityEngine_SliderJoint2D_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Same conversion as the Skybox version. StaticFunctionInvoker&lt;UnityEngine.Object,
		/// System.Boolean&gt; is again the type constructed.
		/// </summary>
		public static void UnityEngine_SliderJoint2D_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SliderJoint2D_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Nothing in this body refers to SparseTexture. The operands, the operator and the invoker
		/// are all the base-class ones.
		/// </summary>
		public static void UnityEngine_SparseTexture_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SparseTexture_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SparseTexture_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SphereCollider_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// For a null operand, this conversion gives false, while comparing the same reference to
		/// null with == gives true. The two operators answer opposite questions.
		/// </summary>
		public static void UnityEngine_SphereCollider_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SphereCollider_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Outside its own locals, this method does nothing beyond what the invoker's constructor
		/// and its two Invoke calls do.
		/// </summary>
		public static void UnityEngine_SpringJoint_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SpringJoint_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			// The operand type is UnityEngine.Object rather than SpringJoint, so this line builds
			// the same closed type as every other conversion method.
			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SpringJoint_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Every equality and inequality method in this class builds the three-argument invoker, so
		/// that closed generic type is constructed in every one of them.
		/// </summary>
		public static void UnityEngine_SpringJoint2D_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SpringJoint2D_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SpringJoint2D_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Each type's group runs equality, conversion, inequality, which is alphabetical order of
		/// op_Equality, op_Implicit and op_Inequality.
		/// </summary>
		public static void UnityEngine_Sprite_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Sprite_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Sprite_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Only literal nulls reach the operators and the invoker, so no Unity object is created,
		/// loaded or looked up.
		/// </summary>
		public static void UnityEngine_SpriteMask_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SpriteMask_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SpriteMask_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Both operands being null makes the result independent of engine state. The same true
		/// comes out whether or not any scene is loaded.
		/// </summary>
		public static void UnityEngine_SpriteRenderer_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SpriteRenderer_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SpriteRenderer_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// A StateMachineBehaviour variable would still reach this same operator, since the
		/// overload is declared on UnityEngine.Object and inherited.
		/// </summary>
		public static void UnityEngine_StateMachineBehaviour_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_StateMachineBehaviour_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_StateMachineBehaviour_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Two distinct live objects compared here would go through the same base-class operator.
		/// Only the null-versus-null case is exercised by these literals.
		/// </summary>
		public static void UnityEngine_SurfaceEffector2D_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SurfaceEffector2D_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_SurfaceEffector2D_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Each method creates its own invoker and drops it on return. No instance is cached or
		/// shared between methods.
		/// </summary>
		public static void UnityEngine_TargetJoint2D_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TargetJoint2D_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TargetJoint2D_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// In C#, an "is null" test skips user-defined operators, while the == written here
		/// resolves to Unity's op_Equality.
		/// </summary>
		public static void UnityEngine_Terrain_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Terrain_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		/// <summary>
		/// "is not null" likewise skips user-defined operators, whereas this != resolves to Unity's
		/// op_Inequality and so takes part in its destroyed-object rule.
		/// </summary>
		public static void UnityEngine_Terrain_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TerrainCollider_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TerrainCollider_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TerrainCollider_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Like every method here, it takes no parameters, so callers have nothing to supply and
		/// nothing comes back.
		/// </summary>
		public static void UnityEngine_TerrainData_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TerrainData_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TerrainData_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// The comparison sees only the static type UnityEngine.Object. Nothing about TextAsset
		/// takes part in choosing the overload or computing the result.
		/// </summary>
		public static void UnityEngine_TextAsset_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TextAsset_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TextAsset_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Three statements per method touch the operator world: one direct operator use, one
		/// constructor and two Invoke calls on the resulting instance.
		/// </summary>
		public static void UnityEngine_TextMesh_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TextMesh_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_TextMesh_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Texture, Texture2D, Texture2DArray and Texture3D each get their own group, yet all four
		/// produce identical operator references and invoker types.
		/// </summary>
		public static void UnityEngine_Texture_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Texture_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Texture_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// The result is true because both sides are null references, not because the two operands
		/// are the same variable.
		/// </summary>
		public static void UnityEngine_Texture2D_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Texture2D_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Texture2D_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Same three-statement equality body. The leading null passed to Invoke is a separate
		/// literal from the null operands.
		/// </summary>
		public static void UnityEngine_Texture2DArray_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Texture2DArray_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Texture2DArray_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Same equality body. The constructor's null and Invoke's leading null are separate
		/// literals, and neither is stored anywhere.
		/// </summary>
		public static void UnityEngine_Texture3D_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Texture3D_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}

		public static void UnityEngine_Texture3D_op_Inequality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a != @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// The Timeline type is cited with its namespace in the method name, yet its operands are
		/// plain UnityEngine.Object, as in every other method.
		/// </summary>
		public static void UnityEngine_Timeline_ActivationTrack_op_Equality()
		{
			UnityEngine.Object @a = (UnityEngine.Object)null;
			UnityEngine.Object @b = (UnityEngine.Object)null;
			bool @result = (@a == @b);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @a, @b);
			invoker.Invoke(null);
		}

		/// <summary>
		/// Last conversion method. As in each conversion method, a null operand yields false and
		/// both Invoke forms are called on the two-argument invoker.
		/// </summary>
		public static void UnityEngine_Timeline_ActivationTrack_op_Implicit()
		{
			UnityEngine.Object @exists = (UnityEngine.Object)null;
			bool @result = ((bool)@exists);

			var invoker = new StaticFunctionInvoker<UnityEngine.Object, System.Boolean>(null);
			invoker.Invoke(null, @exists);
			invoker.Invoke(null);
		}
	}
}
