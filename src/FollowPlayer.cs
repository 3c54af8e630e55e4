/*
 * Each frame copies the player root's world position onto this object on the enabled axes only;
 * disabled axes keep this object's own value, so with Y off it tracks the player across x and z at
 * a fixed height.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    [SerializeField]
    private bool m_FollowX = true;
    [SerializeField]
    private bool m_FollowY = true;
    [SerializeField]
    private bool m_FollowZ = true;

    private void Update()
    {
        Vector3 position = transform.position;

        if (m_FollowX)
        {
            position.x = PlayerController.Instance.TransformRoot.position.x;
        }
        if (m_FollowY)
        {
            position.y = PlayerController.Instance.TransformRoot.position.y;
        }
        if (m_FollowZ)
        {
            position.z = PlayerController.Instance.TransformRoot.position.z;
        }

        transform.position = position;
    }
}
