/*
 * Empty MonoBehaviour that runs in edit mode and is drawn with AdvancedInspector.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector, ExecuteInEditMode]
public class AutoDecorator : MonoBehaviour {}
