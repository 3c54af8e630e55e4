using System.Collections.Generic;

using UnityEngine;

using ZenveVio.FullSerializer;
using ZenveVio.Validation;

using UserDataNamespace;
using StoreManagerSystem;

using AdvancedInspector;

namespace LevelManagerNamespace
{
	/// <summary>
	/// Level group used by the level editor.
	/// Holds information about levels such as name, position etc.
	/// Reflects on the hierarchy and provides useful ToString
	/// </summary>
	[fsObject("SolarSystem.v1")]
	public class SolarSystem : NavCollection<SolarSystem, Planet>
	{
		// Serialised
		[NotNull]
		[StringMinLength(1)]
		[SerializeField]
		string m_SystemName;
		/// <summary>
		/// Validation requires at least one non-null planet, though the methods below still guard
		/// against null arrays and entries.
		/// </summary>
		[Background(1, .5f, 0)]
        [Spacing(10)]
		[Expandable(Expandable = true, Expanded = false)]
		[Validate]
		[NotNull(Field = true, Elements = true)]
		[MinSize(1)]
		[SerializeField]
		Planet[] m_Planets;

		// Accessors
		/// <summary>
		/// Planets define the worlds in this solar system
		/// </summary>
		protected override Planet[] ChildGroup { get { return m_Planets; } }

		// Methods
		/// <summary>
		/// Ties the previously undefined component to its parent group
		/// </summary>
		public void Initialize()
		{
			// Returns quietly when no planets are assigned; a null entry in the array still throws
			// on Initialize.
			if (m_Planets == null)
				return;

			foreach (var vPlanet in m_Planets)
				vPlanet.Initialize(this);
		}

		/// <summary>
		/// Default implementation of the ToString method.
		/// </summary>
		public override string ToString()
		{
			return m_SystemName ?? "(Missing Name)";
		}

		/// <summary>
		/// Goes through all children and returns their levels
		/// </summary>
		public IEnumerable<LevelField> Levels
		{
			// Deferred iterator: the planets are read only when enumerated, so later changes to
			// m_Planets show up in a fresh enumeration.
			get
			{
				if (m_Planets == null)
					yield break;

				foreach (var lPlanet in m_Planets)
				{
					if (lPlanet == null)
						continue;

					foreach (var lLevel in lPlanet.Levels)
						yield return lLevel;
				}
			}
		}

		/// <summary>
		/// Returns "System.Planet…" for the first planet that claims the level, or null if none
		/// does.
		/// </summary>
		public string LevelPath(LevelField lLevel)
		{
			if (lLevel == null)
				return null;
			if (m_Planets == null)
				return null;

			foreach (var vPlanets in m_Planets)
			{
				if (vPlanets == null)
					continue;

				string vPlanetPath = vPlanets.LevelPath(lLevel);
				if (vPlanetPath == null)
					continue;

				return string.Format("{0}.{1}", ToString(), vPlanetPath);
			}

			return null;
		}

		/// <summary>
		/// Name shown to end user.
		/// </summary>
		public string SystemName { get { return m_SystemName; } }

		/// <summary>
		/// The first non-null planet in array order, or null when there is none.
		/// </summary>
		public Planet First
		{
			get
			{
				if (m_Planets == null)
					return null;

				foreach (var vPlanet in m_Planets)
				{
					if (vPlanet == null)
						continue;

					return vPlanet;
				}

				return null;
			}
		}

		/// <summary>
		/// The amount of beans found in the entire solar system.
		/// </summary>
		public int DoodleBeansInSolarSystem
		{
			// The totals below skip null planets, so a partly filled array gives partial totals
			// rather than throwing.
			get
			{
				int vDoodleBeans = 0;
				if (m_Planets == null)
					return vDoodleBeans;

				foreach (var vPlanet in m_Planets)
				{
					if (vPlanet == null)
						continue;

					vDoodleBeans += vPlanet.DoodleBeansOnPlanet;
				}

				return vDoodleBeans;
			}
		}
		/// <summary>
		/// The amount of beans the player collected in the entire solar system.
		/// </summary>
		public int PlayersDoodleBeans
		{
			get
			{
				int vDoodleBeans = 0;
				if (m_Planets == null)
					return vDoodleBeans;

				foreach (var vPlanet in m_Planets)
				{
					if (vPlanet == null)
						continue;

					vDoodleBeans += vPlanet.PlayersDoodleBeans;
				}

				return vDoodleBeans;
			}
		}
		
		/// <summary>
		/// The amount of stars found in the entire solar system.
		/// </summary>
		public int StarsInSolarSystem
		{
			get
			{
				int vStars = 0;
				if (m_Planets == null)
					return vStars;

				foreach (var vPlanet in m_Planets)
				{
					if (vPlanet == null)
						continue;

					vStars += vPlanet.StarsOnPlanet;
				}

				return vStars;
			}
		}
		/// <summary>
		/// The amount of stars the player collected in the entire solar system.
		/// </summary>
		public int PlayersStars
		{
			get
			{
				int vStars = 0;
				if (m_Planets == null)
					return vStars;

				foreach (var vPlanet in m_Planets)
				{
					if (vPlanet == null)
						continue;

					vStars += vPlanet.PlayersStars;
				}

				return vStars;
			}
		}
	}
}
