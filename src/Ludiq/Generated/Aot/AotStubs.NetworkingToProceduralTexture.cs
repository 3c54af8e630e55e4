/*
 * Each static method names one operator (equality, inequality or the implicit conversion to bool)
 * under a Unity type, and applies the version declared on UnityEngine.Object to one or two null
 * locals. It then builds a StaticFunctionInvoker whose type arguments match that operator's
 * parameters and bool result, passing null to its constructor. It calls Invoke twice, once with
 * the operands and once with a single null. No method reads or writes shared state or calls
 * another, so the stubs can run in any order or not at all. Writing each call out in source gives
 * an ahead-of-time compiler concrete references to the operator and to the closed generic invoker
 * types.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using Ludiq;
using Bolt;
using FullSerializer;
namespace Ludiq.Generated.Aot {
	public partial class AotStubs {

		/// <summary>
		/// The locals are declared as UnityEngine.Object, not as the type in the method name. C#
		/// therefore binds != to the static operator on that base class, picked from the declared
		/// types of a and b.
		/// </summary>
		public static void UnityEngine_Networking_NetworkMigrationManager_op_Inequality()
		{
			// The default of a class type is null, so both operands start as null. On that input
			// Unity's operator treats them as equal, making a != b false here.
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			// Evaluating the expression puts a direct call to UnityEngine.Object's inequality
			// operator into this method's body.
			var result = a != b;

			// The three type arguments are the two UnityEngine.Object operands followed by the
			// bool the operator returns. Every == and != stub in this class shares this layout.
			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			// This call passes a leading null followed by both operands, so it references the
			// Invoke form that takes two typed arguments.
			invoker1.Invoke(null, a, b);
			// Calling Invoke with only null references the shorter call shape as well, so both
			// forms on the same closed invoker type appear in code.
			invoker1.Invoke(null);
		}

		/// <summary>
		/// This is the equality counterpart. == resolves against UnityEngine.Object here too,
		/// because both locals carry that declared type.
		/// </summary>
		public static void UnityEngine_Networking_NetworkProximityChecker_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			// With a and b both null, Unity's == returns true, since two null references count as
			// the same object.
			var result = a == b;

			// This is the same closed generic type as in the inequality stub above, so building it
			// again adds no new instantiation.
			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Implicit-conversion stub. The cast to bool calls UnityEngine.Object's implicit operator,
		/// which reports whether the object exists.
		/// </summary>
		public static void UnityEngine_Networking_NetworkProximityChecker_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			// For the null local this conversion yields false. Unity also gives false for an
			// object that has been destroyed but is still referenced.
			var result = (bool)a;

			// Only two type arguments appear here, the single operand and the bool result,
			// matching the one-parameter conversion operator.
			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			// The object follows the leading null, in the one slot the conversion's invoker has.
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// The body repeats the first inequality stub exactly under another type name. A change to
		/// the pattern has to be made in every copy to keep them alike.
		/// </summary>
		public static void UnityEngine_Networking_NetworkProximityChecker_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. Only the method name differs from the other equality stubs; operands,
		/// operator and invoker type are identical.
		/// </summary>
		public static void UnityEngine_Networking_NetworkStartPosition_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			// Both nulls give true, as in every equality stub here.
			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. If a were declared as a type with its own implicit bool operator, the
		/// cast would bind to that operator instead of the base one.
		/// </summary>
		public static void UnityEngine_Networking_NetworkStartPosition_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub. Its invoker type arguments must stay in step with the operand types and
		/// bool result, or the referenced instantiation no longer matches the operator.
		/// </summary>
		public static void UnityEngine_Networking_NetworkStartPosition_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. The statements inside are independent of each other, so their order can
		/// change without altering what gets referenced.
		/// </summary>
		public static void UnityEngine_Networking_NetworkTransform_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. It takes one operand, so it has one local and an invoker with two type
		/// arguments.
		/// </summary>
		public static void UnityEngine_Networking_NetworkTransform_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub. Null against null gives false here, the opposite of the paired equality
		/// stub.
		/// </summary>
		public static void UnityEngine_Networking_NetworkTransform_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. It follows the same shape: two null Object locals, the base ==, then the
		/// three-argument invoker called in two forms.
		/// </summary>
		public static void UnityEngine_Networking_NetworkTransformChild_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. The cast here is explicit syntax, but it still resolves to the implicit
		/// operator declared on UnityEngine.Object.
		/// </summary>
		public static void UnityEngine_Networking_NetworkTransformChild_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub. Every != call in this class has the same two declared types and so
		/// binds to one and the same operator.
		/// </summary>
		public static void UnityEngine_Networking_NetworkTransformChild_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. Renaming the method does not change what it references, since the name
		/// plays no part in binding.
		/// </summary>
		public static void UnityEngine_Networking_NetworkTransformVisualizer_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. The null operand gives false.
		/// </summary>
		public static void UnityEngine_Networking_NetworkTransformVisualizer_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub, identical in body to the others of its kind.
		/// </summary>
		public static void UnityEngine_Networking_NetworkTransformVisualizer_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// The method name repeats a namespace segment, but the operands are still plain
		/// UnityEngine.Object, as elsewhere.
		/// </summary>
		public static void UnityEngine_Networking_PlayerConnection_PlayerConnection_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. It has the same single operand and two-argument invoker as the other
		/// conversion stubs.
		/// </summary>
		public static void UnityEngine_Networking_PlayerConnection_PlayerConnection_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub. Its pattern matches the stub under the other PlayerConnection name
		/// above.
		/// </summary>
		public static void UnityEngine_Networking_PlayerConnection_PlayerConnection_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Here the name matches the operand type exactly. This is the operator that every equality
		/// stub in the class actually reaches.
		/// </summary>
		public static void UnityEngine_Object_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			// This is Unity's overloaded ==, not a plain reference comparison. With two nulls both
			// give true, but for a destroyed object they can differ.
			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub for the base type itself, the operator the other conversion stubs call
		/// through their Object-typed locals.
		/// </summary>
		public static void UnityEngine_Object_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// The base inequality operator, which is the one the other inequality stubs bind to as
		/// well.
		/// </summary>
		public static void UnityEngine_Object_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. Declaring a and b as the named type would change the static types passed
		/// to overload resolution, though the invoker here is fixed to Object.
		/// </summary>
		public static void UnityEngine_OcclusionArea_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. It needs no second local, because the operator takes one argument.
		/// </summary>
		public static void UnityEngine_OcclusionArea_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub. Null against null gives false.
		/// </summary>
		public static void UnityEngine_OcclusionArea_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub with the standard body.
		/// </summary>
		public static void UnityEngine_OcclusionPortal_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. The invoker uses UnityEngine.Object and bool as its type arguments.
		/// </summary>
		public static void UnityEngine_OcclusionPortal_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub with the standard body.
		/// </summary>
		public static void UnityEngine_OcclusionPortal_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. Two nulls give true.
		/// </summary>
		public static void UnityEngine_ParticleSystem_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. A null operand gives false.
		/// </summary>
		public static void UnityEngine_ParticleSystem_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub. Its operands are Object-typed, so the base operator is referenced.
		/// </summary>
		public static void UnityEngine_ParticleSystem_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. It shares its closed invoker type with every other equality and
		/// inequality stub in the class.
		/// </summary>
		public static void UnityEngine_ParticleSystemRenderer_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. It shares its closed invoker type with every other conversion stub.
		/// </summary>
		public static void UnityEngine_ParticleSystemRenderer_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub with the standard body.
		/// </summary>
		public static void UnityEngine_ParticleSystemRenderer_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub for the name shown, resolved against UnityEngine.Object.
		/// </summary>
		public static void UnityEngine_PhysicMaterial_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub for the name shown. A null operand gives false.
		/// </summary>
		public static void UnityEngine_PhysicMaterial_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub. Null against null gives false.
		/// </summary>
		public static void UnityEngine_PhysicMaterial_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub with the standard body.
		/// </summary>
		public static void UnityEngine_PhysicsMaterial2D_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub with the standard body.
		/// </summary>
		public static void UnityEngine_PhysicsMaterial2D_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub with the standard body.
		/// </summary>
		public static void UnityEngine_PhysicsMaterial2D_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. The operands are still the base type, whatever the name carries.
		/// </summary>
		public static void UnityEngine_PhysicsUpdateBehaviour2D_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub with the standard body.
		/// </summary>
		public static void UnityEngine_PhysicsUpdateBehaviour2D_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub with the standard body.
		/// </summary>
		public static void UnityEngine_PhysicsUpdateBehaviour2D_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. Two nulls give true.
		/// </summary>
		public static void UnityEngine_PlatformEffector2D_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub. A null operand gives false.
		/// </summary>
		public static void UnityEngine_PlatformEffector2D_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub with the standard body.
		/// </summary>
		public static void UnityEngine_PlatformEffector2D_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// The name carries a nested namespace, but the operands and invoker match every other
		/// equality stub.
		/// </summary>
		public static void UnityEngine_Playables_PlayableAsset_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub under the same nested name.
		/// </summary>
		public static void UnityEngine_Playables_PlayableAsset_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub under the same nested name.
		/// </summary>
		public static void UnityEngine_Playables_PlayableAsset_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub with the standard body.
		/// </summary>
		public static void UnityEngine_Playables_PlayableDirector_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub with the standard body.
		/// </summary>
		public static void UnityEngine_Playables_PlayableDirector_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub with the standard body.
		/// </summary>
		public static void UnityEngine_Playables_PlayableDirector_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub with the standard body.
		/// </summary>
		public static void UnityEngine_PointEffector2D_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub with the standard body.
		/// </summary>
		public static void UnityEngine_PointEffector2D_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub with the standard body.
		/// </summary>
		public static void UnityEngine_PointEffector2D_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub with the standard body.
		/// </summary>
		public static void UnityEngine_PolygonCollider2D_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub with the standard body.
		/// </summary>
		public static void UnityEngine_PolygonCollider2D_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub with the standard body.
		/// </summary>
		public static void UnityEngine_PolygonCollider2D_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub with the standard body.
		/// </summary>
		public static void UnityEngine_ProceduralMaterial_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Conversion stub with the standard body.
		/// </summary>
		public static void UnityEngine_ProceduralMaterial_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Inequality stub with the standard body.
		/// </summary>
		public static void UnityEngine_ProceduralMaterial_op_Inequality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a != b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// Equality stub. Two null Object operands give true.
		/// </summary>
		public static void UnityEngine_ProceduralTexture_op_Equality()
		{
			UnityEngine.Object a = default(UnityEngine.Object);
			UnityEngine.Object b = default(UnityEngine.Object);

			var result = a == b;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a, b);
			invoker1.Invoke(null);
		}

		/// <summary>
		/// This last conversion stub, like the rest, binds the cast to UnityEngine.Object's
		/// implicit bool operator, which gives false for the null local.
		/// </summary>
		public static void UnityEngine_ProceduralTexture_op_Implicit()
		{
			UnityEngine.Object a = default(UnityEngine.Object);

			var result = (bool)a;

			var invoker1 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker1.Invoke(null, a);
			// The closing single-null Invoke references the short call shape on the two-argument
			// invoker type, as every conversion stub does.
			invoker1.Invoke(null);
		}
	}
}
