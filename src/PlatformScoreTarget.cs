/*
 * Stores an inspector-editable score range, limited to 0 to 1000 and defaulting to 10 to 200, and
 * a 2.5 radius.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true)]
public class PlatformScoreTarget : MonoBehaviour 
{
    [SerializeField]
    [RangeValue(0,1000)]
    AdvancedInspector.RangeInt m_ScoreRange = new AdvancedInspector.RangeInt(10, 200);
    [SerializeField]
    float m_Radius = 2.5f;

    public void OnTriggerEnter(Collider lCollider)
    {

    }
}
