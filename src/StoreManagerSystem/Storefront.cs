/*
 * Represents a named storefront holding store items, with lookups by name, index or StoreItemID
 * and a validation pass over its name and items. Lookups log an error and return null on a null
 * array or a bad argument, and return null without logging when a valid argument matches nothing.
 * Validation rejects whitespace-only and non-ASCII names, and any two items that share a name or
 * an ID.
 */
using ZenveVio.Validation;
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

//! \cond

namespace StoreManagerSystem {

    public class Storefront : IValidatable {
        [SerializeField,
        NotNull, StringMinLength(3)]
        private string m_StorefrontName;
        [SerializeField,
		Validate, NotNull(Field = true, Elements = true), MinSize(1)]
        private StoreItem[] m_StoreItemArray;

        public int StoreItemArrayLength { get { return m_StoreItemArray.Length; } }
        public string GetName { get { return m_StorefrontName; } }

        /// <summary>
        /// Null or empty input is logged and leaves the current name unchanged.
        /// </summary>
        public void SetName(string lName) {
            if (!string.IsNullOrEmpty(lName)) {
                m_StorefrontName = lName;
            }
            else {
                Debug.LogError("[Storefront] Input name string is null or empty");
            }
        }
        
        public StoreItem GetStoreItem(string lName) {
            if (m_StoreItemArray != null && !string.IsNullOrEmpty(lName)) {
                for (int i = 0; i < m_StoreItemArray.Length; i++) {
                    // Matches case-insensitively with the invariant culture, while Validate
                    // compares names case-sensitively, so items named "Hat" and "hat" both pass
                    // validation and this returns whichever comes first.
                    if(string.Equals(m_StoreItemArray[i].GetName, lName, StringComparison.InvariantCultureIgnoreCase)) {
                        return m_StoreItemArray[i];
                    }
                }
            }
            else {
                Debug.LogError("[Storefront] StoreItemArray or name argument invalid");
            }
            return null;
        }
        
        /// <summary>
        /// Valid indices run from 0 to Length-1.
        /// </summary>
        public StoreItem GetStoreItem(int lStoreItemIndex) {
            if (m_StoreItemArray != null && lStoreItemIndex < m_StoreItemArray.Length && lStoreItemIndex >= 0) {
                return m_StoreItemArray[lStoreItemIndex];
            }
            Debug.LogError("[Storefront] StoreItemArray or index is invalid");
            return null;
        }

        public StoreItem GetStoreItem(StoreItemID lStoreItemID) {
            if (m_StoreItemArray != null && lStoreItemID != null) {
                for (int i = 0; i < m_StoreItemArray.Length; i++) {
                    // Compares the resolved IDs; each GetID call goes through the ID table lookup.
                    if (m_StoreItemArray[i].GetID == lStoreItemID) {
		                return m_StoreItemArray[i];
		            }
		        }
		    }
		    else {
		        Debug.LogError("[Storefront] StoreItemArray or Store Item ID argument null");
		    }
		    return null;
		}

        public void Validate(ValidationResultBuilder lResult) {
	    	if (!lResult.Valid) { return; }

            // Whitespace removal leaves an empty string only for names with no other characters.
            string lTrimmedStorefrontName = Regex.Replace(m_StorefrontName, @"\s+", String.Empty);
            if (lTrimmedStorefrontName == string.Empty) {
                lResult.LogError("[Storefront] Name is all whitespace");
            }
            // A length that differs from the UTF-8 byte count means at least one non-ASCII
            // character.
            if (m_StorefrontName.Length != Encoding.UTF8.GetByteCount(m_StorefrontName)) {
                lResult.LogError("[Storefront] Name is using non-standard ASCII characters");
            }
            // Every ordered pair with i and j different is checked, so each duplicate name or ID
            // is reported twice, once from each side.
            for (int i = 0; i < m_StoreItemArray.Length; i++) {
                for (int j = 0; j < m_StoreItemArray.Length; j++) {
                    if (i != j) {
                        if (m_StoreItemArray[i].GetName == m_StoreItemArray[j].GetName) {
            				lResult.LogError(string.Format("[Storefront] Found two StoreItems with the same name: {0}", m_StoreItemArray[i].GetName));
                        }
                        if (m_StoreItemArray[i].GetID == m_StoreItemArray[j].GetID) {
            				lResult.LogError(string.Format("[Storefront] Found two StoreItems with the same ID: {0}", m_StoreItemArray[i].GetID.ID));
                        }
                    }
                }
            }
    	}
    	
    	public override string ToString() {
    	    return m_StorefrontName ?? "(Missing Name)";
    	}

    }

}

//! \endcond
