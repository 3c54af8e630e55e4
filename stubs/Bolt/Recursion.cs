// Stand-in for Ludiq's Recursion (Bolt visual scripting not shipped): tracks the value outputs being computed so a cycle is reported.
using System;
using System.Collections.Generic;
using Bolt;

namespace Ludiq
{
    public sealed class Recursion
    {
        [ThreadStatic]
        private static Recursion s_Current;

        private readonly HashSet<ValueOutput> m_Entered = new HashSet<ValueOutput>();

        internal static object Evaluate(ValueOutput output, Func<Recursion, object> getter)
        {
            bool lOutermost = s_Current == null;
            if (lOutermost)
            {
                s_Current = new Recursion();
            }
            Recursion lRecursion = s_Current;
            try
            {
                if (!lRecursion.m_Entered.Add(output))
                {
                    throw new InvalidOperationException("Infinite recursion: value output '" + output.key + "' of " + output.unit.GetType().Name + " depends on itself.");
                }
                try
                {
                    return getter(lRecursion);
                }
                finally
                {
                    lRecursion.m_Entered.Remove(output);
                }
            }
            finally
            {
                if (lOutermost)
                {
                    s_Current = null;
                }
            }
        }
    }
}
