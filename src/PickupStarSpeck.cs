/*
 * Star speck pickup definition that only passes pickups on to the base handling.
 */
using BrivaRo.PickupManager;

public class PickupStarSpeck : FFPickupDefinition
{
    public override void OnPickup(bool lPlayEffect)
    {
        base.OnPickup(lPlayEffect);
    }
}
