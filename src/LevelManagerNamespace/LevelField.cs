/*
 * Represents one level as a leaf under a Sector, adding navigation, a global index and lock state
 * that cross sector boundaries. The level's scene GUID is the key for looking up its path and
 * LevelMeta in LevelMetaTable. Per-level progress lives in the nested LevelUserData, which is
 * created on first access and keyed by the planet GUID and the global level index. Validate checks
 * the GUID, path and meta in that order, then hands off to the meta's own validation.
 */
using System.Linq;

using AdvancedInspector;

using ZenveVio.FullSerializer;
using ZenveVio.Validation;

using UnityEngine;

using UserDataNamespace;

namespace LevelManagerNamespace {
	[System.Serializable]
	[fsObject("LevelField.v1")]
	public class LevelField : NavLeaf<LevelField, Sector>, IValidatable {
		#region User Data

		[System.Serializable]
		[fsObject("LevelUserData.v1")]
		public class LevelUserData : NavUserData<LevelUserData> {
			[fsProperty] private bool m_LevelComplete;
			[fsProperty] private int m_NumberOfDeathsSinceLastComplete;
			[fsProperty] private int m_NumberOfTimesCompleted;
			[fsProperty] private long m_DateFirstCompleted;
			[fsProperty] private long m_DateLastCompleted;
			/// <summary>
			/// One bit per collectible; the matching count field caches how many bits are set and
			/// is serialized alongside the mask.
			/// </summary>
			[fsProperty] private long m_RawDoodleBeansCollected;
			[fsProperty] CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_DoodleBeansCollectedCount;
			[fsProperty] private long m_RawStarsCollected;
			[fsProperty] CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_StarsCollectedCount;

			protected LevelUserData(string lKey) : base(lKey) {
				m_LevelComplete = false;
				m_NumberOfDeathsSinceLastComplete = 0;
				m_NumberOfTimesCompleted = 0;
				m_DateFirstCompleted = 0;
				m_DateLastCompleted = 0;
				m_RawDoodleBeansCollected = 0; 
				m_DoodleBeansCollectedCount = 0;
				m_RawStarsCollected = 0;
				m_StarsCollectedCount = 0;
			}

			public bool LevelComplete {
				get {
					return m_LevelComplete;
				}
				set {
					// Completion is sticky: once true, assigning false leaves it true.
					m_LevelComplete = m_LevelComplete || value;
				}
			}

			public int NumberOfDeathsSinceLastComplete {
				get {
					return m_NumberOfDeathsSinceLastComplete;
				}
				set {
					m_NumberOfDeathsSinceLastComplete = value;
				}
			}

			public int NumberOfTimesCompleted {
				get {
					return m_NumberOfTimesCompleted;
				}
				set {
					m_NumberOfTimesCompleted = value;
				}
			}

			public long DateFirstCompleted {
				get {
					return m_DateFirstCompleted;
				}
				set {
					m_DateFirstCompleted = value;
				}
			}

			public long DateLastCompleted {
				get {
					return m_DateLastCompleted;
				}
				set {
					m_DateLastCompleted = value;
				}
			}

			public long RawDoodleBeansCollected {
				get {
					return m_RawDoodleBeansCollected;
				}
				set {
					// Assigning the mask also recomputes the cached count, so the two stay in
					// step.
					SetDoodleBeanData(value);
				}
			}

			public int DoodleBeansCollectedCount {
				get {
					return m_DoodleBeansCollectedCount;
				}
			}

			public long RawStarsCollected {
				get {
					return m_RawStarsCollected;
				}
				set {
					SetStarData(value);
				}
			}

			public int StarsCollectedCount {
				get {
					return m_StarsCollectedCount;
				}
			}

			/// <summary>
			/// The key is "Planet:" + guid + "Level:" + index with no separator before "Level:".
			/// Because LevelIndex is global, inserting or reordering levels changes the key. If the
			/// base Factory returns null, the fresh instance is used.
			/// </summary>
			public static LevelUserData Factory(LevelField lLevelField) {
				var lUD = new LevelUserData("Planet:" + lLevelField.Sector.Planet.GUID + "Level:" 
					+ lLevelField.LevelIndex);
				var lResult = NavUserData<LevelUserData>.Factory(lUD);
				return (null == lResult) ? lUD : lResult;
			}

			/// <summary>
			/// Counts set bits across all 64 positions, sign bit included. For example, 11 (binary
			/// 1011) gives 3.
			/// </summary>
			private void SetDoodleBeanData(long lRawDoodleBeansCollected) {
				m_RawDoodleBeansCollected = lRawDoodleBeansCollected;
				m_DoodleBeansCollectedCount = 0;
				for (int i = 0; i < sizeof(long) * 8; ++i) {
					m_DoodleBeansCollectedCount += ((m_RawDoodleBeansCollected & (1L << i)) != 0) ? 1 : 0;
				}
			}

