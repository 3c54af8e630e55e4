/*
 * Stores a prefab's asset path and converts it into a Resources.Load path. That path is used both
 * to check that it resolves to a PlanetInstance and to load it at runtime.
 */
using UnityEngine;
using ZenveVio.Validation;

namespace LevelManagerNamespace
{
	[System.Serializable]
	public class PlanetPrefab
	: IValidatable
	{
		#region Fields
		[SerializeField, NotNull]
		private string m_AssetPath;
		#endregion

		#region Constructors
		public PlanetPrefab()
		{
			this.m_AssetPath = null;
		}
		#endregion

		#region Properties
		public string AssetPath { get { return this.m_AssetPath; } }
		#endregion

		public void Validate(ValidationResultBuilder lResult)
		{
			// Keeps what follows the last "Resources/" and drops the last seven characters for
			// ".prefab", so "Assets/Art/Resources/Planets/Blue.prefab" becomes "Planets/Blue".
			var llIndex = m_AssetPath.LastIndexOf("Resources/");
			if (llIndex < 0)
			{
				lResult.LogError("Planet prefab path is not a valid resources location.");
				return;
			}

			var llResourcesPath = m_AssetPath.Substring(llIndex + "Resources/".Length);
			llResourcesPath = llResourcesPath.Substring(0, llResourcesPath.Length - ".prefab".Length);
			var llPlanetPrefab = Resources.Load<PlanetInstance>(llResourcesPath);
			if (llPlanetPrefab == null)
			{
				lResult.LogError("Planet prefab instance does not exist in resources folder.");
				return;
			}

			// Validates a temporary instance and then destroys it immediately, so no copy is left
			// in the scene.
			var llPlanetInstance = GameObject.Instantiate<PlanetInstance>(llPlanetPrefab);
			llPlanetInstance.Validate(lResult);
			UnityEngine.Object.DestroyImmediate(llPlanetInstance.gameObject);
		}

		public PlanetInstance Planet
		{
			get
			{
				var llIndex = m_AssetPath.LastIndexOf("Resources/");
				if (llIndex < 0)
				{
					Debug.LogError("[Planet Prefab] Planet prefab path is not a valid resources location.");
					return null;
				}

				// Same path derivation as Validate; the asset is loaded again on each read.
				var llResourcesPath = m_AssetPath.Substring(llIndex + "Resources/".Length);
				llResourcesPath = llResourcesPath.Substring(0, llResourcesPath.Length - ".prefab".Length);
				Debug.Log(llResourcesPath);
				return Resources.Load<PlanetInstance>(llResourcesPath);
			}
		}
	}
}
