/*
 * Holds a serialized dictionary that maps scene GUIDs to an Element pairing an asset path with a
 * LevelMeta. One instance is loaded from Resources under "LevelMetaTable" and cached in a static
 * field. The static query methods go through the string indexer, which returns null for a null or
 * unknown GUID, and log an error when the asset or entry is missing.
 */
using System;

using AdvancedInspector;

using UnityEngine;

namespace LevelManagerNamespace {
	[AdvancedInspector(true, true)]
	public class LevelMetaTable : ScriptableObject {
		[Serializable]
		public class Element {
			[SerializeField] private string m_Path;
			[SerializeField, Expandable(Expandable = true, Expanded = false)] private LevelMeta m_Meta;

			public Element(string lPath, LevelMeta lMeta) {
				m_Path = lPath;
				m_Meta = lMeta;
			}

			public string Path {
				get {
					return m_Path;
				}
			}

			public LevelMeta Meta {
				get {
					return m_Meta;
				}
			}
		}

		[Serializable]
		private class SceneMetaDictionary : UDictionary<string, LevelMetaTable.Element> { }

		#region Singleton

		/// <summary>
		/// Stays cached once loaded. While loading fails, every access retries Resources.Load and
		/// logs again.
		/// </summary>
		private static LevelMetaTable m_MetaTableAsset;

		private static LevelMetaTable MetaTableAsset {
			get {
				m_MetaTableAsset = m_MetaTableAsset ?? Resources.Load<LevelMetaTable>("LevelMetaTable");
				if (m_MetaTableAsset == null) {
					Debug.LogError("LevelMetaTable: Could not find level meta table.");
				}
				return m_MetaTableAsset;
			}
		}

		#endregion

		#region Static methods

		public static bool SceneExists(string lGuid) {
			if (MetaTableAsset == null) {
				Debug.LogError("LevelMetaTable: 'SceneExists' cannot find LevelMetaTable asset.");
				return false;
			}
			// False for a null GUID, a missing key, or a key stored with a null Element.
			return MetaTableAsset[lGuid] != null;
		}

		public static string ScenePath(string lGuid) {
			if (MetaTableAsset == null) {
				Debug.LogError("LevelMetaTable: 'SceneExists' cannot find LevelMetaTable asset.");
				return null;
			}
			Element lMetaData = MetaTableAsset[lGuid];
			if (lMetaData == null) {
				Debug.LogError("LevelMetaTable: Cannot find scene meta data for guid.");
				return null;
			}
			return lMetaData.Path;
		}

		public static LevelMeta SceneMeta(string lGuid) {
			if (MetaTableAsset == null) {
				Debug.LogError("LevelMetaTable: 'SceneExists' cannot find LevelMetaTable asset.");
				return null;
			}
			Element lMetaData = MetaTableAsset[lGuid];
			if (lMetaData == null) {
				Debug.LogError("LevelMetaTable: Cannot find scene meta data for guid.");
				return null;
			}
			return lMetaData.Meta;
		}

		#endregion

        [SerializeField] private SceneMetaDictionary m_MetaTable = new SceneMetaDictionary();

		/// <summary>
		/// Recreates the dictionary when it is null, so after Clear the next access sees an empty
		/// table.
		/// </summary>
		private SceneMetaDictionary MetaTable {
			get {
				m_MetaTable = m_MetaTable ?? new SceneMetaDictionary();
				return m_MetaTable;
			}
		}

		public void Clear() {
			m_MetaTable = null; 
		}

		/// <summary>
		/// Reads return null instead of throwing for a null or unknown GUID. Writes with a null
		/// GUID are logged and ignored, while a null value is passed to the dictionary and is then
		/// read back as absent.
		/// </summary>
		public Element this[string lGuid] {
			get {
				if (lGuid == null) {
					return null;					
				} else if (MetaTable.ContainsKey(lGuid) == false) {
					return null;
				} else {
					return MetaTable[lGuid];
				}
			}
			set {
				if (lGuid == null) {
					Debug.LogError("LevelMetaTable: Cannot store scene meta for null guid.");
					return;
				}
				MetaTable[lGuid] = value;
			}
		}
    }
}
