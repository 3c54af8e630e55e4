/*
 * Copies a named bone's world position and rotation onto this object in LateUpdate, after
 * animation has posed the rig.
 */
using UnityEngine;

public class FollowBone : MonoBehaviour
{
    private Transform m_Transform;
    private Transform m_BoneTransform;

    public string m_BoneName = string.Empty;

    private void LateUpdate()
    {
        if (m_Transform != null && m_BoneTransform != null )
        {
            m_Transform.position = m_BoneTransform.position;
            m_Transform.rotation = m_BoneTransform.rotation;
        }
    }

    /// <summary>
    /// Looked up under the rig root's parent on every enable, so a re-enabled object finds the
    /// current rig; a name that is not found turns following off.
    /// </summary>
    private void OnEnable()
    {
        m_Transform = transform;
        m_BoneTransform = PlayerController.Instance.RigTransformRoot.parent.Find(m_BoneName);
    }

    private void OnDisable()
    {
        m_BoneTransform = null;
    }
}
