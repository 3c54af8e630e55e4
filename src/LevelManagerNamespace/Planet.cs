/*
 * Describes one planet in the level hierarchy: its solar-system parent, its sectors as children, a
 * GUID, an inspector name, a localisation key and a reference to its prefab. Initialize wires
 * parent links downward, first for this planet and then for each sector, so SolarSystem stays
 * unset until the owner calls it. The analytics totals and the Levels and LevelPath helpers all
 * walk m_Sectors in array order and skip null entries. Display text comes either from the raw
 * inspector name or, through PlanetName, from the localisation manager.
 */
using AdvancedInspector;
using ZenveVio;
using ZenveVio.Validation;
using ZenveVio.FullSerializer;
using System.Collections.Generic;
using UnityEngine;
using UserDataNamespace;

namespace LevelManagerNamespace
{
    [fsObject("Planet.v1")]
    public class Planet : NavNode<Planet, SolarSystem, Sector>
    {
        #region Fields
        [NotNull, StringMinLength(1), SerializeField, Tooltip("Name shown in the inspector.")]
        private string m_PlanetName;
        [SerializeField, HideInInspector]
        private string m_LocalisedPlanetName;
        [SerializeField, NotNull, StringLength(36)]
        private string m_GUID;
        [SerializeField, Validate, NotNull]
        private PlanetPrefab m_PlanetPrefab;
        [SerializeField, Spacing(10), Background(1, 0, 0), Expandable(Expandable = true, Expanded = false), Validate, NotNull(Field = true, Elements = true), MinSize(1)]
        private Sector[] m_Sectors;
        #endregion

        #region Constructors
        public Planet()
        {
            // Every new planet gets a fresh GUID; Guid.ToString() gives the 36-character
            // hyphenated form that the StringLength(36) check expects.
            this.m_GUID = global::System.Guid.NewGuid().ToString();
        }
        #endregion

        #region INavNode Implementatin
        /// <summary>
        /// Supplies the sector array as the child group for the NavNode base.
        /// </summary>
        protected override Sector[] ChildGroup { get { return m_Sectors; } }
        public SolarSystem SolarSystem { get { return Parent; } }
        #endregion

        #region Initialization
        public void Initialize(SolarSystem lSolarSystem)
        {
            // The parent is set before the sectors are initialized, so each sector is handed a
            // planet whose solar system is already attached.
            this.SetParent(lSolarSystem);
            if (this.m_Sectors == null)
            {
                return;
            }
            for (int i = 0; i < this.m_Sectors.Length; i++)
            {
                this.m_Sectors[i].Initialize(this);
            }
        }
        #endregion

        #region Stringify
        public override string ToString()
        {
            // Uses the inspector name, not the localised one, so level paths built by LevelPath
            // don't depend on localisation.
            return this.m_PlanetName ?? "(Missing Name)";
        }
        #endregion

        public string InspectorName
        {
            get
            {
                return this.m_PlanetName;
            }
        }

        #region Properties
        /// <summary>
        /// Inspector-only view of the stored localisation key as an enum; Enum.Parse throws if the
        /// stored string is null or isn't a LocalisationEnum member name.
        /// </summary>
        [InspectAttribute]
        private LocalisationEnum LocalisedPlanetName_
        {
            get
            {
                return (LocalisationEnum)global::System.Enum.Parse(typeof(LocalisationEnum), m_LocalisedPlanetName);
            }

            set
            {
                m_LocalisedPlanetName = value.ToString();
            }
        }

        /// <summary>
        /// The text is fetched from the localisation manager on each read rather than stored here.
        /// </summary>
        public string PlanetName
        {
            get
            {
                return Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(m_LocalisedPlanetName);
            }
        }

        public string GUID
        {
            get
            {
                return this.m_GUID;
            }
        }

        /// <summary>
        /// Loads the prefab from Resources on every read through PlanetPrefab.Planet. Returns null
        /// when no prefab is assigned or its path isn't under a Resources folder.
        /// </summary>
        public PlanetInstance PlanetInstance
        {
            get
            {
                if (m_PlanetPrefab == null)
                {
                    return null;
                }
                return m_PlanetPrefab.Planet;
            }
        }

        #endregion

        #region Analytics

        /// <summary>
        /// Sum over non-null sectors; a planet whose sector array is null counts as 0.
        /// </summary>
        public int DoodleBeansOnPlanet
        {
            get
            {
                int count = 0;

                if (this.m_Sectors == null)
                {
                    return count;
                }
                foreach (Sector llSector in this.m_Sectors)
                {
                    if (llSector == null)
                    {
                        continue;
                    }
                    count += llSector.DoodleBeansInSector;
                }

                return count;
            }
        }

        public int PlayersDoodleBeans
        {
            get
            {
                int count = 0;

                if (this.m_Sectors == null)
                {
                    return count;
                }
                foreach (Sector llSector in this.m_Sectors)
                {
                    if (llSector == null)
                    {
                        continue;
                    }
                    count += llSector.PlayersDoodleBeans;
                }

                return count;
            }
        }

        public int StarsOnPlanet
        {
            get
            {
                int count = 0;

                if (this.m_Sectors == null)
                {
                    return count;
                }
                foreach (Sector llSector in this.m_Sectors)
                {
                    if (llSector == null)
                    {
                        continue;
                    }
                    count += llSector.StarsInSector;
                }

                return count;
            }
        }

        public int PlayersStars
        {
            get
            {
                int count = 0;

                if (this.m_Sectors == null)
                {
                    return count;
                }
                foreach (Sector llSector in this.m_Sectors)
                {
                    if (llSector == null)
                    {
                        continue;
                    }
                    count += llSector.PlayersStars;
                }

                return count;
            }
        }

        #endregion

        #region IValidatable Implementation
        /// <summary>
        /// Streams each level of each non-null sector in array order, relying on Sector being
        /// enumerable over LevelField.
        /// </summary>
        public IEnumerable<LevelField> Levels
        {
            get
            {
                if (m_Sectors == null)
                {
                    yield break;
                }
                foreach (var llSector in m_Sectors)
                {
                    if (llSector == null)
                    {
                        continue;
                    }
                    foreach (var llLevel in llSector)
                    {
                        yield return llLevel;
                    }
                }
            }
        }

        /// <summary>
        /// Asks each sector in turn and returns the first hit prefixed with this planet's name, as
        /// "Mars." plus the sector's path. Returns null for a null level, a null sector array or no
        /// match.
        /// </summary>
        public string LevelPath(LevelField lLevel)
        {
            if (lLevel == null)
            {
                return null;
            }
            if (m_Sectors == null)
            {
                return null;
            }
            foreach (var llSector in m_Sectors)
            {
                if (llSector == null)
                {
                    continue;
                }
                var llLevelPath = llSector.LevelPath(lLevel);
                if (llLevelPath == null)
                {
                    continue;
                }
                return string.Format("{0}.{1}", ToString(), llLevelPath);
            }
            return null;
        }
        #endregion
    }
}
