/*
 * Fires projectiles when the player controller reports a shoot action, enforcing a cooldown and a
 * per-outfit ammo count. On level start it picks the ProjectileData whose name matches
 * ProjectileManager's current prefab. It then loads the outfit's saved ammo, falling back to that
 * data's default. Checkpoints snapshot the ammo and revive restores it; death, level complete or
 * exit save it to cloud settings. Each shot sphere-casts along the firing direction and fires a
 * homing shot at any lock-on target hit, otherwise a straight shot.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class ProjectileCannon : MonoBehaviour
{
    [SerializeField]
    ProjectileData[] m_ProjectileData;

    float m_LastTime;
    ProjectileData m_CurrentProjectileData;

    int m_CurrentAmmo;
    int m_CheckpointAmmo;

    // Use this for initialization
    void Start()
    {
        PlayerController.Instance.CharacterActionCallback += ActionCallback;
        // Publishes the first entry as the manager's basic shot, so the array needs at least one
        // element.
        ProjectileManager.Instance.m_BasicShotReference = m_ProjectileData[0];
    }



    void ActionCallback(PlayerController.eAction lAction)
    {
        switch (lAction)
        {
            case PlayerController.eAction.StartLevel:
                {
                    // When no entry's name matches, the current selection is left unchanged.
                    SetProjectile(ProjectileManager.Instance.CurrentProjectileName);

                    // The key is built from the outfit, so each outfit keeps its own ammo count.
                    string lName = string.Format("ammo_{0}", CharacterManager.Instance.CurrentOutfit);
                    if(!User.Instance.GetSetting(lName, out m_CurrentAmmo))
                    {
                        m_CurrentAmmo = m_CurrentProjectileData.Ammo;
                    }
                    // The checkpoint snapshot starts at the loaded amount, so a revive before any
                    // checkpoint restores the level-start ammo.
                    m_CheckpointAmmo = m_CurrentAmmo;
                    m_LastTime = 0;
                }break;
            case PlayerController.eAction.Shoot:
                {
                    // Example: with CoolDown 0.5 and the last shot at 3.2 s, the next shot is
                    // allowed from 3.7 s. Level start resets m_LastTime to 0.
                    if(Time.timeSinceLevelLoad - m_LastTime >= m_CurrentProjectileData.CoolDown)
                    {
                        if(m_CurrentAmmo > 0 || m_CurrentProjectileData.UnlimitedAmmo)
                        {
                            // Unlimited ammo fires even at zero and never decrements the count.
                            if(!m_CurrentProjectileData.UnlimitedAmmo)
                            {
                                m_CurrentAmmo--;
                            }
                            m_LastTime = Time.timeSinceLevelLoad;
                            FireCannon();
                        }
                    }
                }break;
            case PlayerController.eAction.Revive:
                {
                    m_CurrentAmmo = m_CheckpointAmmo;
                }break;
            case PlayerController.eAction.Checkpoint:
                {
                    m_CheckpointAmmo = m_CurrentAmmo;
                }break;
            case PlayerController.eAction.Death:
            case PlayerController.eAction.LevelComplete:
            case PlayerController.eAction.LevelExit:
                {
                    string lName = string.Format("ammo_{0}", CharacterManager.Instance.CurrentOutfit);
                    User.Instance.SetSettingCloud(lName, m_CurrentAmmo);
                }break;
        }
    }

    [Inspect]
    void FireCannon()
    {
        TargetHandler lEnemy = UpdateLockOn();

        if(lEnemy != null)
        {
            ProjectileManager.Instance.FireProjectile(transform.position, lEnemy);
        }
        else
        {
            ProjectileManager.Instance.FireProjectile(transform.position, GetFireRotation(), PlayerController.Instance.CurrentVelocity);
        }
    }

    void SetProjectile(string lName)
    {
        for(int i = 0; i < m_ProjectileData.Length; i++)
        {
            if(m_ProjectileData[i].ToString() == lName)
            {
                m_CurrentProjectileData = m_ProjectileData[i];
                break;
            }
        }
    }

    TargetHandler UpdateLockOn()
    {
        RaycastHit lHit;

        // Only platform, track and lock-on layers are cast against, so a platform in the way stops
        // the cast before a lock-on behind it. The hit object also needs a LockOnHandler.
        if (Physics.SphereCast(transform.position, m_CurrentProjectileData.LockonRadius, GetFireForward(), out lHit, m_CurrentProjectileData.LockonDistance, (int)(LayersFlags.Platforms | LayersFlags.Track | LayersFlags.LockOn)))
        {
            LockOnHandler lLockOn = lHit.collider.gameObject.GetComponent<LockOnHandler>();
            if (lLockOn != null)
            {
                return lLockOn.Target();
            }
        }
        return null;
    }

    TargetHandler UpdateLockOnTarget(GameObject lGo)
    {
       TargetHandler lTarget = lGo.GetComponent<TargetHandler>();
       if( lTarget != null)
       {
           return lTarget;
       }
       return null;
    }

    Vector3 GetFireForward()
    {
        return GetFireRotation() * Vector3.forward;
    }

    Quaternion GetFireRotation()
    {
        // Uses the main camera's yaw and roll with the cannon's own pitch; for example, camera
        // (10, 90, 0) with cannon pitch 5 gives (5, 90, 0).
        Vector3 lAngles = Camera.main.transform.rotation.eulerAngles;
        lAngles.x = transform.rotation.eulerAngles.x;

        return Quaternion.Euler(lAngles);
    }
}
