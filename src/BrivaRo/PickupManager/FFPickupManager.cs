using System.Collections.Generic;
using UnityEngine;

namespace BrivaRo.PickupManager
{
    /// <summary>
    /// Holds the pickup models that are live in the level (they register themselves while enabled)
    /// and, each frame unless paused, updates them and hands to the player those it reaches.
    /// </summary>
    public class FFPickupManager : MonoBehaviour
    {
        List<FFPickupModel> m_Pickups = new List<FFPickupModel>();
        List<FFPickupModel> m_FramePickups = new List<FFPickupModel>();
        bool m_Paused;

        public void CollectionRegisterPickup(FFPickupModel lPickup)
        {
            if (lPickup != null && !m_Pickups.Contains(lPickup))
            {
                m_Pickups.Add(lPickup);
            }
        }

        public void CollectionReleasePickup(FFPickupModel lPickup)
        {
            m_Pickups.Remove(lPickup);
        }

        /// <summary>
        /// While paused no pickup is updated or collected; the registered ones are kept.
        /// </summary>
        public void PausePickups(bool lPause)
        {
            m_Paused = lPause;
        }

        /// <summary>
        /// Drops the registered pickups that are gone (destroyed with their level) or inactive. The
        /// star, star speck and doodling models never release themselves, so this keeps the
        /// collection to the live level.
        /// </summary>
        public void ClearPickups()
        {
            m_Pickups.RemoveAll(lPickup => lPickup == null || !lPickup.isActiveAndEnabled);
        }

        /// <summary>
        /// Readies the pickups of a freshly built track: the stale ones are dropped and collection
        /// resumes after the pause of the last run's end.
        /// </summary>
        public void PreparePickups()
        {
            ClearPickups();
            m_Paused = false;
        }

        /// <summary>
        /// Runs after the player and the attracted pickups have moved this frame. A pickup is taken
        /// when it can be picked up and the player's model is within its pickup radius.
        /// </summary>
        void LateUpdate()
        {
            if (m_Paused)
            {
                return;
            }

            PlayerController lPlayer = SingletonMonoBehaviour<PlayerController>.Instance;
            bool lHasPlayer = lPlayer != null && lPlayer.ModelTransform != null;
            Vector3 lPlayerPosition = lHasPlayer ? lPlayer.ModelTransform.position : Vector3.zero;

            // Picking up deactivates a model, which releases it, so the loop runs over a copy.
            m_FramePickups.Clear();
            m_FramePickups.AddRange(m_Pickups);
            for (int lIndex = 0; lIndex < m_FramePickups.Count; lIndex++)
            {
                FFPickupModel lPickup = m_FramePickups[lIndex];
                if (lPickup == null || !lPickup.isActiveAndEnabled)
                {
                    continue;
                }

                lPickup.OnPickupUpdate();

                if (lHasPlayer && lPickup.CanPickup())
                {
                    float lRadius = lPickup.PickupRadius;
                    if (lPickup.SqrDistanceTo(lPlayerPosition) <= lRadius * lRadius)
                    {
                        lPickup.OnPickup();
                    }
                }
            }
            m_FramePickups.Clear();
        }
    }
}
