/*
 * Asset type whose only data is its own asset name. ID returns the ScriptableObject's name, so
 * renaming the asset changes its ID.
 */
using ZenveVio.Validation;
using UnityEngine;
using AdvancedInspector;

//--------------------------------------------------------------------------------------//

namespace ShipRooms
{
    //--------------------------------------------------------------------------------------//

    [CreateAssetMenu(menuName = "RoomID/RoomID", fileName = "RoomID")]
    [System.Serializable]
    public sealed class RoomID : ScriptableObject
    {
        public string ID
        {
            get
            {
                return name;
            }
        }
    }

    //--------------------------------------------------------------------------------------//
}
