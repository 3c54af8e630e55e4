/*
 * Plain class with no members, not derived from any Unity type.
 */
using UnityEngine;

public class LevelEditorSettings
{
}
