/*
 * Stores a guid string and resolves it to a StoreItemID through StoreItemIDTable on each access.
 * Validation logs an error when the guid, including a null one, has no entry in the table, since
 * the table's lookup returns null for both.
 */
using fsObject = ZenveVio.FullSerializer.fsObjectAttribute;
using ZenveVio.Validation;
using UnityEngine;
//! \cond

namespace StoreManagerSystem {

    [System.Serializable]
    [fsObject("StoreItemIDField.v1")]
	public class StoreItemIDField : IValidatable {
		[SerializeField,
		NotNull]
        private string m_Guid;
       
        public StoreItemIDField() {
	        m_Guid = null;
        }
        
        public StoreItemID StoreItemID { get {
            return StoreItemIDTable.StoreItemID(m_Guid);
        } }
        
        public string Guid { get { return m_Guid; } }

        public void Validate(ValidationResultBuilder lResult) {
		    if (!lResult.Valid) { return; }
		    StoreItemID lID = StoreItemIDTable.StoreItemID(m_Guid);
		    if (lID == null) {
				lResult.LogError(string.Format("[StoreItemIDField] Object with guid {0} could not be found in Store Item ID table.", m_Guid));
			}
		}
    }
}

//! \endcond
