/*
 * Plays the "Unlock" clip on its serialized Animation when a sector is unlocked.
 */
using UnityEngine;

public class SectorLockPrefab : MonoBehaviour
{
    [SerializeField]
    private Animation m_TokenAnimation;

    public void PlayUnlockAnimation()
    {
        m_TokenAnimation.Play("Unlock");
    }
}
