/*
 * An asset holding a single height offset value.
 */
using UnityEngine;

public class SnapRule : ScriptableObject
{
    public float HeightOffset;
}
