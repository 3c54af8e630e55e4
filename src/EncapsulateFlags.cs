/*
 * Bit flags: MeshFilters is 1, Colliders implicitly 2, combinable together.
 */
using System;
using UnityEngine;

[Flags]
public enum EncapsulateFlags
{
	MeshFilters = 1,
	Colliders
}
