/*
 * Each frame, this object slides along world X toward the player's root X. When following is off,
 * it slides toward the root transform's X instead. The target is always clamped to a window around
 * the root transform. Start disables the component when no root is assigned, so Update never reads
 * a null root. FollowPlayer and UnFollowPlayer only flip the flag that Update reads.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
[System.Serializable]
public class PlayerTrack : MonoBehaviour
{
    [SerializeField]
    [RangeValue(-40, +40)]
    Transform m_RootTransform;
    [SerializeField]
    [RangeValue(-40, +40)]
    RangeFloat m_XBounds;

    [Group("Editor", "", 100, 1, 0.9f, 0.9f)]
    [SerializeField]
    Vector3 m_VisulisationScale;
    [Group("Editor")]
    [SerializeField]
    Vector3 m_VisulisationOffset;

    [SerializeField]
    [RangeValue(-40, +40)]
    float m_LerpTime = 0.1f;

    bool m_FollowPlayer = true;

    private void Start()
    {
        if (m_RootTransform == null)
        {
            Debug.LogError("PlayerTrack: Root Transform is NULL");
            enabled = false;

        }
    }

    void Update()
    {
        float lXVelocity = 0f;
        float lMaxX = 0f;

        if (m_FollowPlayer)
        {
            lMaxX = PlayerController.Instance.TransformRoot.position.x;
        }
        else
        {
            lMaxX = m_RootTransform.position.x;
        }

        Vector3 lPos = transform.position;
        // Clamp example: with the root at x=10 and bounds -5..5, the target stays within 5..15, so
        // a player at x=20 is aimed at 15.
        lPos.x = Mathf.SmoothDamp(lPos.x, Mathf.Clamp(lMaxX, m_RootTransform.position.x + m_XBounds.min, m_RootTransform.position.x + m_XBounds.max), ref lXVelocity, m_LerpTime);
        transform.position = lPos;
    }

    public void FollowPlayer()
    {
        m_FollowPlayer = true;
    }
    public void UnFollowPlayer()
    {
        m_FollowPlayer = false;
    }
}
