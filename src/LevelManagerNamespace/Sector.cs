using System;
using System.Linq;

using AdvancedInspector;

using CodeStage.AntiCheat.ObscuredTypes;

using ZenveVio;
using ZenveVio.FullSerializer;
using ZenveVio.Validation;

using UnityEngine;

using UserDataNamespace;
using StoreManagerSystem;

namespace LevelManagerNamespace
{
	/// <summary>
	/// Level group used by the level editor.
	/// Holds information about levels such as name, position etc.
	/// Reflects on the hierarchy and provides useful ToString
	/// </summary>
	[fsObject("Sector.v1")]
	public class Sector : NavNode<Sector, Planet, LevelField>
	{
		// Serialised
		[NonSerialized]
		SectorUserData m_SavedData = null;
		/// <summary>
		/// Serialised name used by ToString and as the first segment of LevelPath; the validation
		/// attributes require at least one character.
		/// </summary>
		[NotNull]
		[StringMinLength(1)]
		[SerializeField]
		[Tooltip("Name shown in the inspector.")]
		string m_SectorName;
		[SerializeField]
		[HideInInspector]
		string m_LocalisedSectorName;
		/// <summary>
		/// Stored as an ObscuredInt so the value is not held as a plain int in memory; the public
		/// getter casts it back.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private ObscuredInt m_StarsToUnlockSector = 0;
		[SerializeField]
		[Space(20)]
		private eRewardType m_RewardItemType;
		[SerializeField]
		[Expandable(true)]
		[Constructor("AddActionReward")]
		[Validate]
		[NotNull(Field = true, Elements = true)]
		[MaxSize(1)]
		private StoreManagerSystem.RewardItem[] m_Reward;
        [Background(0.0f, 0.0f, 1.0f)]
        [Spacing(10)]
		[Expandable(Expandable = true, Expanded = false)]
		[Validate]
		[NotNull(Field = true, Elements = true)]
		[MinSize(1)]
		[SerializeField]
		LevelField[] m_Levels;

		// Accessors
		public SectorUserData PersistentData
		{
			get
			{
				// User data is built lazily on first access, because its key needs Planet and
				// Index, which are only valid after Initialize has set the parent.
				m_SavedData = m_SavedData ?? SectorUserData.Factory(this);
				return m_SavedData;
			}
		}

		/// <summary>
		/// Finds all the localisation enums that are assigned to this sector and displays in the inspector.
		/// Used only for inspector, for readability.
		/// </summary>
		[Inspect]
		private LocalisationEnum LocalisedSectorName_
		{
			// Enum.Parse throws if m_LocalisedSectorName is null, empty or not a member name, so
			// this inspector view fails until a value has been assigned.
			get { return (LocalisationEnum)Enum.Parse(typeof(LocalisationEnum), m_LocalisedSectorName); }
			set { m_LocalisedSectorName = value.ToString(); }
		}
        /// <summary>
        /// Shows the amount of stars required to unlock this sector in the inspector.
        /// Used only for inspector, for readability.
        /// </summary>
        [Inspect]
        private int StarsToUnlockSector_
        {
            get { return (int)m_StarsToUnlockSector; }
            set { m_StarsToUnlockSector = value; }
        }

		/// <summary>
		/// Level Field defines the entities in this Sector
		/// </summary>
		protected override LevelField[] ChildGroup { get { return m_Levels; } }
		public Planet Planet { get { return Parent; } }

		// Methods
		/// <summary>
		/// Ties the previously undefined component to its parent group
		/// </summary>
		public void Initialize(Planet lPlanet)
		{
			SetParent(lPlanet);

			// Initialise Levels in Sector
			foreach (LevelField vLevel in m_Levels)
				vLevel.Initialize(this);
		}

		/// <summary>
		/// Default implementation of the ToString method.
		/// </summary>
		public override string ToString()
		{
			// Falls back to a placeholder so LevelPath and inspector labels still produce text
			// when the name was never set.
			return m_SectorName ?? "(Missing Name)";
		}

