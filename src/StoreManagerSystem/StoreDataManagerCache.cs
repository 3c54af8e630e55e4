/*
 * Holds the store's list of storefronts as a serialisable static data cache and checks it both as
 * a validatable object and as raw cache content. RuntimeValidate, which BuildtimeValidate also
 * uses, turns the content dictionary into JSON. It then deserialises that JSON through the private
 * wrapper's "$data" entry into a fresh instance and runs the validator on it, which in turn calls
 * Validate for the duplicate-name check. Lookups by index or by name log an error and return null
 * when nothing matches.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using fsData = ZenveVio.FullSerializer.fsData;
using fsJsonParser = ZenveVio.FullSerializer.fsJsonParser;
using fsObject = ZenveVio.FullSerializer.fsObjectAttribute;
using fsProperty = ZenveVio.FullSerializer.fsPropertyAttribute;
using fsSerializer = ZenveVio.FullSerializer.fsSerializer;
using InspectorExpandable = AdvancedInspector.ExpandableAttribute;
using InspectorLayout = AdvancedInspector.BackgroundAttribute;
using ZenveVio.Validation;
using UnityEngine;

//! \cond

namespace StoreManagerSystem {

	[fsObject("StoreDataManagerCache.v1")]
	public class StoreDataManagerCache : EvneDor.StaticDataAPI.StaticDataCache.StaticDataCache, IValidatable, IInitializable {
	    /// <summary>
	    /// Deserialisation target whose single field is read from the "$data" key, so the cached
	    /// content must nest the whole cache object under that key.
	    /// </summary>
	    private class DataRepresentation {
			[SerializeField,
			fsProperty("$data")]
			private StoreDataManagerCache m_Data;
	
			public StoreDataManagerCache StoreDataManagerCacheInstance { get { return m_Data; } }
		}

        [SerializeField,
		InspectorLayout(0, 0.75f, 0),
		InspectorExpandable(Expandable = true, Expanded = false),
        Validate, NotNull(Field = true, Elements = true), MinSize(1)]
        private Storefront[] m_StorefrontArray;
		
		/// <summary>
		/// Starts with an empty array so StorefrontArrayLength and the name lookup work on a fresh
		/// instance before any data is loaded.
		/// </summary>
		public StoreDataManagerCache() {
			m_StorefrontArray = new Storefront[0];
		}

        public void Initialize() {
        }

        public override string SectorName { get { return "StoreDataManager"; } }

        public int StorefrontArrayLength { get { return m_StorefrontArray.Length; } }
		
		public Storefront GetStorefront(int lStorefrontIndex) {
		    // The index must be in 0..Length-1; e.g. with three storefronts, 2 returns the last
		    // one, while 3 or -1 logs an error and returns null.
		    if (m_StorefrontArray != null && lStorefrontIndex <= m_StorefrontArray.Length - 1 && lStorefrontIndex >= 0) {
				return m_StorefrontArray[lStorefrontIndex];
			}
			UnityEngine.Debug.LogError("[StoreDataManager] StorefrontArray or index invalid");
			return null;
		}
		
		/// <summary>
		/// Matches names with exact, case-sensitive equality and returns the first hit.
		/// </summary>
		public Storefront GetStorefront(string lName) {
		    for (int i = 0; i < m_StorefrontArray.Length; i++) {
		        if (m_StorefrontArray[i].GetName == lName) {
		            return m_StorefrontArray[i];
		        }
		    }
		    UnityEngine.Debug.LogError(string.Format("[StoreDataManagerCache] Couldn't find Storefront with name {0}. Returning null.", lName));
		    return null;
		}
		
		protected override bool BuildtimeValidate(Dictionary<string, object> lContent) {
            return RuntimeValidate(lContent);
        }
        
        protected override bool RuntimeValidate(Dictionary<string, object> lContent) {
			//! \cond
			string lJSONString = BrivaRo.MiniJSON.Json.Serialize(lContent);
			//! \endcond
			if (lJSONString == null) {
				UnityEngine.Debug.LogError("[StoreDataManagerCache] The JSON-serialised data cache is null.");
				return false;
			}
			// Any exception from parsing, deserialisation or validation is logged with its message
			// and turned into a false result.
			try {
                fsData lJSONData = fsJsonParser.Parse(lJSONString);
                fsSerializer lSerializer = SerializerConstructor.GetSerializer();
				DataRepresentation lDataWrapper = new DataRepresentation();
                lSerializer.TryDeserialize(lJSONData, ref lDataWrapper).AssertSuccess();

                // These checks reject a wrapper or an inner cache that deserialisation left null.
                if (lDataWrapper == null) {
                    UnityEngine.Debug.LogError("[StoreDataManagerCache] DataRepresentation object was null after deserialisation");
                    return false;
                }
                if (lDataWrapper.StoreDataManagerCacheInstance == null) {
                    UnityEngine.Debug.LogError("[StoreDataManagerCache] DataRepresentation object contained no StoreData Manager cache instance.");
                    return false;
                }
				ValidationResult lResult = Validator.Validate(lDataWrapper.StoreDataManagerCacheInstance);
				if (!lResult.Valid) {
					UnityEngine.Debug.LogError(lResult.Log);
					return false;
				}
			} catch (Exception e) {
				UnityEngine.Debug.LogError("[StoreDataManagerCache] " + e.Message);
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Skips the work if earlier checks already failed. Every storefront that shares its name
		/// with another entry is selected, so a name used by two storefronts is logged twice.
		/// </summary>
		public void Validate(ValidationResultBuilder lResult) {
		    if (!lResult.Valid) { return; }
		    //Check storefronts with duplicate names
		    Storefront[] tDuplicateNameStorefronts = 
		        (from tFirstStorefront in m_StorefrontArray
                where m_StorefrontArray.Any(tSecondStorefront => tSecondStorefront.GetName == tFirstStorefront.GetName
                && tSecondStorefront != tFirstStorefront)
                select tFirstStorefront).ToArray();
            for (int i = 0; i < tDuplicateNameStorefronts.Count(); i++) {
        		lResult.LogError(string.Format("Duplicate Storefront names found: {0}", tDuplicateNameStorefronts[i].GetName));
            }
		}
	}

}

//! \endcond