			private void SetStarData(long lStarsCollected) {
				m_RawStarsCollected = lStarsCollected;
				m_StarsCollectedCount = 0;
				for (int i = 0; i < sizeof(long) * 8; ++i) {
					m_StarsCollectedCount += ((m_RawStarsCollected & (1L << i)) != 0) ? 1 : 0;
				}
			}
		}

		#endregion

		#region Inspector

		/// <summary>
		/// Constrains the GUID to a non-null string of lowercase letters and digits with a length
		/// limit of 32.
		/// </summary>
		[NotNull]
		[StringLength(32)]
		[StringMatch("^[a-z0-9]+$")]
		[SerializeField]
		private string m_SceneGuid;

		/// <summary>
		/// Not serialized; filled on the first PersistentData access.
		/// </summary>
		[System.NonSerialized] private LevelUserData m_SavedData;

		#endregion

		#region Constructors


		public LevelField() {
			m_SceneGuid = null;
		}

		#endregion

		#region Properties

		public LevelUserData PersistentData {
			get {
				// Builds the key from Sector.Planet and LevelIndex, so Initialize must have set
				// the parent first.
				m_SavedData = m_SavedData ?? LevelUserData.Factory(this);
				return m_SavedData;
			}
		}

		public Sector Sector {
			get {
				return Parent;
			}
		}

		/// <summary>
		/// Past the last level of a sector, moves to the first level of the next sector, or returns
		/// null at the very end.
		/// </summary>
		public LevelField Next {
			get {
				if (base.IsLast) {
					if (Sector.Next != null) {
						return Sector.Next.First();
					} else {
						return null;
					}
				} else {
					return base.Next;
				}
			}
		}

		public LevelField Prev {
			get {
				if (base.IsFirst) {
					if (Sector.Prev != null) {
						return Sector.Prev.Last();
					} else {
						return null;
					}
				} else {
					return base.Prev;
				}
			}
		}

		/// <summary>
		/// Hides base IsFirst. It is true only for the first level of the first sector;
		/// IsFirstInSector keeps the per-sector meaning.
		/// </summary>
		public bool IsFirst {
			get {
				return IsFirstInSector && Sector.IsFirst;
			}
		}

		public bool IsLast {
			get {
				return IsLastInSector && Sector.IsLast;
			}
		}

		public bool IsFirstInSector {
			get {
				return base.IsFirst;
			}
		}

		public bool IsLastInSector {
			get {
				return base.IsLast;
			}
		}

		/// <summary>
		/// Walks back through the earlier sectors, adding their lengths to the local Index. With
		/// sectors of lengths 5 and 4, local index 2 in the second sector gives 2 + 5 = 7.
		/// </summary>
		public int LevelIndex {
			get {
				Sector lSector = Sector; int lSectorOffset = 0;
				while (!lSector.IsFirst) {
					lSector = lSector.Prev;
					lSectorOffset += lSector.Length;
				}
				return Index + lSectorOffset;
			}
		}

		public string Guid {
			get {
				return m_SceneGuid;
			}
		}

		public string Path {
			get {
				return LevelMetaTable.ScenePath(m_SceneGuid);
			}
		}

		public LevelMeta Meta {
			get {
				return LevelMetaTable.SceneMeta(m_SceneGuid);
			}
		}

		/// <summary>
		/// Uses the cross-sector Prev, so the first level of a later sector depends on the last
		/// level of the sector before it. The very first level is never locked.
		/// </summary>
		public bool LevelLocked {
			get {
				return Prev != null && !Prev.PersistentData.LevelComplete;
			}
		}

		public int DoodleBeansInLevel {
			get {
				return Meta.DoodleBeanInLevel;
			}
		}

		public int StarsInLevel {
			get {
				return Meta.StarsInLevel;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the parent; Sector, navigation, LevelIndex and PersistentData all depend on it.
		/// </summary>
		public void Initialize(Sector lSector) {
			SetParent(lSector);
		}

		public override string ToString() {
			if (Meta == null) {
				return "(Unnamed)";
			} else {
				return Meta.Name;
			}
		}

		/// <summary>
		/// Does nothing if the result is already invalid. Each check stops at the first error, so
		/// Meta.Validate runs only when the scene, path and meta all resolve.
		/// </summary>
		public void Validate(ValidationResultBuilder lResult) {
			if (lResult.Valid == false) {
				return;
			}

			if (!LevelMetaTable.SceneExists(m_SceneGuid)) {
				lResult.LogError("Scene does not exist in the level meta table.");
				return;
			}

			if (string.IsNullOrEmpty(Path)) {
				lResult.LogError("Cannot find asset path for this scene.");
				return;
			}

			if (Meta == null) {
				lResult.LogError("No meta data exists for this scene.");
				return;
			}

			Meta.Validate(lResult);
		}

		#endregion
	}
}
