/*
 * Empty screen type that adds no behaviour beyond UIScreen.
 */
using UnityEngine;

public class BoostStartOverlay : UIScreen
{
}
