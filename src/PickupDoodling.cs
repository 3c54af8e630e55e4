/*
 * Doodling pickup definition that reports one use of its Name to the mission manager, if present,
 * then runs the base pickup handling.
 */
using BrivaRo.PickupManager;
using UnityEngine;

public class PickupDoodling : FFPickupDefinition
{
    public override void OnPickup(bool lPlayEffect)
    {
        // Tell the mission manager
        if (SingletonMonoBehaviour<MissionManager>.Instance != null)
        {
            SingletonMonoBehaviour<MissionManager>.Instance.UsedPickup(Name, 1);
        }

        base.OnPickup(lPlayEffect);
    }
}
