// What the replicator pod's animator controller does (no controllers ship): the triggers the ReplicatorMachine sets move
// the pod between the states it waits for. It starts empty ("Inactive_Idle"); "ShowItem" drops an item in ("Active_Idle"),
// "OpenPod" opens it, "ClosePod" closes it on the item ("Active_Idle 1"), "ItemBought" empties it again. Each transition
// uses its trigger up, as the controller's do.
using System.Collections;
using ShipRooms;
using UnityEngine;

public class Pod : MonoBehaviour
{
    static readonly string[,] kTransitions = { { "ShowItem", "Active_Idle" }, { "OpenPod", "Open" }, { "ClosePod", "Active_Idle 1" }, { "ItemBought", "Inactive_Idle" } };

    public Animator m_Animator;

    /// <summary>Gives the machine its pod: an animator on a child, run by this controller.</summary>
    public static ReplicatorMachine Add(ReplicatorMachine lMachine)
    {
        Pod lPod = Build.Child<Pod>(lMachine, "Pod");
        lPod.m_Animator = Build.Add<Animator>(lPod.gameObject);
        lPod.m_Animator.Play("Inactive_Idle");
        return Build.Set(lMachine, "m_ReplicatorAnimation", lPod.m_Animator);
    }

    void Update()
    {
        IDictionary lTriggers = (IDictionary)Build.Get(m_Animator, "m_Bools");
        for (int i = 0; i < kTransitions.GetLength(0); i++)
        {
            if (m_Animator.GetBool(kTransitions[i, 0]))
            {
                lTriggers.Remove(kTransitions[i, 0]);
                m_Animator.Play(kTransitions[i, 1]);
            }
        }
    }
}
