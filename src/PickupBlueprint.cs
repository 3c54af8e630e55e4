/*
 * Blueprint pickup definition that reports one use of its Name to the mission manager, if one
 * exists, before the base pickup handling.
 */
using BrivaRo.PickupManager;
using UnityEngine;

public class PickupBlueprint : FFPickupDefinition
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
