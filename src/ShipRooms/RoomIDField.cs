#pragma warning disable 0649

using System;
using ZenveVio.Validation;
using ZenveVio.FullSerializer;
using UnityEngine;
using AdvancedInspector;

//--------------------------------------------------------------------------------------//

namespace ShipRooms
{
    //--------------------------------------------------------------------------------------//

    [ZenveVio.FullSerializer.fsObject("RoomIDField.v1")]
    [System.Serializable]
    public class RoomIDField : IValidatable
    {
        [SerializeField]
        [NotNull]
        private string m_Guid;
        
        //--------------------------------------------------------------------------------------//

        public RoomIDField()
        {
            m_Guid = null;
        }

        //--------------------------------------------------------------------------------------//

        public RoomID RoomID
        {
            get
            {
                return RoomIDTable.RoomID(m_Guid);
            }
        }

        //--------------------------------------------------------------------------------------//

        public string Guid
        {
            get
            {
                return m_Guid;
            }
        }

        //--------------------------------------------------------------------------------------//

        public void Validate(ValidationResultBuilder lResult)
        {
            // Does nothing if the result is already invalid; otherwise a failed lookup adds
            // exactly one error naming the guid.
            if (!lResult.Valid)
            {
                return;
            }

            var lRoomID = RoomIDTable.RoomID(m_Guid);
            if (lRoomID == null)
            {
                lResult.LogError(string.Format("[RoomIDField] Object with guid {0} could not be found in room ID table.", m_Guid));
            }
        }

        //--------------------------------------------------------------------------------------//
    }

    //--------------------------------------------------------------------------------------//
}
