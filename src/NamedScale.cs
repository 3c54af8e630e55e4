/*
 * Serializable name and scale vector pair whose ToString returns the name.
 */
using UnityEngine;
using AdvancedInspector;

[System.Serializable]
[ExpandableAttribute()]
public class NamedScale
{
    public string m_Name;
    public Vector3 m_Scale;

    public override string ToString()
    {
        return m_Name;
    }
}
