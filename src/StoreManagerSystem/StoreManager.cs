/*
 * Scene component holding an inspector-assigned storefront list, with lookups by index or by
 * exact, case-sensitive name. Each lookup logs an error and returns null on an invalid index, a
 * null list, or a null or empty name. A valid name that matches nothing returns null without
 * logging.
 */
using UnityEngine;

//! \cond

namespace StoreManagerSystem {

	public class StoreManager : MonoBehaviour {

        [SerializeField]
        private Storefront[] m_StorefrontArray;
        
        public Storefront GetStoreFront(int lStorefrontIndex) {
		    if (m_StorefrontArray != null && lStorefrontIndex <= m_StorefrontArray.Length - 1 && lStorefrontIndex >= 0) {
				return m_StorefrontArray[lStorefrontIndex];
			}
			Debug.LogError("[StoreManager] StorefrontArray or index invalid");
			return null;
		}
		
		public Storefront GetStorefront(string lName) {
		    if (m_StorefrontArray != null && !string.IsNullOrEmpty(lName)) {
		        for (int i = 0; i < m_StorefrontArray.Length; i++) {
		            if (m_StorefrontArray[i].GetName == lName) {
		                return m_StorefrontArray[i];
		            }
		        }
		    }
		    else {
		        Debug.LogError("[StoreManager] StorefrontArray or name argument invalid");
		    }
		    return null;
		}
	}
}

//! \endcond
