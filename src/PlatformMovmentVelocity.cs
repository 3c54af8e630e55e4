/*
 * Moves a platform every frame in one of two modes. Without player sync, it adds a per-second
 * position velocity and spins by a per-second rotation velocity, but only while untriggered or
 * while its trigger is active. With player sync, it slides the platform along its own backward
 * axis by the player's z distance from the platform's start point. Init records that start point
 * and places the platform before calling base.Init.
 */
using UnityEngine;

using AdvancedInspector;

[System.Serializable]
[ExpandableAttribute(true)]
[AdvancedInspector(true)]
public class PlatformMovmentVelocity : PlatformMovmentBase
{
    public bool m_PlayerSync;

    [Inspect("PlayerSync", false)]
    public Vector3 m_PositionVelocity;

    public Vector3 m_RotationVelocity;

    private Vector3 m_Rotation;

    [Inspect("PlayerSync", true)]
    public float m_SpeedMultiplier = 1f;

    public override void Init()
    {
        // Setup is skipped once m_Init is set, so a repeated Init keeps the first recorded start
        // position.
        if (m_Init == false)
        {
            m_Rotation = transform.localRotation.eulerAngles;

            if (m_PlayerSync)
            {
                m_ObjectStartPos = transform.position;
                PlayerSyncPosition();
            }
        }
        base.Init();
    }

    private void Update()
    {
        if (m_Init)
        {
            if (m_PlayerSync)
            {
                PlayerSyncPosition();
            }
            else if (m_Triggered == false || (m_Triggered && m_TriggerActive))
            {
                // Rotate works in the platform's own space by default, so the spin follows its
                // local axes.
                transform.position = transform.position + m_PositionVelocity * Time.deltaTime;

                transform.Rotate(m_RotationVelocity * Time.deltaTime);
            }
        }
    }

    private void PlayerSyncPosition()
    {
        // Example: start z 50, player z 40 and multiplier 1 give a depth of 10, so the platform
        // sits 10 units from its start along -forward. The offset shrinks to zero as the player
        // reaches the start z.
        var lDepth = (m_ObjectStartPos.z - SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position.z) * m_SpeedMultiplier;
        transform.position = m_ObjectStartPos + (-transform.forward * lDepth);
    }

    /// <summary>
    /// Its name is the string passed to the Inspect attributes on the velocity and multiplier
    /// fields.
    /// </summary>
    private bool PlayerSync()
    {
        return m_PlayerSync;
    }
}
