using System;
using UnityEngine;

namespace BrivaRo.PickupManager
{
    /// <summary>
    /// One value level of a pickup type. A value of 0 marks an indexed collectable that counts once;
    /// any other value is the amount the pickup adds (see CollectableStore.Collect).
    /// </summary>
    [Serializable]
    public class FFPickupUpgradeLevel
    {
        public int m_Value;
    }

    /// <summary>
    /// The data of one pickup type (coin, star, resource...), shared by every model of that type.
    /// Name is the asset's name, which the game matches against eCollectableStoreType and mission
    /// parameters, e.g. "Coin" or "DoodleBean".
    /// </summary>
    public class FFPickupDefinition : ScriptableObject
    {
        [SerializeField]
        FFPickupUpgradeLevel[] m_UpgradeLevels = new FFPickupUpgradeLevel[0];
        [SerializeField]
        int m_CurrentUpgradeLevel = 0;

        static readonly FFPickupUpgradeLevel s_NoUpgradeLevel = new FFPickupUpgradeLevel();

        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// The level at the current index, clamped to the levels there are; a type with no levels
        /// answers a level of value 0.
        /// </summary>
        public FFPickupUpgradeLevel GetCurrentUpgradeLevel()
        {
            if (m_UpgradeLevels == null || m_UpgradeLevels.Length == 0)
            {
                return s_NoUpgradeLevel;
            }

            int lIndex = Mathf.Clamp(m_CurrentUpgradeLevel, 0, m_UpgradeLevels.Length - 1);
            return m_UpgradeLevels[lIndex] ?? s_NoUpgradeLevel;
        }

        /// <summary>
        /// Called once for every model of this type that is picked up. The base holds no effect of
        /// its own; the subclasses report the pickup to the missions.
        /// </summary>
        public virtual void OnPickup(bool lPlayEffect)
        {
        }
    }
}
