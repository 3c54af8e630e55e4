/*
 * Singleton projectile pool that fires from whichever pool m_ProjectileType selects. SetProjectile
 * chooses that pool by prefab name, and CurrentProjectileName reports it. Each fire call takes an
 * instance, places and aims it, then starts it through ProjectileBase as a straight or homing
 * shot. When the pool is empty nothing fires.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class ProjectileManager : PoolManagerBase<ProjectileManager>
{
    [SerializeField]
    int m_ProjectileType;

    public string CurrentProjectileName
    {
        get
        { 
            return m_PoolPrefab[m_ProjectileType].name;
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    public void SetProjectile(string lName)
    {
        // An unknown name leaves the selection unchanged.
        for (int i = 0; i < m_PoolPrefab.Length; i++)
        {
            if (m_PoolPrefab[i].name == lName)
            {
                m_ProjectileType = i;
                break;
            }
        }
    }


    public void FireProjectile(Vector3 lPosition, Quaternion lDirection, float lSpeed)
    {
        AssetToken lAsset = TakeObject(m_ProjectileType);

        if (lAsset != null)
        {
            // The straight shot sets local position and rotation under the active transform,
            // whereas the homing shot below sets world position.
            lAsset.assetTransform.localPosition  = lPosition;
            lAsset.assetTransform.localRotation = lDirection;

            ProjectileBase lProjectile = lAsset.assetGameObject.GetComponent<ProjectileBase>();
            if (lProjectile != null)
            {
                lProjectile.FireNormal(lSpeed);
            }
        }
    }

    public void FireProjectile(Vector3 lPosition, TargetHandler lEnemy)
    {
        AssetToken lAsset = TakeObject(m_ProjectileType);

        if (lAsset != null)
        {
            lAsset.assetTransform.position = lPosition;

            // Aims at the enemy's transform rather than its lock-on position.
            lAsset.assetTransform.LookAt(lEnemy.transform);

            ProjectileBase lProjectile = lAsset.assetGameObject.GetComponent<ProjectileBase>();
            lProjectile.FireTarget(lEnemy);
        }
    }

    /// <summary>
    /// Filled by ProjectileCannon with its first ProjectileData.
    /// </summary>
    public ProjectileData m_BasicShotReference;
}
