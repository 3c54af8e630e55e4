/*
 * Makes this object copy a target's world position and rotation every LateUpdate. Start resolves
 * the target once: the child named m_TransformName under m_TransformRoot, or the root itself when
 * the name is empty. With no root or no match there is no target, and LateUpdate does nothing.
 */
using AdvancedInspector;
using UnityEngine;

[System.Serializable]
[AdvancedInspector(true, false)]
public class TransformTracker : MonoBehaviour
{
    [SerializeField]
    [Expandable(false)]
    private Transform m_TransformRoot;

    [SerializeField]
    private string m_TransformName;

    private Transform m_TransformTrack = null;

    #region mono
    void Start()
    {
        if(m_TransformRoot != null)
        {
            if(!string.IsNullOrEmpty(m_TransformName) )
            {
                m_TransformTrack = m_TransformRoot.FindInChildren(m_TransformName);
                if(m_TransformTrack == null)
                {
                    Debug.LogError("TransformTracker: Could not find =" + m_TransformName);
                }
            }
            else
            {
                m_TransformTrack = m_TransformRoot;
            }
        }

    }

	/// <summary>
	/// LateUpdate runs after every Update, so the copied pose includes the target's movement this
	/// frame.
	/// </summary>
	void LateUpdate ()
    {
        if (m_TransformTrack != null)
        {
            transform.position = m_TransformTrack.position;
            transform.rotation = m_TransformTrack.rotation;
        }
    }
    #endregion

    #region methods

    /// <summary>
    /// Turning the component off stops LateUpdate, so the object stays at its last copied pose.
    /// </summary>
    public void DisableTracker()
    {
        enabled = false;
    }

    #endregion
}
