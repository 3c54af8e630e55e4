/// <summary>
/// Names layer numbers from 0 to 31 by explicit value; numbers 3, 6, 7, 18, 22 and 24 have no name
/// here.
/// </summary>
public enum LayersEnum
{
	Default = 0,
	TransparentFX = 1,
	Ignore_Raycast = 2,
	Water = 4,
	UI = 5,
	LockOn = 8,
	Projectile = 9,
	Track = 10,
	Enemy = 11,
	Boss = 12,
	Paint = 13,
	Triggers = 14,
	Platforms = 15,
	EnemyTrigger = 16,
	EnemyProjectile = 17,
	Cutscene = 19,
	Player = 20,
	PlayerCollect = 21,
	Reserved = 23,
	Ship = 25,
	UIFore = 26,
	Ao = 27,
	Wind = 28,
	FFSkybox = 29,
	Avatar = 30,
	WorldMap = 31
}
