/*
 * Exposes the loaded level data, held in the inherited m_Cache, as an indexable and enumerable
 * list of solar systems, and derives progress figures from it. The totals add up per-system
 * counts. The sector queries flatten systems into planets and planets into sectors. They then
 * filter on each sector's persistent unlock and reward flags and the GameController's
 * collected-star count, and sort by StarsToUnlockSector.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenveVio;
using AdvancedInspector;
using LevelManagerNamespace;

namespace LevelManagerNamespace
{
[CreateAssetMenu(menuName = "Controllers/Level Manager", fileName = "LevelManager")]
[AdvancedInspector.AdvancedInspector(true, false)]
public class LevelManager : StaticDataManagerBase<LevelManager, LevelManagerCache>
, System.Collections.Generic.IEnumerable<SolarSystem>
{
	public SolarSystem this[int lIndex] { get { return m_Cache[lIndex]; } }
	/// <summary>
	/// Reports 0 while no cache is loaded, whereas the indexer reads m_Cache directly.
	/// </summary>
	public int Length { get { return m_Cache == null ? 0 : m_Cache.Length; } }
	protected override string Collection { get { return "meta.StaticData_LevelManager"; } }

	#region Analytics

	public int DoodleBeansTotal
	{
		get
		{
			int count = 0;

			if (m_Cache.Length < 0)
			{
				return count;
			}
			foreach (var lSolarSystem in m_Cache)
			{
				count += lSolarSystem.DoodleBeansInSolarSystem;
			}

			return count;
		}
	}

	public int PlayersDoodleBeans
	{
		get
		{
			int count = 0;

			if (m_Cache.Length < 0)
			{
				return count;
			}
			foreach (var lSolarSystem in m_Cache)
			{
				count += lSolarSystem.PlayersDoodleBeans;
			}

			return count;
		}
	}

	public int StarsTotal
	{
		get
		{
			int count = 0;

			if (m_Cache.Length < 0)
			{
				return count;
			}
			foreach (var lSolarSystem in m_Cache)
			{
				count += lSolarSystem.StarsInSolarSystem;
			}

			return count;
		}
	}

	public int PlayersStars
	{
		get
		{
			int count = 0;

			if (m_Cache.Length < 0)
			{
				return count;
			}
			foreach (var lSolarSystem in m_Cache)
			{
				count += lSolarSystem.PlayersStars;
			}

			return count;
		}
	}

	/// <summary>
	/// Sectors the player can afford but hasn't unlocked yet, cheapest first: a locked sector
	/// needing 30 stars is included once PlayersStarsCollected reaches 30.
	/// </summary>
	public List<Sector> GetSectorsToUnlock
	{
		get
		{
			return (from llSolarSytem in m_Cache
					from llPlanet in llSolarSytem
					from llSector in llPlanet
					where !llSector.PersistentData.SectorUnlocked && 
					!(SingletonMonoBehaviour<GameController>.Instance.PlayersStarsCollected < llSector.StarsToUnlockSector)
					orderby llSector.StarsToUnlockSector
					select llSector).ToList();
		}
	}

	/// <summary>
	/// Ignores the player's stars, so it returns the cheapest locked sector even when it isn't
	/// affordable yet, or null when every sector is unlocked.
	/// </summary>
	public Sector NextLockedSector
	{
		get
		{
			return (from llSolarSytem in m_Cache
					from llPlanet in llSolarSytem
					from llSector in llPlanet
					where !llSector.PersistentData.SectorUnlocked
					orderby llSector.StarsToUnlockSector
					select llSector).FirstOrDefault();
		}
	}

	/// <summary>
	/// Takes the highest-threshold sector that is both unlocked and within the player's star count.
	/// OrderBy is stable, so among equal thresholds the one met last in system, planet and sector
	/// order wins; null if none match.
	/// </summary>
	public Sector LastSectorUnlocked
	{
		get
		{
			return (from llSolarSytem in m_Cache
					from llPlanet in llSolarSytem
					from llSector in llPlanet
					where SingletonMonoBehaviour<GameController>.Instance.PlayersStarsCollected >= llSector.StarsToUnlockSector && llSector.PersistentData.SectorUnlocked 
					orderby llSector.StarsToUnlockSector
					select llSector).LastOrDefault();
		}
	}

	/// <summary>
	/// Sectors whose levels are all complete but whose reward flag is still unset, in
	/// unlock-threshold order.
	/// </summary>
	public List<Sector> GetSectorsWithRewards
	{
		get
		{
			return (from llSolarSytem in m_Cache
					from llPlanet in llSolarSytem
					from llSector in llPlanet
					where llSector.AllLevelsComplete && !llSector.PersistentData.RewardGivenOut
					orderby llSector.StarsToUnlockSector
					select llSector).ToList();
		}
	}

	#endregion

	#region IEnumerable<SolarSystem> Implementation
	public System.Collections.Generic.IEnumerator<SolarSystem> GetEnumerator()
	{
		// An enumerator built over a null cache returns false from its first MoveNext, so foreach
		// over an unloaded manager yields nothing.
		if (m_Cache == null)
			return new LevelManagerCache.LevelManagerCacheEnum(null);
		return m_Cache.GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
	#endregion

}
}
