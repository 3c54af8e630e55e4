/// <summary>
/// Projectile abilities numbered 0 to 3, with All as 0.
/// </summary>
public enum eProjectileAbility
{
	All,
	Normal,
	Fire,
	Astro
}
