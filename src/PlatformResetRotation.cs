/*
 * Pins an object's rotation axis by axis using the same scheme as position. A Local axis sets its
 * Euler angle relative to the parent, and a World axis sets an absolute world Euler angle. The
 * reset runs on enable, on DoUpdate, and every LateUpdate when continuous, so it overrides
 * rotation made in Update.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true)]
public class PlatformResetRotation: MonoBehaviour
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
    Vector3 m_Rotation = Vector3.zero;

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
        Vector3 lRotation, lFlipped;
        // m_Rotation is in degrees; each axis goes either to the local rotation or to the world
        // angles, with 0 left in the other vector.
        if (m_XAxis == eAxisType.Local)
        {
            lRotation.x = m_Rotation.x;
            lFlipped.x = 0;
        }
        else
        {
            lRotation.x = 0;
            lFlipped.x = m_Rotation.x;
        }

        if (m_YAxis == eAxisType.Local)
        {
            lRotation.y = m_Rotation.y;
            lFlipped.y = 0;
        }
        else
        {
            lRotation.y = 0;
            lFlipped.y = m_Rotation.y;
        }

        if (m_ZAxis == eAxisType.Local)
        {
            lRotation.z = m_Rotation.z;
            lFlipped.z = 0;
        }
        else
        {
            lRotation.z = 0;
            lFlipped.z = m_Rotation.z;
        }

        // reset local
        transform.localRotation = Quaternion.Euler(lRotation);

        // set flipped axis
        if (m_XAxis == eAxisType.Local)
        {
            // Local axes take their angle back from the world rotation produced by the local
            // write, read as eulerAngles from 0 to 360. All three world angles are then combined
            // into one Euler rotation. Example: Y World at 90, with X and Z Local at 0 under an
            // unrotated parent, gives a world Euler of (0, 90, 0).
            lFlipped.x = transform.rotation.eulerAngles.x;
        }
        if (m_YAxis == eAxisType.Local)
        {
            lFlipped.y = transform.rotation.eulerAngles.y;
        }
        if (m_ZAxis == eAxisType.Local)
        {
            lFlipped.z = transform.rotation.eulerAngles.z;
        }

        // move
        transform.rotation = Quaternion.Euler(lFlipped);
    }
}
