using UnityEngine;

/// <summary>
/// Names of parent bones the child mesh is skinned to.
/// </summary>
public class OutfitItem : MonoBehaviour
{
    // Parent bones that child mesh uses
    public string[] bones;
}
