/*
 * Keeps this object at a fixed offset from a target found through a resolvable reference.
 * ResetFollowObject must run first to resolve the target and record the offset. If the target is a
 * PlatformReference, LateUpdate waits for that platform's spawned object and then follows it.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, false)]
public class FollowReference : MonoBehaviour
{
	GameObject m_Object;

	[SerializeField, Expandable(true), DisplayAsParent(true)]
	ResolvableTransformReference m_ResolvableTransformReference;

	Vector3 m_RootPosition;

	PlatformReference m_PlatformReference;

	bool m_Init = false;

    public void ResetFollowObject()
    {
        // Once a target has been found, later calls do nothing.
        if (!m_Init)
        {
            m_Init = true;

            Transform lTransform = m_ResolvableTransformReference.Resolve();
            
            if (lTransform != null)
            {
                m_Object = lTransform.gameObject;
			}

            if (m_Object != null)
            {
                m_RootPosition = transform.position - m_Object.transform.position;

                m_PlatformReference = m_Object.GetComponent<PlatformReference>();

                if (m_PlatformReference != null)
                {
                    // Clearing the target makes LateUpdate adopt the platform's ObjectInstance
                    // when it appears. The offset stays measured from the PlatformReference's own
                    // transform.
                    m_Object = null;
                }
            }
            else
            {
                enabled = false;
                // With no target, the component disables itself and leaves m_Init false, so a
                // later call can try again.
                m_Init = false;
            }
        }
    }

	void LateUpdate()
	{
		if (m_Init)
		{
			if (m_Object != null)
			{
				transform.position = m_Object.transform.position + m_RootPosition;
			}
			else if (m_PlatformReference != null && m_PlatformReference.ObjectInstance != null)
			{
				m_Object = m_PlatformReference.ObjectInstance;
			}
		}
	}
}
