/*
 * Serializable pairing of a curve with a name; ToString returns the name, so anything printing an
 * entry shows that name rather than the type.
 */
using UnityEngine;
using AdvancedInspector;

[System.Serializable]
[AdvancedInspector(true)]
[ExpandableAttribute(true)]
public class CurveStore
{
    public AnimationCurve m_Curve;
    public string m_CurveName = string.Empty;

    public override string ToString()
    {
        return m_CurveName;
    }
}
