/*
 * Asset type whose ID is simply the asset's name, created from the asset menu.
 */
using UnityEngine;
//! \cond

namespace StoreManagerSystem {

    [CreateAssetMenu(fileName = "StoreItemID", menuName = "StoreItemID/StoreItemID")]
    [System.Serializable]
	public sealed class StoreItemID : ScriptableObject {
    	public string ID { get { return name; } }
    }
}

//! \endcond
