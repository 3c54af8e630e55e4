using UnityEngine;
using AdvancedInspector;


/// <summary>
/// Behavoir controller for a (boost) lock-on target within the game.
/// </summary>
[AdvancedInspector]
public class LockOnHandler : MonoBehaviour
{
    [SerializeField] private TargetHandler m_TargetHandler;
    /// <summary>
    /// Locks the target onto this transform before returning it. The result may be null.
    /// </summary>
    public TargetHandler Target()
    {
        if (m_TargetHandler != null)
        {
            m_TargetHandler.LockOn(transform);
        }
        return m_TargetHandler;
    }
}
