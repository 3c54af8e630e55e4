/*
 * Resource pickup definition that tells the mission manager, if present, that its Name was used
 * once, then runs the base pickup handling.
 */
using BrivaRo.PickupManager;
using UnityEngine;

public class PickupResource2 : FFPickupDefinition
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
