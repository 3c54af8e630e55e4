/*
 * Holds the serialized array of solar systems that makes up the level data, and validates content
 * that arrives as a JSON-like dictionary. RuntimeValidate round-trips that dictionary through
 * MiniJSON and FullSerializer into a fresh cache and runs the validation framework on the result.
 * Validate here rejects level GUIDs that are used more than once. Initialize passes initialization
 * down to each system after loading. The nested enumerator walks the systems by position through
 * the public indexer and Length.
 */
using System;
using System.IO;
using BrivaRo.MiniJSON;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ZenveVio.FullSerializer;
using ZenveVio;
using ZenveVio.Validation;
using AdvancedInspector;
using EvneDor.StaticDataAPI.StaticDataCache;

namespace LevelManagerNamespace
{
	[fsObject("LevelManagerCache.v1")]
	public class LevelManagerCache : StaticDataCache
	, IValidatable
	, IInitializable
	, System.Collections.Generic.IEnumerable<SolarSystem>
	{
		#region Fields
		[SerializeField, Background(0f, 0.75f, 0f), Expandable(Expandable = true, Expanded = false), Validate, NotNull(Field = true, Elements = true), MinSize(1)]
		private SolarSystem[] m_Systems;
		#endregion

		#region Contructors
		/// <summary>
		/// Starts with an empty array so Length and enumeration work before any data is
		/// deserialized into it.
		/// </summary>
		public LevelManagerCache() : base()
		{
			this.m_Systems = new SolarSystem[0];
		}
		#endregion

		#region StaticData Interfaces and Implementation
		public void Initialize()
		{
			if (this.m_Systems == null)
			{
				return;
			}

			foreach (SolarSystem llSystem in this.m_Systems)
			{
				llSystem.Initialize();
			}
		}

		public override string SectorName
		{
			get { return "LevelManager"; }
		}

		#region Stringify
		public override string ToString()
		{
			return "LevelManager";
		}
		#endregion
		#endregion

		#region IEnumerable<SolarSystem> Implementation
		public System.Collections.Generic.IEnumerator<SolarSystem> GetEnumerator()
		{
			return new LevelManagerCacheEnum(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public class LevelManagerCacheEnum : System.Collections.Generic.IEnumerator<SolarSystem>
		{
			private LevelManagerCache m_LevelManagerCache;
			/// <summary>
			/// Starts before the first element. MoveNext advances first and then checks the bound,
			/// so with 3 systems it returns true for 0, 1 and 2 and false on reaching 3.
			/// </summary>
			private int m_Position = -1;

			public LevelManagerCacheEnum(LevelManagerCache lLevelManagerCache)
			{
				this.m_LevelManagerCache = lLevelManagerCache;
				this.m_Position = -1;
			}

			public SolarSystem Current { get { return this.m_LevelManagerCache[this.m_Position]; } }
			object System.Collections.IEnumerator.Current { get { return this.m_LevelManagerCache[this.m_Position]; } }

			bool System.Collections.IEnumerator.MoveNext()
			{
				if (this.m_LevelManagerCache == null)
				{
					return false;
				}
				this.m_Position++;
				return this.m_Position < this.m_LevelManagerCache.Length;
			}

			void System.Collections.IEnumerator.Reset()
			{
				this.m_Position = -1;
			}

			/// <summary>
			/// Dropping the cache reference makes any later MoveNext return false.
			/// </summary>
			public void Dispose()
			{
				this.m_LevelManagerCache = null;
			}
		}
		#endregion
		#region Properties
		public SolarSystem this[int lIndex] { get { return this.m_Systems[lIndex]; } }
		public int Length { get { return this.m_Systems == null ? 0 : this.m_Systems.Length; } }
		#endregion

		#region Validate
		protected override bool BuildtimeValidate(Dictionary<string, object> lContent)
		{
			return RuntimeValidate(lContent);
		}

		/// <summary>
		/// The dictionary is turned back into JSON text so FullSerializer can parse it.
		/// AssertSuccess throws when deserialization fails, and the catch turns that into a logged
		/// false.
		/// </summary>
		protected override bool RuntimeValidate(Dictionary<string, object> lContent)
		{
			string llJsonData = Json.Serialize(lContent);

			if (llJsonData == null)
			{
				Debug.LogError("Capsule manager validation error, static data cache is invalid. No capsule rewards are loaded.");
				return false;
			}

			try
			{
				fsData data = fsJsonParser.Parse(llJsonData);

				fsSerializer serializer = SerializerConstructor.GetSerializer();

				DataRepresentation llData = new DataRepresentation();

				serializer.TryDeserialize<DataRepresentation>(data, ref llData).AssertSuccess();

				if (llData == null)
				{
					Debug.LogError("Level manager validation error, serialization error.");
					return false;
				}

				if (llData.LevelManagerCacheInstance == null)
				{
					Debug.LogError("Level manager validation error, data contained no level manager cache instance.");
					return false;
				}

				// validate LevelManagerCache from data
				ValidationResult validationResult = Validator.Validate(llData.LevelManagerCacheInstance);
				if (!validationResult.Valid)
				{
					Debug.LogError(validationResult.Log);
					return false;
				}
			}
			catch (Exception llException)
			{
				Debug.LogError("Level manager error, static data cache is invalid: " + llException.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Wrapper matching the stored layout, in which the cache object sits under the "$data"
		/// key.
		/// </summary>
		private class DataRepresentation
		{
			#region Getters

			public LevelManagerCache LevelManagerCacheInstance
			{
				get { return this.m_Data; }
			}

			#endregion

			#region Variables
			[SerializeField, fsProperty("$data")]
			private LevelManagerCache m_Data;

			#endregion
		}

		/// <summary>
		/// Runs only when earlier checks passed. Every level that shares its Guid with another
		/// entry is logged, so levels A(g1), B(g2), C(g1) report both A and C. The pairwise scan
		/// grows with the square of the level count.
		/// </summary>
		public void Validate(ValidationResultBuilder lResult)
		{
			if (!lResult.Valid)
				return;

			LevelField[] llLevels = (from llLevel in Levels
									 select llLevel).ToArray<LevelField>();

			LevelField[] llDuplicateLevels = (from llLevel in llLevels
											  where llLevels.Any((LevelField lPair) => lPair.Guid == llLevel.Guid && lPair != llLevel)
											  select llLevel).ToArray();

			foreach (LevelField llLevel in llDuplicateLevels)
			{
				lResult.LogError(string.Format("{0}: Level used multiple times, {1}", llLevel.Path ?? "'null'", LevelPath(llLevel) ?? "'null'"));
			}
		}
		#endregion

		#region Utility
		/// <summary>
		/// Lazily yields every level of every non-null system; a null m_Systems gives an empty
		/// sequence.
		/// </summary>
		private IEnumerable<LevelField> Levels
		{
			get
			{
				if (m_Systems == null)
				{
					yield break;
				}
				foreach (var llSolarSystem in m_Systems)
				{
					if (llSolarSystem == null)
					{
						continue;
					}
					foreach (var llLevel in llSolarSystem.Levels)
					{
						yield return llLevel;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first path any system reports, prefixed with "LevelManager." from ToString,
		/// or null when no system contains the level.
		/// </summary>
		private string LevelPath(LevelField lLevel)
		{
			if (lLevel == null)
			{
				return null;
			}
			if (m_Systems == null)
			{
				return null;
			}
			foreach (var llSolarSystem in m_Systems)
			{
				if (llSolarSystem == null)
				{
					continue;
				}
				var llLevelPath = llSolarSystem.LevelPath(lLevel);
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
