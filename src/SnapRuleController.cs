/*
 * Holds a serialized SnapRule asset reference, hidden from the inspector.
 */
using AdvancedInspector;
using UnityEngine;

[AdvancedInspector(true, false)]
public class SnapRuleController : MonoBehaviour
{
    [SerializeField, HideInInspector]
    protected SnapRule m_SnapRule;
}
