/*
 * Turns a bone toward the player every frame after animation, limited to lAngleLimit degrees from
 * its rest local rotation.
 */
using UnityEngine;

public class BoneLookAtPlayer : MonoBehaviour
{
    private Quaternion m_InitialRotation;

    [SerializeField]
    private float lAngleLimit = 30.0f;


    void Awake()
    {
        m_InitialRotation = transform.localRotation;
    }

    void LateUpdate()
    {
        if (SingletonMonoBehaviour<PlayerController>.Instance == null)
        {
            return;
        }

        // Resetting first makes each frame's look start from the rest pose and use that pose's up
        // vector.
        transform.localRotation = m_InitialRotation;

        transform.LookAt(SingletonMonoBehaviour<PlayerController>.Instance.CurrentPlayerPosition, transform.up);

        float angleDifference = Quaternion.Angle(m_InitialRotation, transform.localRotation);

        if (angleDifference > lAngleLimit)
        {
            // Scales the turn back onto the limit: with a limit of 30 and a 60 degree turn the
            // fraction is 0.5, so the bone turns 30 degrees.
            float difference = lAngleLimit / angleDifference;
            transform.localRotation = Quaternion.SlerpUnclamped(m_InitialRotation, transform.localRotation, difference);
        }
    }
}
