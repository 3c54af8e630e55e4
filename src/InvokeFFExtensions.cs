/*
 * Calls a named method of a MonoBehaviour, with arguments, after a wait in scaled seconds or a
 * number of frames. It does this with a coroutine on that behaviour and finds the method by
 * reflection. Each scheduled call is a Pending entry in a static map keyed by behaviour, so
 * CancelInvokeFF can stop all pending calls of one name. An entry leaves when its call comes due
 * or is cancelled, and an empty list drops its behaviour from the map.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Invoke with arguments: a named method of the behaviour is called by reflection after a number
/// of seconds (scaled time) or frames. CancelInvokeFF stops the pending calls of that name.
/// </summary>
public static class InvokeFFExtensions
{
    class Pending
    {
        public string m_Name;
        public Coroutine m_Routine;
    }

    static Dictionary<MonoBehaviour, List<Pending>> s_Pending = new Dictionary<MonoBehaviour, List<Pending>>();

    public static void InvokeFF(this MonoBehaviour lBehaviour, string lMethodName, float lSeconds, params object[] lArgs)
    {
        Pending lPending = Track(lBehaviour, lMethodName);
        // Track comes first so the entry exists when the coroutine begins; m_Routine is set once
        // StartCoroutine returns.
        lPending.m_Routine = lBehaviour.StartCoroutine(Call(lBehaviour, lPending, new WaitForSeconds(lSeconds), 0, lArgs));
    }

    public static void InvokeFrameFF(this MonoBehaviour lBehaviour, string lMethodName, int lFrames, params object[] lArgs)
    {
        Pending lPending = Track(lBehaviour, lMethodName);
        // With zero frames Call never yields, so the method runs and the entry is removed inside
        // StartCoroutine itself.
        lPending.m_Routine = lBehaviour.StartCoroutine(Call(lBehaviour, lPending, null, lFrames, lArgs));
    }

    public static void CancelInvokeFF(this MonoBehaviour lBehaviour, string lMethodName)
    {
        List<Pending> lList;
        if (s_Pending.TryGetValue(lBehaviour, out lList))
        {
            // FindAll takes a copy of the matches, because Untrack removes from this same list
            // while the loop runs.
            foreach (Pending lPending in lList.FindAll(p => p.m_Name == lMethodName))
            {
                lBehaviour.StopCoroutine(lPending.m_Routine);
                Untrack(lBehaviour, lPending);
            }
        }
    }

    static Pending Track(MonoBehaviour lBehaviour, string lMethodName)
    {
        List<Pending> lList;
        if (!s_Pending.TryGetValue(lBehaviour, out lList))
        {
            s_Pending[lBehaviour] = lList = new List<Pending>();
        }
        Pending lPending = new Pending { m_Name = lMethodName };
        lList.Add(lPending);
        return lPending;
    }

    static void Untrack(MonoBehaviour lBehaviour, Pending lPending)
    {
        List<Pending> lList;
        if (s_Pending.TryGetValue(lBehaviour, out lList) && lList.Remove(lPending) && lList.Count == 0)
        {
            s_Pending.Remove(lBehaviour);
        }
    }

    static IEnumerator Call(MonoBehaviour lBehaviour, Pending lPending, WaitForSeconds lWait, int lFrames, object[] lArgs)
    {
        if (lWait != null)
        {
            yield return lWait;
        }
        for (int l = 0; l < lFrames; l++)
        {
            yield return null;
        }

        // Removed before the lookup, so the entry is gone even when the method is missing or
        // throws.
        Untrack(lBehaviour, lPending);

        // Matched by name and parameter count only, so among overloads of that count the first
        // found on the most derived type wins.
        MethodInfo lMethod = FindMethod(lBehaviour.GetType(), lPending.m_Name, lArgs == null ? 0 : lArgs.Length);
        if (lMethod == null)
        {
            Debug.LogError(string.Format("InvokeFF: {0} has no method {1}", lBehaviour.GetType().Name, lPending.m_Name));
            yield break;
        }
        lMethod.Invoke(lBehaviour, lArgs == null || lArgs.Length == 0 ? null : lArgs);
    }

    static MethodInfo FindMethod(System.Type lType, string lMethodName, int lArgCount)
    {
        for (; lType != null; lType = lType.BaseType)
        {
            foreach (MethodInfo lMethod in lType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (lMethod.Name == lMethodName && lMethod.GetParameters().Length == lArgCount)
                {
                    return lMethod;
                }
            }
        }
        return null;
    }
}
