/*
 * Projectile with no behaviour beyond ProjectileBase.
 */
using UnityEngine;

public class ProjectileShot : ProjectileBase 
{
}
