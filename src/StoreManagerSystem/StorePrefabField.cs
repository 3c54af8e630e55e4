/*
 * Holds a prefab asset path and, during validation, checks that it lies under a Resources folder
 * and loads as a GameObject.
 */
using fsObject = ZenveVio.FullSerializer.fsObjectAttribute;
using System.IO;
using ZenveVio.Validation;
using UnityEngine;
//! \cond

namespace StoreManagerSystem {

    [System.Serializable]
    [fsObject("StorePrefabField.v1")]
	public class StorePrefabField : IValidatable
	{
		[SerializeField,
		NotNull]
        private string m_Path;

        public StorePrefabField()
        {        
	        m_Path = null;
        }
        
        public string GetPath { get { return m_Path; } }
        
        /// <summary>
        /// Shows only the file-name part of the path, e.g. "Crate.prefab".
        /// </summary>
        public override string ToString() {
    	    return Path.GetFileName(m_Path) ?? "Unnamed";
    	}

        public void Validate(ValidationResultBuilder lResult) {
		    if (!lResult.Valid) { return; }

		    //If it's got a path, does the asset exist at the path?
		    if (!m_Path.Contains("/Resources/")) {
		        lResult.LogError("[StorePrefabField] Path does not contain Resources folder");
            }
            
            // Turns "Assets/Art/Resources/Props/Crate.prefab" into "Props/Crate" for
            // Resources.Load; a remainder without a '.' makes Remove throw.
            string lResourceString = "/Resources/";
			int lTipIndex = m_Path.IndexOf(lResourceString);
			string lResourcePath = m_Path.Substring(lTipIndex + lResourceString.Length);
			string lResourcePathNoExtension = lResourcePath.Remove(lResourcePath.IndexOf('.'));
			
		    // The load is requested as a GameObject, so an asset of another type at that path also
		    // fails this check.
		    if (Resources.Load(lResourcePathNoExtension, typeof(GameObject)) == null) {
				lResult.LogError(string.Format("[StorePrefabField] Object at path {0} could not be loaded", m_Path));
			}
		}
    }
}

//! \endcond
