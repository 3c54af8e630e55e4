/*
 * Holds two static methods, CreateNewLevel and CreateNewCollectables, whose bodies are empty.
 */
using UnityEngine;

namespace FFLevelEditorHelpers
{
	public class SceneHelper
	{
		public static void CreateNewLevel()
		{
		}

		public static void CreateNewCollectables()
		{
		}
	}
}
