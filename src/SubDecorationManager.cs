/*
 * Component that holds a serialized reference to a SubDecorationData asset.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector()]
[ExecuteInEditMode()]
public class SubDecorationManager : MonoBehaviour
{
	[SerializeField()]
	SubDecorationData m_DecorationData = null;
}
