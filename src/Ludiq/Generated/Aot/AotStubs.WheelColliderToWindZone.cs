/*
 * Stubs call the bool conversion and the == and != operators that WheelCollider, WheelJoint2D and
 * WindZone inherit from UnityEngine.Object. Each stub calls the operator directly and also through
 * a StaticFunctionInvoker whose type arguments match that operator. Writing these calls out as
 * plain code gives ahead-of-time platforms, which cannot create generic code at run time, concrete
 * code for each closed invoker type. The methods share no state and need no particular call order.
 */
namespace Ludiq.Generated.Aot
{
	public partial class AotStubs
	{
		public static void UnityEngine_WheelCollider_op_Implicit()
		{
			// The default of the reference type UnityEngine.Object is null, so every operand in
			// these stubs is null.
			var arg0 = default(UnityEngine.Object);
			// Unity's Object-to-bool conversion gives false for a null or destroyed object, so
			// with a null operand this evaluates to false.
			bool result = (bool)arg0;

			// The type arguments follow the operator's shape: the operand type or types first,
			// then the bool result last.
			var invoker0 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker0.Invoke(null, arg0);
			invoker0.Invoke(null);
		}

		public static void UnityEngine_WheelCollider_op_Inequality()
		{
			var arg0 = default(UnityEngine.Object);
			var arg1 = default(UnityEngine.Object);
			// With two null operands, Unity's != gives false here, and the == in the equality
			// stubs gives true for the same pair.
			bool result = (arg0 != arg1);

			var invoker0 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker0.Invoke(null, arg0, arg1);
			invoker0.Invoke(null);
		}

		public static void UnityEngine_WheelJoint2D_op_Equality()
		{
			var arg0 = default(UnityEngine.Object);
			var arg1 = default(UnityEngine.Object);
			bool result = (arg0 == arg1);

			var invoker0 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker0.Invoke(null, arg0, arg1);
			invoker0.Invoke(null);
		}

		public static void UnityEngine_WheelJoint2D_op_Implicit()
		{
			var arg0 = default(UnityEngine.Object);
			bool result = (bool)arg0;

			var invoker0 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker0.Invoke(null, arg0);
			invoker0.Invoke(null);
		}

		public static void UnityEngine_WheelJoint2D_op_Inequality()
		{
			var arg0 = default(UnityEngine.Object);
			var arg1 = default(UnityEngine.Object);
			bool result = (arg0 != arg1);

			var invoker0 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker0.Invoke(null, arg0, arg1);
			invoker0.Invoke(null);
		}

		public static void UnityEngine_WindZone_op_Equality()
		{
			var arg0 = default(UnityEngine.Object);
			var arg1 = default(UnityEngine.Object);
			bool result = (arg0 == arg1);

			var invoker0 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker0.Invoke(null, arg0, arg1);
			invoker0.Invoke(null);
		}

		public static void UnityEngine_WindZone_op_Implicit()
		{
			var arg0 = default(UnityEngine.Object);
			bool result = (bool)arg0;

			var invoker0 = new StaticFunctionInvoker<UnityEngine.Object, bool>(null);
			invoker0.Invoke(null, arg0);
			invoker0.Invoke(null);
		}

		public static void UnityEngine_WindZone_op_Inequality()
		{
			var arg0 = default(UnityEngine.Object);
			var arg1 = default(UnityEngine.Object);
			bool result = (arg0 != arg1);

			var invoker0 = new StaticFunctionInvoker<UnityEngine.Object, UnityEngine.Object, bool>(null);
			invoker0.Invoke(null, arg0, arg1);
			invoker0.Invoke(null);
		}
	}
}
