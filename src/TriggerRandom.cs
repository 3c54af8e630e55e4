/*
 * Sends DoTrigger with the given name to up to m_RandomCount distinct objects picked at random,
 * broadcasting to each object's children as well.
 */
using AdvancedInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[AdvancedInspector(true, false)]
public class TriggerRandom : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_TriggerObjects;

    [SerializeField]
    private int m_RandomCount;

    public void DoTrigger(string lName)
    {
        if (m_RandomCount > 0 && m_TriggerObjects.Length > 0)
        {
            List<GameObject> lList = new List<GameObject>(m_TriggerObjects);
            // Picks are removed from the copy, so with 5 objects and a count of 7 each object is
            // triggered once and the loop stops.
            for (int i = 0; i < m_RandomCount && lList.Count > 0; i++)
            {
                int lPosition = UnityEngine.Random.Range(0, lList.Count);
                lList[lPosition].BroadcastMessage("DoTrigger", lName, SendMessageOptions.DontRequireReceiver);
                lList.RemoveAt(lPosition);
            }
        }
    }
}
