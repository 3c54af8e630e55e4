// Stand-in-only hooks for the EvneDor FuzzNet SDK stand-in (server not reachable): tests set a request type's answer and the connection state; a hidden object runs completions on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvneDor
{
    public static class FuzzNetStandIn
    {
        static readonly Dictionary<Type, Action<FuzzNetRequest>> s_Answers = new Dictionary<Type, Action<FuzzNetRequest>>();

        /// <summary>
        /// From now on every sent request of type TRequest is answered on a later frame by fill, which sets the
        /// request's fuzznetResponse (or fuzznetError, or its result fields); fill runs before the request's callback.
        /// </summary>
        public static void SetAnswer<TRequest>(Action<TRequest> fill) where TRequest : FuzzNetRequest
        {
            s_Answers[typeof(TRequest)] = delegate(FuzzNetRequest lRequest) { fill((TRequest)lRequest); };
        }

        /// <summary>Sets the connection state that ConnectivityMonitor.Primary reports; a change raises its event on a later frame.</summary>
        public static void SetConnected(bool connected)
        {
            ConnectivityMonitor.Primary.SetConnected(connected);
        }

        /// <summary>Forgets every answer and puts the connection back down.</summary>
        public static void Reset()
        {
            s_Answers.Clear();
            ConnectivityMonitor.ResetPrimary();
        }

        internal static bool Answer(FuzzNetRequest request)
        {
            Action<FuzzNetRequest> lFill;
            if (!s_Answers.TryGetValue(request.GetType(), out lFill))
            {
                return false;
            }
            request.fuzznetError = null;
            request.fuzznetResponse = null;
            lFill(request);
            return true;
        }

        /// <summary>Runs action on a later frame, from a hidden object's Update.</summary>
        internal static void Later(Action action)
        {
            LaterFrame.Run("FuzzNet (stand-in)", action);
        }
    }
}