		/// <summary>
		/// Builds "SectorName.LevelFile" for a level in this sector, or returns null when the level
		/// is not a child or has no path.
		/// </summary>
		public string LevelPath(LevelField lLevel)
		{
		    if (lLevel == null)
		        return null;
            if (m_Levels == null)
                return null;

            for (var i = 0; i < m_Levels.Length; ++i)
            {
                if (m_Levels[i] == null)
                    continue;

                // Matches by reference, so an equal but distinct LevelField is not found.
                if (m_Levels[i] == lLevel)
                {
                    var vLevelPath = m_Levels[i].Path;
                    if (vLevelPath == null)
                        return null;
                    vLevelPath = vLevelPath.Split('/').Last();
                    // Drops the last six characters of the file name, assuming a six-character
                    // extension; a file name shorter than six characters makes Substring throw.
                    vLevelPath = vLevelPath.Substring(0, vLevelPath.Length - 6);

                    return string.Format("{0}.{1}", ToString(), vLevelPath);
                }
            }

            return null;
		}

		/// <summary>
		/// Name shown to end user.
		/// </summary>
		public string SectorName { get { return LocalisationManager.Instance.GetLocalisation(m_LocalisedSectorName); } }
        /// <summary>
        /// Amount of stars required to unlock sector.
        /// </summary>
        public int StarsToUnlockSector 
        {
            get { return (int)m_StarsToUnlockSector; }
        }

