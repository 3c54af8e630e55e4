/*
 * Represents a planet on the level map as the sector components found in its hierarchy. Awake
 * collects the sectors once, in hierarchy order. Init must run after Awake: it binds the planet
 * data and gives each sector component the planet's sector at the same index, stopping at the
 * first failure. Validate checks that the collected sectors still match the active, enabled ones
 * in the hierarchy. The count properties sum per-sector totals, which in turn sum per-level
 * values.
 */
using System;
using System.Collections.Generic;
using ZenveVio.Validation;
using UnityEngine;
using System.Linq;

namespace LevelManagerNamespace
{
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	public class PlanetInstance : MonoBehaviour {

        Planet m_PlanetData;
        SectorInstance[] m_Sectors;

        void Awake()
        {
            List<SectorInstance> sectors = new List<SectorInstance>(8);
            FindSectors(sectors, transform);
            m_Sectors = sectors.ToArray();
        }

        public bool Init(Planet lData)
        {
            if( lData == null )
            {
                Debug.LogError("[PlanetInstance] Tried to initialize planet with null data.");
                return false;
            }

            // Init works only once; a second call is refused, just as SectorInstance refuses to be
            // reinitialized.
            if( m_PlanetData != null )
            {
                Debug.LogError("[PlanetInstance] Tried to reinitialize exisitng planet instance.");
                return false;
            }

            m_PlanetData = lData;
            gameObject.name = lData.InspectorName;

            // Sector component s receives the data at index s, so the hierarchy order must match
            // the data's sector order. Sectors before a failing one stay initialized.
            for(int s=0;s<m_Sectors.Length;s++)
            {
                if( !m_Sectors[s].Init( lData[s] ))
                {
                    return false;
                }
            }

            return true;
        }

        public int SectorCount
		{
			// Returns zero before Awake has collected the sectors.
			get { return m_Sectors == null ? 0 : m_Sectors.Length; }
		}

        /// <summary>
        /// Use for scrolling playertoken to level
        /// </summary>
        public SectorInstance GetSector( int lIndex )
        {
            if( m_Sectors == null )
            {
                return null;
            }

            // Out-of-range indices return null instead of throwing; for example, an index equal to
            // SectorCount gives null.
            if( lIndex < 0 || lIndex >= m_Sectors.Length )
            {
                return null;
            }

            return m_Sectors[lIndex];
        }

        public void Validate(ValidationResultBuilder lResult)
        {
            if( m_Sectors.Length == 0 )
            {
                lResult.LogError("Could not find any valid sectors on planet");
                return;
            }

            // GetComponentsInChildren also finds a sector on this object itself, and sectors
            // nested under another sector. FindSectors collects neither, so such layouts fail the
            // count comparison below.
            SectorInstance[] sectors = GetComponentsInChildren<SectorInstance>().Where( s => { return s.gameObject.activeInHierarchy && s.enabled; }).ToArray();

            bool failed = m_Sectors.Length != sectors.Length;

            if( failed )
            {
                lResult.LogError("Planet contained invalid sectors.");
                return;
            }

            foreach(SectorInstance s in m_Sectors)
            {
                s.Validate(lResult);
            }
        }


        /// <summary>
        /// Walks active children depth-first. An enabled SectorInstance is collected and its
        /// subtree is not searched further; any other active child is searched recursively.
        /// Inactive children are skipped together with everything under them.
        /// </summary>
        void FindSectors(List<SectorInstance> lSectors, Transform lTransform)
        { 
            if( lSectors == null )
            {
                return;
            }

            for( int c=0;c<lTransform.childCount;c++)
            {
                Transform child = lTransform.GetChild(c);

                if( !child.gameObject.activeInHierarchy )
                {
                    continue;
                }

                SectorInstance sector = child.GetComponent<SectorInstance>();

                if( sector && sector.enabled )
                {
                    lSectors.Add(sector);
                }
                else
                {
                    FindSectors(lSectors, child);
                }
            }
        }

		public LevelField GetNextLevel(LevelField lCurrentLevel)
		{
			// Searches by reference. Returns the next level, or null when the given one is last.
			// If the level is not on this planet, it logs an error and returns null.
			for (int i = 0; i < m_PlanetData.Levels.Count(); i++) {
				if (m_PlanetData.Levels.ElementAt(i) == lCurrentLevel) {
					if (i < m_PlanetData.Levels.Count() - 1) {
						return m_PlanetData.Levels.ElementAt (i + 1);
					} else {
						return null;
					}
				}
			}

			Debug.LogError ("[PlanetInstance] Unable to find level on planet: " + m_PlanetData.InspectorName);
			return null;
		}

        public string PlanetName
        {
            // Returns "Missing" until Init has stored the planet data.
            get { return m_PlanetData == null ? "Missing" : m_PlanetData.PlanetName; }
        }

		public int PlayerDoodleBeansCount
		{
			get {
				int count = 0;
				for( int i = 0; i < m_Sectors.Length; i++ ){
					count += m_Sectors [i].PlayerDoodleBeansCount;
				}
				return count;
			}
		}

		public int TotalDoodleBeansCount
		{
			get {
				int count = 0;
				for( int i = 0; i < m_Sectors.Length; i++ ){
					count += m_Sectors [i].TotalDoodleBeansCount;
				}
				return count;
			}
		}

		public int PlayerStarsCount
		{
			get {
				int count = 0;
				for( int i = 0; i < m_Sectors.Length; i++ ){
					count += m_Sectors [i].PlayerStarsCount;
				}
				return count;
			}
		}

		public int TotalStarsCount
		{
			get {
				int count = 0;
				for( int i = 0; i < m_Sectors.Length; i++ ){
					count += m_Sectors [i].TotalStarsCount;
				}
				return count;
			}
		}

    }
}
