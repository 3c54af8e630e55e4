/*
 * Base for boost components. Subclasses supply PrefKey, and the lock state and owned quantity are
 * stored in User settings under PrefKey plus "Locked" and "Quantity", written through the cloud
 * setters. Whether a boost is active is kept in memory only. Name and description are looked up in
 * LocalisationManager on each read.
 */
using ZenveVio;

using UnityEngine;

public abstract class BoostBase : MonoBehaviour
{
    [SerializeField]
    private string m_BoostName;

    [SerializeField]
    private string m_BoostDescription;

    [SerializeField]
    private Sprite m_BoostSprite;

    private bool m_BoostActive;

    public bool BoostActive
    {
        get
        {
            return m_BoostActive;
        }
    }

    public Sprite BoostSprite
    {
        get
        {
            return m_BoostSprite;
        }
    }

    public string BoostName
    {
        get
        {
            return Singleton<LocalisationManager>.Instance.GetLocalisation( m_BoostName );
        }
    }

    public string BoostDescription
    {
        get
        {
            return Singleton<LocalisationManager>.Instance.GetLocalisation( m_BoostDescription );
        }
    }

    public bool IsLocked()
    {
        bool boostLocked;

        // No stored value means locked. For a PrefKey of "Magnet", the key read is "MagnetLocked".
        if( User.Instance.GetSetting( PrefKey + "Locked", out boostLocked ) )
        {
            return boostLocked;
        }

        // Default is locked
        return true;
    }

    public void UnlockBoost()
    {
        User.Instance.SetSettingCloud( PrefKey + "Locked", false );
    }

    public void LockBoost()
    {
        User.Instance.SetSettingCloud( PrefKey + "Locked", true );
    }

    public void ToggleBoost( bool lShouldBeActive )
    {
        m_BoostActive = lShouldBeActive;
    }

    public int GetBoostQuantity()
    {
        int boostQuantity;
        // The success result of GetSetting is ignored, so the quantity is whatever the out
        // parameter holds.
        User.Instance.GetSetting( PrefKey + "Quantity", out boostQuantity );
        return boostQuantity;
    }

    public void IncreaseBoostQuantity()
    {
        User.Instance.IncrementSettingCloud( PrefKey + "Quantity", 1 );
    }

    public void DecreaseBoostQuantity()
    {
        User.Instance.DecrementSettingCloud( PrefKey + "Quantity", 1 );
    }

    protected abstract string PrefKey
    {
        get;
    }
}
