/*
 * Each flag is 1 shifted left by the same-named LayersEnum value, e.g. Water 4 gives 0x10, so
 * flags combine into a mask.
 */
using System;

[Flags]
public enum LayersFlags
{
	Default = 1,
	TransparentFX = 2,
	Ignore_Raycast = 4,
	Water = 0x10,
	UI = 0x20,
	LockOn = 0x100,
	Projectile = 0x200,
	Track = 0x400,
	Enemy = 0x800,
	Boss = 0x1000,
	Paint = 0x2000,
	Triggers = 0x4000,
	Platforms = 0x8000,
	EnemyTrigger = 0x10000,
	EnemyProjectile = 0x20000,
	Cutscene = 0x80000,
	Player = 0x100000,
	PlayerCollect = 0x200000,
	Reserved = 0x800000,
	Ship = 0x2000000,
	UIFore = 0x4000000,
	Ao = 0x8000000,
	Wind = 0x10000000,
	FFSkybox = 0x20000000,
	Avatar = 0x40000000,
	/// <summary>
	/// Layer 31 sets the int sign bit, so 1 &lt;&lt; 31 reads as int.MinValue.
	/// </summary>
	WorldMap = int.MinValue
}
