/*
 * Keeps this transform at a fixed distance from another transform and raised by height, facing
 * back toward it, and preserves the direction it currently approaches from.
 */
using UnityEngine;

public class FollowGameObject : MonoBehaviour
{
    public Transform followGameObject;
    public float distance;
    public float height = 1f;

    void Start()
    {
        
    }

    void Update()
    {
        Vector3 lHeightOffset = new Vector3(0,height,0);
        // Direction from the target to this object, with the height removed. For example, self at
        // (0,1,-5), target at the origin and height 1 gives (0,0,-1), and with distance 3 the
        // result is (0,1,-3).
        Vector3 lDirection = transform.localPosition - lHeightOffset - followGameObject.localPosition;
        lDirection.Normalize();

        transform.localPosition = followGameObject.localPosition + lDirection * distance + lHeightOffset;
        transform.localRotation = Quaternion.LookRotation(-lDirection);
    }

    public void SetInitialPositionAndOrientation()
    {
        if(followGameObject != null)
        {
            transform.localRotation = followGameObject.localRotation;
            transform.localPosition = followGameObject.localPosition;
            // Starts the follower in front of the target along its forward axis, lifted by height.
            // There is no null check in Update, unlike this method.
            transform.localPosition += followGameObject.forward * distance + new Vector3(0, height, 0);
        }
    }
}
