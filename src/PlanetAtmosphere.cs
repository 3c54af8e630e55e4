/*
 * Before each camera culls, places the object on its parent's origin and pushes it m_Offset
 * further along the camera's line of sight. It then turns the object to face the camera and
 * rescales it so it looks as large as it would at the origin.
 */
using UnityEngine;

public class PlanetAtmosphere : MonoBehaviour {
    #region Public Properties

    [SerializeField] private float m_Offset;

    #endregion

    #region Private Properties

    private Vector3 m_OriginalScale;

    #endregion

    #region MonoBehaviour Methods

	private void Awake () 
	{
		m_OriginalScale = transform.localScale;
	}

    private void OnEnable()
    {
        // Removing first keeps the handler from being registered twice.
        Camera.onPreCull -= Position;
        Camera.onPreCull += Position;
    }

    private void OnDisable()
    {
        Camera.onPreCull -= Position;
    }

    #endregion
  
    #region Private Methods

	private void Position (Camera lCamera) 
	{
        transform.localPosition = Vector3.zero;

        var llDirection = transform.position - lCamera.transform.position;
        var llDistance = llDirection.magnitude;

        if (llDistance == 0.0f)
        {
            transform.position = lCamera.transform.position;
            transform.rotation = lCamera.transform.rotation;
            return;
        }
        else
        {
            transform.position = transform.position + llDirection.normalized * (m_Offset);
            transform.LookAt(lCamera.transform.position, lCamera.transform.up);
        }

        // With a distance of 10 and an offset of 2, the scale becomes 1.2 times the original,
        // matching the extra 2 units of depth.
        transform.localScale = m_OriginalScale * ((llDistance + m_Offset) / llDistance);
	}

    #endregion
}
