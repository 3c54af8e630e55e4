/*
 * Turns the object toward each camera as that camera is about to cull, optionally offsetting the
 * object first.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    [Tooltip("Enable this to force the object backwards in local space, useful if you want to make glows apear behind objects etc.")]
    [SerializeField] private bool m_PushBack = false;

    [Tooltip("Distance in local space an object should be moved backwards.")]
    [SerializeField] private float m_PushDistance = 0.0f;

    public bool PushBack { get { return m_PushBack; } set { m_PushBack = value; } }
    public float PushDistance { get { return m_PushDistance; } set { m_PushDistance = value; } }

    private void OnEnable()
    {
        // The handler runs for every camera's pre-cull, so the camera that renders last sets the
        // facing. Removing the handler before adding it prevents a double subscription.
        Camera.onPreCull -= this.LookAtCamera;
        Camera.onPreCull += this.LookAtCamera;
        
    }

    private void OnDisable()
    {
        Camera.onPreCull -= this.LookAtCamera;
    }

    private void LookAtCamera( Camera lCamera )
    {
        if (m_PushBack)
        {
            // Uses the world-space direction from the camera to the object, scaled by
            // m_PushDistance, as the object's local position.
            transform.localPosition = (transform.position - lCamera.transform.position).normalized * m_PushDistance;
        }

        transform.LookAt(lCamera.transform.position);
    }


}
