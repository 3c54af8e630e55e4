/*
 * Static-data cache of ship rooms, where each room pairs a RoomIDField with an array of
 * RoomLevelData. The cache is checked by turning the raw content dictionary back into JSON,
 * deserializing it into a wrapper whose $data entry holds a ShipRoomDataCache, and running the
 * validator over that instance; its Validate rejects room IDs used more than once. Initialize
 * forwards to each room. A hand-written enumerator, an indexer and Length expose the rooms in
 * array order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FuzzyNet.StaticDataAPI.Collections;
using FuzzyNet.StaticDataAPI.FieldObjects;
using ZenveVio.FullSerializer;
using ZenveVio.Validation;
using EvneDor.StaticDataAPI.StaticDataCache;

//--------------------------------------------------------------------------------------//

namespace ShipRooms
{
    //--------------------------------------------------------------------------------------//

    [ZenveVio.FullSerializer.fsObject("ShipRoomData.v1")]
    public class ShipRoomData
    {
        // Room ID
        [NotNull]
        [SerializeField] private RoomIDField m_RoomID;
        /// <summary>
        /// Resolves the guid through RoomIDField on every read, and throws if m_RoomID itself is
        /// null.
        /// </summary>
        public RoomID RoomID { get { return m_RoomID.RoomID; } }

        // Level Data
        [NotNull(Field=true, Elements=true)]
        [SerializeField] private RoomLevelData[] m_LevelData;
        public RoomLevelData[] LevelData { get { return m_LevelData; } }

        //--------------------------------------------------------------------------------------//
        
        public void Initialize()
        {
        }

        //--------------------------------------------------------------------------------------//

        public override string ToString()
        {
            return (m_RoomID != null) ? m_RoomID.ToString() : "(Missing Name)";
        }

        //--------------------------------------------------------------------------------------//
    }

    //--------------------------------------------------------------------------------------//

    [ZenveVio.FullSerializer.fsObject("ShipRoomDataCache.v1")]
    public class ShipRoomDataCache : StaticDataCache, IValidatable, IInitializable, IEnumerable<ShipRoomData>
    {

        [SerializeField]
        [AdvancedInspector.Expandable(Expandable = true, Expanded = false)]
        [AdvancedInspector.Background(0.0f, 0.75f, 0.0f)]
        [NotNull(Field=true, Elements=true)]
        [MinSize(1)]
        [Validate]
        private ShipRoomData[] m_ShipRooms;

        /// <summary>
        /// Deserialization target for RuntimeValidate: the content is read as an object whose $data
        /// property holds the cache instance.
        /// </summary>
        private class DataRepresentation
        {
            [fsProperty("$data")]
            [SerializeField]
            private ShipRoomDataCache m_Data;

            public ShipRoomDataCache ShipRoomDataCacheInstance { get { return m_Data; } }
        }

        //--------------------------------------------------------------------------------------//

        public ShipRoomDataCache()
        {
            // Starts with an empty array, so Length is 0 and enumeration yields nothing before
            // data is loaded.
            m_ShipRooms = new ShipRoomData[0];
        }

        //--------------------------------------------------------------------------------------//
        
        // IInitializable
        public void Initialize()
        {
            // A null array is treated as having no rooms to initialize.
            if (m_ShipRooms == null)
            {
                return;
            }

            foreach (var lShipRoom in m_ShipRooms)
            {
                lShipRoom.Initialize();
            }
        }

        //--------------------------------------------------------------------------------------//
        public override string SectorName { get { return "ShipRoomDataManager"; } }

        //--------------------------------------------------------------------------------------//

        public override string ToString()
        {
            return "ShipRoomDataManager";
        }

        //--------------------------------------------------------------------------------------//

        protected override bool BuildtimeValidate(Dictionary<string, object> lContent)
        {
            // Build-time checks are exactly the runtime checks.
            return RuntimeValidate(lContent);
        }

        //--------------------------------------------------------------------------------------//

        protected override bool RuntimeValidate(Dictionary<string, object> lContent)
        {
            // The content dictionary is round-tripped through a JSON string so that the
            // FullSerializer parser can read it into the wrapper type.
            var lJsonString = BrivaRo.MiniJSON.Json.Serialize(lContent);
            if (lJsonString == null)
            {
                Debug.LogError("Ship Room Data validation error, static data cache is invalid.");
                return false;
            }

            try
            {
                var lParsedData = ZenveVio.FullSerializer.fsJsonParser.Parse(lJsonString);

                var lSerializer = SerializerConstructor.GetSerializer();

                var lDataRepresentation = new DataRepresentation();
                // Any exception raised in this block, including from AssertSuccess, is caught
                // below and reported as an invalid cache.
                lSerializer.TryDeserialize(lParsedData, ref lDataRepresentation).AssertSuccess();

                if (lDataRepresentation == null)
                {
                    Debug.LogError("Ship Room Data Manager validation error, serialization error.");
                    return false;
                }

                if (lDataRepresentation.ShipRoomDataCacheInstance == null)
                {
                    Debug.LogError("Ship Room Data Manager validation error, data contained no Ship Room Data Manager cache instance.");
                    return false;
                }

                // Validates the deserialized copy rather than this instance, so the check covers
                // the incoming content.
                var lResult = Validator.Validate(lDataRepresentation.ShipRoomDataCacheInstance);
                if (!lResult.Valid)
                {
                    Debug.LogError(lResult.Log);
                    return false;
                }
            }
            catch (System.Exception lException)
            {
                Debug.LogError("Ship Room Data manager error, static data cache is invalid: " + lException.Message);
                return false;
            }

            return true;
        }

        //--------------------------------------------------------------------------------------//

        public void Validate(ValidationResultBuilder lResult)
        {
            if (!lResult.Valid)
            {
                return;
            }

            // Quadratic scan: a room is listed when any other room object has an equal RoomID, so
            // every member of a duplicate group gets logged. With rooms A, B and C, where A and C
            // share an ID, both A and C are reported, giving two errors. Rooms whose IDs both
            // resolve to null also compare equal.
            var lDuplicateIDShipRooms = m_ShipRooms.Where(
                l => m_ShipRooms.Any(p => (p.RoomID == l.RoomID) && (p != l) ) 
            ).ToArray();

            foreach (var lDuplicateIDShipRoom in lDuplicateIDShipRooms)
            {
                lResult.LogError(string.Format("Room ID used multiple times, {0}", lDuplicateIDShipRoom.RoomID));
            }
        }

        //--------------------------------------------------------------------------------------//
        
        // IEnumerable
        
        public IEnumerator<ShipRoomData> GetEnumerator()
        {
            // Each call creates a fresh enumerator positioned before the first room.
            return new ShipRoomDataCacheEnum(this);
        }

        //--------------------------------------------------------------------------------------//

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        //--------------------------------------------------------------------------------------//

        public ShipRoomData this[int lIndex]
        {
            // Reads the array directly, so an out-of-range index or a null array throws.
            get { return m_ShipRooms[lIndex]; }
        }

        //--------------------------------------------------------------------------------------//

        public int Length
        {
            // Null-safe count that the enumerator uses to decide when to stop.
            get { return (m_ShipRooms == null) ? 0 : m_ShipRooms.Length; }
        }

        public class ShipRoomDataCacheEnum : IEnumerator<ShipRoomData> {
            
            /// <summary>
            /// -1 means before the first element; Current must not be read until MoveNext has
            /// returned true.
            /// </summary>
            private int m_Position = -1;
            private ShipRoomDataCache m_ShipRoomDataCache;

            public ShipRoomDataCacheEnum(ShipRoomDataCache lShipRoomDataCache)
            {
                m_ShipRoomDataCache = lShipRoomDataCache;
                m_Position = -1;
            }

            public ShipRoomData Current
            {
                get { return m_ShipRoomDataCache[m_Position]; }
            }

            object IEnumerator.Current
            {
                get { return m_ShipRoomDataCache[m_Position]; }
            }

            bool IEnumerator.MoveNext()
            {
                if (m_ShipRoomDataCache == null) {
                    return false;
                }

                // Advances first, then compares: with three rooms the calls return true at
                // positions 0, 1 and 2 and false at 3.
                m_Position++;
                return (m_Position < m_ShipRoomDataCache.Length);
            }

            void IEnumerator.Reset()
            {
                m_Position = -1;
            }

            public void Dispose()
            {
                // Dropping the reference makes any later MoveNext return false.
                m_ShipRoomDataCache = null;
            }
        }


    }

    //--------------------------------------------------------------------------------------//
}
