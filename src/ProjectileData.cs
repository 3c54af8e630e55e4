/*
 * Serializable per-projectile settings: lock-on sphere radius and reach, cooldown between shots,
 * starting ammo, and whether ammo is unlimited. ToString gives the name ProjectileCannon matches
 * against the manager's prefab name, or "(No Name)" when the name is blank.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
[System.Serializable]
[Expandable]
public class ProjectileData
{
    [SerializeField]
    string m_Name = string.Empty;
    [SerializeField]
    float m_LockonRadius = .5f;
    [SerializeField]
    float m_LockonDistance;
    [SerializeField]
    public float m_CoolDown = 0.5f;
    [SerializeField]
    int m_Ammo = 20;
    [SerializeField]
    bool m_UnlimitedAmmo;

    public float LockonDistance
    {
        get{ return m_LockonDistance; }
    }
    public float LockonRadius
    {
        get { return m_LockonRadius; }
    }
    public float CoolDown
    {
        get { return m_CoolDown; }
    }
    public int Ammo
    {
        get { return m_Ammo; }
    }
    public bool UnlimitedAmmo
    {
        get { return m_UnlimitedAmmo; }
    }

    public override string ToString()
    {
        if(string.IsNullOrEmpty(m_Name))
        {
            return "(No Name)";
        }
        return m_Name;
    }

    /// <summary>
    /// Changes the cooldown that ProjectileCannon reads on its next shoot check.
    /// </summary>
    public void SetCooldown(float lCooldown)
    {
        m_CoolDown = lCooldown;
    }
}
