using System;
using UnityEngine;

namespace ZenveVio
{
    /// <summary>
    /// Sends a call to receivers the caller does not hold: every component of a type on a
    /// transform and below it.
    /// </summary>
    public static class UnknowReceiverExtension
    {
        /// <summary>
        /// Calls the action once for each T on the transform or its descendants, in hierarchy
        /// order; objects that are inactive are skipped unless lIncludeInactive is set.
        /// </summary>
        public static void UnknownReceiver<T>(this Transform lTransform, Action<T> lAction, bool lIncludeInactive = false)
        {
            T[] lReceivers = lTransform.GetComponentsInChildren<T>(lIncludeInactive);
            for (int l = 0; l < lReceivers.Length; l++)
            {
                lAction(lReceivers[l]);
            }
        }
    }
}
