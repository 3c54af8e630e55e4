/*
 * Empty MonoBehaviour that runs in edit mode and is drawn with AdvancedInspector.
 */
using UnityEngine;

using AdvancedInspector;

[ExecuteInEditMode]
[AdvancedInspector]
public class LevelPathManager : MonoBehaviour {}
