/*
 * Class in the FFLevelEditorHelpers namespace that declares no members.
 */
using UnityEngine;

namespace FFLevelEditorHelpers
{
	public class PlayModeHelper
	{

	}
}