		/// <summary>
		/// Returns true for an empty sector; a null m_Levels or null entry throws here, unlike the
		/// totals below, which skip nulls.
		/// </summary>
		public bool AllLevelsComplete
		{
			get
			{
				foreach (var vLevel in m_Levels)
				{
					if (vLevel.PersistentData.LevelComplete == false)
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Logs and reports zero rather than throwing when the reward array is null.
		/// </summary>
		public int SectorRewardLength 
		{ 
			get 
			{
				if (m_Reward == null)
				{
					Debug.LogError("[Sector] m_Reward array is null");
					return 0;
				}

				return m_Reward.Length;
			} 
		}

		public RewardItem GetSectorRewardItem(int lIndex)
		{
			// Reads m_Reward.Length without a null check, so a null array throws here even though
			// SectorRewardLength tolerates it.
			if (lIndex < 0 || lIndex >= m_Reward.Length)
			{
				Debug.LogError("[Sector] lIndex = " + lIndex + ". This is not a valid index to get sector reward item.");
				return null;
			}

			return m_Reward[lIndex];
		}

		/// <summary>
		/// The amount of beans found in the entire sector.
		/// </summary>
		public int DoodleBeansInSector
		{
			get
			{
				int vDoodleBeans = 0;
				if (m_Levels == null)
					return vDoodleBeans;

				foreach (var vLevel in m_Levels)
				{
					if (vLevel == null)
						continue;

					vDoodleBeans += vLevel.DoodleBeansInLevel;
				}

				return vDoodleBeans;
			}
		}
		/// <summary>
		/// The amount of beans the player collected in this sector.
		/// </summary>
		public int PlayersDoodleBeans
		{
			get
			{
				int vDoodleBeans = 0;
				if (m_Levels == null)
					return vDoodleBeans;

				foreach (var vLevel in m_Levels)
				{
					if (vLevel == null)
						continue;

					vDoodleBeans += vLevel.PersistentData.DoodleBeansCollectedCount;
				}

				return vDoodleBeans;
			}
		}
		
		/// <summary>
		/// The amount of stars found in the entire sector.
		/// </summary>
		public int StarsInSector
		{
			get
			{
				int vStars = 0;
				if (m_Levels == null)
					return vStars;

				foreach (var vLevel in m_Levels)
				{
					if (vLevel == null)
						continue;

					vStars += vLevel.StarsInLevel;
				}

				return vStars;
			}
		}
		/// <summary>
		/// The amount of stars the player collected in this sector.
		/// </summary>
		public int PlayersStars
		{
			get
			{
				int vStars = 0;
				if (m_Levels == null)
					return vStars;

				foreach (var vLevel in m_Levels)
				{
					if (vLevel == null)
						continue;

					vStars += vLevel.PersistentData.StarsCollectedCount;
				}

				return vStars;
			}
		}

		/// <summary>
		/// Named in the Constructor attribute on m_Reward, so the inspector calls this to create a
		/// new reward element of the type chosen in m_RewardItemType.
		/// </summary>
		public object AddActionReward()
		{
			StoreManagerSystem.RewardItem vItemAction = null;

			switch (m_RewardItemType)
			{
				case eRewardType.Continue:
				{
					vItemAction = new ContinueRewardItem();
					break;
				}
				case eRewardType.BlueCoin:
				{
					vItemAction = new BlueCoinRewardItem();
					break;
				}
				case eRewardType.CoinMagnetBoost:
				{
					vItemAction = new CoinMagnetBoostRewardItem();
					break;
				}
				case eRewardType.CoinMultiplierBoost:
				{
					vItemAction = new CoinMultiplierBoostRewardItem();
					break;
				}
				case eRewardType.CheckpointFlagBoost:
				{
					vItemAction = new CheckpointFlagBoostRewardItem();
					break;
				}
				case eRewardType.Coin:
				{
					vItemAction = new CoinRewardItem();
					break;
				}
				case eRewardType.ShieldBoost:
				{
					vItemAction = new ShieldBoostRewardItem();
					break;
				}
				case eRewardType.DoodlerCowboy:
				{
					vItemAction = new DoodlerCowboyRewardItem();
					break;
				}
				case eRewardType.DoodlerSpace:
				{
					vItemAction = new DoodlerSpaceRewardItem();
					break;
				}
				case eRewardType.DoodlerParty:
				{
					vItemAction = new DoodlerPartyRewardItem();
					break;
				}
				default:
					// Any enum value without a case yields null, which the NotNull element rule on
					// m_Reward then reports.
					break;
			}

			return vItemAction;
		}

		[fsObject("SectorUserData.v1")]
		[Serializable]
		public class SectorUserData : NavUserData<SectorUserData>
		{
			[fsProperty]
			bool m_SectorUnlocked;
			[fsProperty]
			bool m_RewardGivenOut;

			public bool SectorUnlocked 
			{
				get
				{
					return m_SectorUnlocked;
				}
				set
				{
					// The flag is sticky: once true, assigning false leaves it true, yet each
					// assignment still saves.
					m_SectorUnlocked = m_SectorUnlocked || value;

					SaveChanges();
				}
			}

			public bool RewardGivenOut
			{
				get
				{
					return m_RewardGivenOut;
				}
				set
				{
					// Same one-way rule as SectorUnlocked, so a reward cannot be marked as not
					// given once it has been given.
					m_RewardGivenOut = m_RewardGivenOut || value;

					SaveChanges();
				}
			}

			// Construction
			protected SectorUserData(string lKey, int lStarsToUnlockSector)
				: base(lKey)
			{
				// A sector needing no stars starts unlocked; any positive requirement starts it
				// locked.
				if (lStarsToUnlockSector > 0)
					m_SectorUnlocked = false;
				else
					m_SectorUnlocked = true;
			}
			public static SectorUserData Factory(Sector lSector)
			{
				// The key combines the planet GUID and the sector's index, so reordering sectors
				// within a planet points them at different saved data.
				var vUserData = new SectorUserData("Planet:" + lSector.Planet.GUID + "Sector:" + lSector.Index, lSector.StarsToUnlockSector);

				// A damaged stored value makes the base Factory return null; the fresh instance
				// stands in for it, as LevelUserData does.
				return Factory(vUserData) ?? vUserData;
			}
		}

		/// <summary>
		/// Member order sets the serialised integer values, so inserting or reordering members
		/// changes which reward existing data selects.
		/// </summary>
		private enum eRewardType
		{
			BlueCoin,
			CheckpointFlagBoost,
			CoinMagnetBoost,
			CoinMultiplierBoost,
			Coin,
			Continue,
			ShieldBoost,
			DoodlerCowboy,
			DoodlerSpace,
			DoodlerParty,
		}
	}
}
