/*
 * Room object with separate bean and warp child objects that other code can switch on; nothing
 * here switches them off.
 */
using UnityEngine;

namespace ShipRooms
{
    public class RoomBean : InRoomObject
    {
        [SerializeField]
        private GameObject m_Bean;
        [SerializeField]
        private GameObject m_Warp;

        public void ShowWarp()
        {
            m_Warp.SetActive(true);
        }

        public void ShowBean()
        {
            m_Bean.SetActive(true);
        }
    }
}
