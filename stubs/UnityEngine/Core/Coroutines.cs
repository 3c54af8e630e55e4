// Stand-in for the Unity engine's coroutine types (engine not shipped): Coroutine and the yield instructions that EngineLoop understands.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            None,
            Frame,          // null or anything else: the next frame, after Update
            Seconds,        // WaitForSeconds: scaled time, after Update
            Operation,      // AsyncOperation: when it is done, after Update
            EndOfFrame,
            FixedUpdate,
            Coroutine       // another coroutine: resumed the moment it finishes
        }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        // Nested IEnumerators run inside this coroutine; the top one is stepped.
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_WaitFrame;
        internal int m_WaitTick;
        internal double m_WaitTime;
        internal AsyncOperation m_WaitOperation;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Stepped as a nested IEnumerator: it waits a frame at a time while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    // Unscaled time: the end is fixed the first time it is asked, and cleared when reached so the object can be yielded again.
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_WaitUntilTime = -1.0;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0.0)
                {
                    m_WaitUntilTime = Time.s_Realtime + waitTime;
                }
                bool lWaiting = Time.s_Realtime < m_WaitUntilTime - Time.kEpsilon;
                if (!lWaiting)
                {
                    m_WaitUntilTime = -1.0;
                }
                return lWaiting;
            }
        }
    }
}
