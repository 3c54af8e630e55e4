/*
 * Applies the serialized transparency sort mode to the sibling Camera on Awake and again every
 * frame, so changes to m_SortMode take effect during play.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraSortMode : MonoBehaviour
{
	[SerializeField] TransparencySortMode m_SortMode;

	Camera m_Camera;
	
	void Awake()
	{
		m_Camera = GetComponent<Camera>();
		if(m_Camera)
			m_Camera.transparencySortMode = m_SortMode;
	}
	
	void Update()
	{
		if(m_Camera)
			m_Camera.transparencySortMode = m_SortMode;
	}
}
