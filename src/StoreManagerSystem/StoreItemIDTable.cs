using AdvancedInspector;
using UnityEngine;

//! \cond

namespace StoreManagerSystem {
    /// <summary>
    /// Asset mapping guids to StoreItemID objects and their asset paths, loaded once from
    /// Resources.
    /// </summary>
    [AdvancedInspector.AdvancedInspector(true, true)]
    public class StoreItemIDTable : ScriptableObject {
        //! Defines the type of data element stored in an MetaID table
        [System.Serializable]
        public class Element {
        	[SerializeField]
            private string m_Path;
			[Expandable(Expandable=true, Expanded=false),
            SerializeField]
			private StoreItemID m_StoreItemID;
            
            public Element(string lPath, StoreItemID lStoreItemID) {
                m_Path = lPath;
                m_StoreItemID = lStoreItemID;
            }
            
            public string Path { get { return m_Path; } }
            public StoreItemID StoreItemID { get { return m_StoreItemID; } }
        }
    
        //! Specialised MetaID table dictionary type
        [System.Serializable]
        private class StoreItemIDDictionary : UDictionary<string, Element> { }

        private static StoreItemIDTable m_StoreItemIDTableAsset;
        
        private static StoreItemIDTable MetaTableAsset {
            get {
                // The loaded asset is cached statically; if loading fails it is retried on the
                // next access.
                m_StoreItemIDTableAsset = m_StoreItemIDTableAsset ?? Resources.Load<StoreItemIDTable>("StoreItemIDTable");
                if (m_StoreItemIDTableAsset == null) {
                    Debug.LogError("StoreItemIDTable: Could not find Store Item ID table.");
                }
                return m_StoreItemIDTableAsset;
            }
        }

        //! Test whether a given guid has been used to store data within the table
        //! \param guid The guid key
        //! \return true, guid found, false, not found
        public static bool StoreItemIDExists(string lGuid) {
            if (MetaTableAsset == null) {
                Debug.LogError("StoreItemIDTable: Cannot find StoreItemIDTable asset.");
                return false;
            }
            // Null guids and unknown guids both count as not existing; the indexer returns null
            // for either.
            return MetaTableAsset[lGuid] != null;
        }    

        //! Convenience method for returning the asset path for a given guid
        //! \param guid The guid key
        //! \return string path for the guid
        public static string StoreItemIDPath(string lGuid) {
            if (MetaTableAsset == null) {
                Debug.LogError("StoreItemIDTable: Cannot find StoreItemIDTable asset.");
                return null;
            }
            Element element = MetaTableAsset[lGuid];
            if (element == null) {
                Debug.LogError("StoreItemIDTable: Cannot find Store Item ID data for guid.");
                return null;
            }
            return element.Path;
        }
        
        //! Convenience method for returning the Store Item ID for a given guid
        //! \param guid The guid key
        //! \return Store Item ID for the guid
        public static StoreItemID StoreItemID(string lGuid) {
            if (MetaTableAsset == null) {
                Debug.LogError("StoreItemIDTable: Cannot find StoreItemIDTable asset.");
                return null;
            }
            Element element = MetaTableAsset[lGuid];
            if (element == null) {
                Debug.LogError("StoreItemIDTable: Cannot find Store Item ID data for guid.");
                return null;
            }
            return element.StoreItemID;
        }
        
		[SerializeField]
		private StoreItemIDDictionary m_StoreItemIDTable = new StoreItemIDDictionary();
	
	    private StoreItemIDDictionary IDTable {
	        get { 
	            // Recreates the dictionary after Clear, so reads after clearing see an empty table
	            // rather than a null one.
	            m_StoreItemIDTable = m_StoreItemIDTable ?? new StoreItemIDDictionary();
	            return m_StoreItemIDTable; 
	        }
	    }
	    
        //! Destroying the table
        public void Clear() {
            m_StoreItemIDTable = null;
        }
	
    	public Element this[string lGuid] {
            // Null and unknown guids give null instead of throwing a KeyNotFoundException.
            get { return lGuid != null && IDTable.ContainsKey(lGuid) ? IDTable[lGuid] : null; }
            set { 
                if (lGuid == null) {
					Debug.LogError("StoreItemIDTable: Cannot store Store Item ID for null guid.");
					return;
				}
                // Adds a new entry or replaces an existing one; a null value is stored as given.
                IDTable[lGuid] = value; 
            }
        }
    }
}

//! \endcond
