/*
 * Shows or hides all direct children of this object depending on whether the player's doodle-bean
 * count reaches m_DoodleBeansToShow. The children start hidden in Awake and only change when
 * ActivateChildObjects is called.
 */
using UnityEngine;

namespace ShipRooms
{
    //--------------------------------------------------------------------------------------//

    public class ShipDoodleBeanActivator : InRoomObject
    {
        [SerializeField]
        protected int m_DoodleBeansToShow;

        //--------------------------------------------------------------------------------------//

        void Awake()
        {
            foreach (Transform lChild in transform)
            {
                lChild.gameObject.SetActive(false);
            }
        }

        //--------------------------------------------------------------------------------------//
        
        public virtual void ActivateChildObjects()
        {
            // The threshold is inclusive: with m_DoodleBeansToShow at 10, a player holding 10
            // beans sees the children and one holding 9 does not.
            if (SingletonMonoBehaviour<User>.Instance.PlayersCurrentDoodleBeans >= m_DoodleBeansToShow)
            {
                foreach (Transform lChild in transform)
                {
                    lChild.gameObject.SetActive(true);
                }
            }
            else
            {
                foreach (Transform lChild in transform)
                {
                    lChild.gameObject.SetActive(false);
                }
            }
        }

        //--------------------------------------------------------------------------------------//
    }
}
