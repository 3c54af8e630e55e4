/*
 * Spreads this object's children evenly along local Z across m_Lenght and shifts each sideways in
 * X by m_Width times m_PositionCurve.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector( true, false )]
public class ObjectPath : MonoBehaviour
{

    [SerializeField] 
    private AnimationCurve m_PositionCurve;

    [SerializeField] 
    private float m_Width;

    [SerializeField] 
    private float m_Lenght;

	[Inspect]
    private void UpdatePath()
    {
        int length = transform.childCount;
        float lenghtstep = m_Lenght / length;

        Transform lObject = null;

        Vector3 pos = Vector3.zero;

        for(int i = 0; i < length ; ++i)
        {
            lObject = transform.GetChild( i );

            pos.z = lenghtstep * i;
            // The curve input works out to i divided by the child count, so 4 children sample 0,
            // 0.25, 0.5 and 0.75, and the input never reaches 1.
            pos.x = m_Width * m_PositionCurve.Evaluate( 1.0f/m_Lenght * pos.z );

            lObject.localPosition = pos;          
        }
    }
}
