/*
 * Asset-backed lookup from a guid string to a room's path and RoomID. The static helpers load the
 * table once from Resources under the name RoomIDTable, cache it, and then index it. A missing
 * asset or an unknown guid logs an error and gives false or null. The exception is RoomIDExists,
 * which returns false without logging for an unknown guid. The indexer returns null for a null or
 * absent guid and refuses to store under a null guid. The IDTable property recreates the
 * dictionary after Clear has set it to null.
 */
using AdvancedInspector;
using UnityEngine;

namespace ShipRooms {
[AdvancedInspector.AdvancedInspectorAttribute(true, true)]
public class RoomIDTable : ScriptableObject {
    [SerializeField]
    private RoomIDDictionary m_RoomIDTable = new RoomIDDictionary();
    
    /// <summary>
    /// Cached asset; it stays null when loading fails, so the load is retried on the next access.
    /// </summary>
    private static RoomIDTable m_RoomIDTableAsset;
    private static RoomIDTable MetaTableAsset {
        // Ensure that the data table is known.
        get {
            m_RoomIDTableAsset = m_RoomIDTableAsset ?? Resources.Load<RoomIDTable>("RoomIDTable");
            if(m_RoomIDTableAsset == null) {
                Debug.LogError("RoomIDTable: Could not find room ID table.");
            }
            return m_RoomIDTableAsset;
        }
    }
    
    public static bool RoomIDExists(string lGuid) {
        if(MetaTableAsset == null) {
            Debug.LogError("RoomIDTable: Cannot find RoomIDTable asset.");
            return false;
        }
        // An entry stored with a null Element also counts as absent.
        if(MetaTableAsset[lGuid] == null) {
            // No ID.
            return false;
        }
        return true;
    }
    
    public static string RoomIDPath(string lGuid) {
        if(MetaTableAsset == null) {
            Debug.LogError("RoomIDTable: Cannot find RoomIDTable asset.");
            return null;
        }
        
        Element lElement = MetaTableAsset[lGuid];
        if(lElement == null) {
            Debug.LogError("RoomIDTable: Cannot find room ID data for guid.");
            return null;
        }
        return lElement.Path;
    }
    
    public static RoomID RoomID(string lGuid) {
        if(MetaTableAsset == null) {
            Debug.LogError("RoomIDTable: Cannot find RoomIDTable asset.");
            return null;
        }

        Element lElement = MetaTableAsset[lGuid];
        if(lElement == null) {
            Debug.LogError("RoomIDTable: Cannot find room ID data for guid.");
            return null;
        }
        
        return lElement.RoomID;
    }
    
    [System.Serializable] 
    private class RoomIDDictionary : AdvancedInspector.UDictionary<string, Element> {}
    
    /// <summary>
    /// Every indexer access goes through this property, so a cleared table behaves as empty instead
    /// of throwing.
    /// </summary>
    private RoomIDDictionary IDTable {
        get {
            m_RoomIDTable = m_RoomIDTable ?? new RoomIDDictionary();
            return m_RoomIDTable;
        }
    }
    
    public void Clear() {
        m_RoomIDTable = null;
    }
    
    public Element this[string lGuid] {
        get {
            if(lGuid == null) {
                // We don't want to try and dictionary null.
                return null;
            }
            if(!IDTable.ContainsKey(lGuid)) {
                return null;
            }
            return IDTable[lGuid];
        }
        set {
            if(lGuid == null) {
                // Cannot store ID (or the lack thereof) for null guid.
                Debug.LogError("RoomIDTable: Cannot store room ID for null guid.");
                return;
            }
            // Overwrites any existing entry for the guid; a null value is accepted and reads back
            // as absent.
            IDTable[lGuid] = value;
        }
    }
    
    /// <summary>
    /// A serialized pair of a path string and its RoomID; both are set only by the constructor and
    /// exposed read-only.
    /// </summary>
    [System.Serializable]
    public class Element {
        [SerializeField]
        private string m_Path;
        [SerializeField] 
        [Expandable(Expandable=true, Expanded=false)]
        private RoomID m_RoomID;
        
        public Element(string lPath, RoomID lRoomID) {
            m_Path = lPath;
            m_RoomID = lRoomID;
        }
        
        public string Path {
            get {
                return m_Path;
            }
        }
        public RoomID RoomID {
            get {
                return m_RoomID;
            }
        }
    }
}

}
