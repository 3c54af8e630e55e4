// Stand-in for Ludiq's reflection invokers (Bolt visual scripting not shipped): call a static method through its MethodInfo.
using System.Reflection;

namespace Ludiq
{
    public abstract class StaticInvokerBase
    {
        protected StaticInvokerBase(MethodInfo methodInfo)
        {
            this.methodInfo = methodInfo;
        }

        public MethodInfo methodInfo { get; private set; }

        // The method is static, so the target is not used; the arguments must match its parameters.
        public object Invoke(object target, params object[] args)
        {
            return methodInfo.Invoke(null, args);
        }
    }

    public sealed class StaticFunctionInvoker<TParam0, TResult> : StaticInvokerBase
    {
        public StaticFunctionInvoker(MethodInfo methodInfo) : base(methodInfo)
        {
        }
    }

    public sealed class StaticFunctionInvoker<TParam0, TParam1, TResult> : StaticInvokerBase
    {
        public StaticFunctionInvoker(MethodInfo methodInfo) : base(methodInfo)
        {
        }
    }
}
