/*
 * Keeps a LineRenderer's vertices on a list of transforms: Awake sets all positions once, and
 * LateUpdate refreshes each vertex from its transform's world position.
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(LineRenderer))]
public class LineRenderSetter : MonoBehaviour 
{
	[SerializeField]
	private Transform[]			m_Points;

	private LineRenderer		m_LineRender;

	private void Awake()
	{
		m_LineRender = GetComponent<LineRenderer>();
		if (m_LineRender != null)
		{
			m_LineRender.SetPositions(m_Points.Select(p =>  p.transform.position).ToArray());
		}
	}

	private void LateUpdate()
	{
		if (m_LineRender == null)
			return;
		
		for (int i = 0; i < m_Points.Length; i++)
		{
			// A null point keeps its previous vertex position.
			if (m_Points[i] == null)
				continue;
			m_LineRender.SetPosition(i, m_Points[i].transform.position);
		}
	}
}
