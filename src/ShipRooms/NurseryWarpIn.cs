/*
 * Extends the doodle-bean child toggling with warp-in particles. After the base class shows or
 * hides the children, every effect in m_WarpInEffects is played under the same bean threshold, so
 * the effects only play when the children are shown.
 */
using UnityEngine;

namespace ShipRooms
{
    //--------------------------------------------------------------------------------------//

    public class NurseryWarpIn : ShipDoodleBeanActivator
    {
        [SerializeField] private ParticleSystem[] m_WarpInEffects;

        //--------------------------------------------------------------------------------------//
     
        public override void ActivateChildObjects()
        {
            base.ActivateChildObjects();

            if (SingletonMonoBehaviour<User>.Instance.PlayersCurrentDoodleBeans >= m_DoodleBeansToShow)
            {
                for (int i = 0; i < m_WarpInEffects.Length; i++)
                {
                    m_WarpInEffects[i].Play();
                }
            }
        }
    }

    //--------------------------------------------------------------------------------------//
}
