/*
 * Pins an object's position axis by axis. A Local axis uses m_Position as the offset from the
 * parent, and a World axis uses it as an absolute world coordinate. The reset runs on enable, on
 * DoUpdate, and in LateUpdate when continuous. Because LateUpdate follows every Update call, it
 * overrides any movement made there in the same frame.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true)]
public class PlatformResetPosition : MonoBehaviour 
{
    private enum eAxisType
    {
        Local = 0,
        World = 1        
    }
	
    [SerializeField]
    eAxisType m_XAxis = eAxisType.Local;
    [SerializeField]
    eAxisType m_YAxis = eAxisType.Local;
    [SerializeField]
    eAxisType m_ZAxis = eAxisType.Local;

    [SerializeField]
    Vector3 m_Position = Vector3.zero;

    [SerializeField]
    bool m_ContinusUpdate = false;

    void OnEnable()
    {
        DoReset();
    }

    public void DoUpdate()
    {
        DoReset();
    }

    public void LateUpdate()
    {
        if (m_ContinusUpdate)
            DoReset();
    }

    void DoReset()
    {
        Vector3 lPosition, lFlipped;
        // Local axes go into lPosition and World axes into lFlipped, and the other vector holds 0
        // on that axis for now.
        if (m_XAxis == eAxisType.Local)
        {
            lPosition.x = m_Position.x;
            lFlipped.x = 0;
        }
        else
        {
            lPosition.x = 0;
            lFlipped.x = m_Position.x;
        }

        if (m_YAxis == eAxisType.Local)
        {
            lPosition.y = m_Position.y;
            lFlipped.y = 0;
        }
        else
        {
            lPosition.y = 0;
            lFlipped.y = m_Position.y;
        }

        if (m_ZAxis == eAxisType.Local)
        {
            lPosition.z = m_Position.z;
            lFlipped.z = 0;
        }
        else
        {
            lPosition.z = 0;
            lFlipped.z = m_Position.z;
        }

        // Reset our position
        transform.localPosition = lPosition;

        // Reset theflipped axis
        if(m_XAxis == eAxisType.Local)
        {
            // After the local write, each Local axis copies back its resulting world value, so the
            // final world write keeps it. Example: X World at 5, Y and Z Local: the local position
            // becomes (0, y, z), then the world position becomes (5, world y, world z).
            lFlipped.x = transform.position.x;

        }
        if(m_YAxis == eAxisType.Local)
        {
            lFlipped.y = transform.position.y;
        }

        if(m_ZAxis == eAxisType.Local)
        {
            lFlipped.z = transform.position.z;
        }
        // move 
        transform.position = lFlipped;
    }
}
