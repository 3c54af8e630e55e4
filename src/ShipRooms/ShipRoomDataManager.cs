/*
 * Gives read access to ship room records held in the inherited m_Cache: by position through the
 * indexer, by RoomID through a scan, and by enumeration. The generic and non-generic enumeration
 * paths share one implementation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ZenveVio.Validation;
using EvneDor.StaticDataAPI.StaticDataCache;
using FuzzyNet.StaticDataAPI.Collections;

//--------------------------------------------------------------------------------------//

namespace ShipRooms
{
    //--------------------------------------------------------------------------------------//

    [CreateAssetMenu(menuName = "Controllers/Ship Room Data Manager", fileName = "ShipRoomDataManager")]
    [AdvancedInspector.AdvancedInspector(true)]
    public class ShipRoomDataManager : StaticDataManagerBase<ShipRoomDataManager, ShipRoomDataCache>, IEnumerable<ShipRoomData>
    {
        protected override string Collection
        {
            // Fixed name returned through this override of the base class's Collection property.
            get { return "meta.StaticData_ShipRoomDataManager"; }
        }

        public ShipRoomData this[int lIndex]
        {
            // Passes the index straight to the cache, so out-of-range handling is whatever the
            // cache's indexer does.
            get { return m_Cache[lIndex]; }
        }

        /// <summary>
        /// Matches with ==, so equality follows RoomID's operator, and each call scans the cache
        /// from the start.
        /// </summary>
        public ShipRoomData GetRoomByID(RoomID lRoomID)
        {
            // A null ID returns null instead of searching.
            if (lRoomID == null) {
                return null;
            }

            // Null when no room has the ID; validated data has at most one match.
            return m_Cache.Where(lRoom => lRoom.RoomID == lRoomID).FirstOrDefault();
        }

        //--------------------------------------------------------------------------------------//

        public IEnumerator<ShipRoomData> GetEnumerator()
        {
            if (m_Cache == null)
            {
                // A null cache gives an enumerator that yields nothing instead of throwing.
                return new ShipRoomDataCache.ShipRoomDataCacheEnum(null);
            }

            return m_Cache.GetEnumerator();
        }

        //--------------------------------------------------------------------------------------//

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Non-generic callers get the same empty enumeration for a null cache as the generic
            // path.
            return GetEnumerator();
        }

        //--------------------------------------------------------------------------------------//
    }

    //--------------------------------------------------------------------------------------//
}
