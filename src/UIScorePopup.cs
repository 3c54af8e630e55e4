/*
 * Popup label that, each time it is enabled, can snap onto the player model's screen position and
 * then shifts by m_Offset. Finished hides the popup again.
 */
using UnityEngine;

public class UIScorePopup : MonoBehaviour
{
    [SerializeField] UILabel m_TextLabel;
    public UILabel ScoreLabel { get { return m_TextLabel; } }
    [SerializeField] Vector3 m_Offset;
    [SerializeField] bool m_FollowPlayer = false;

    void OnEnable()
    {
        if (m_FollowPlayer)
        {
            NGUIMath.OverlayPosition(transform, SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform);
        }
        transform.position += m_Offset;
    }

    public void Finished()
    {
        gameObject.SetActive(false);
    }
}
