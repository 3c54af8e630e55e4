/*
 * Each frame while the game runs, has FollowManager place this object m_Distance along the
 * player's trail.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
	public float m_Distance;

	private Transform m_Transform;

	private void Awake()
	{
		m_Transform = base.transform;
	}

	private void Update()
	{
		if (SingletonMonoBehaviour<PlayerController>.Instance.GameRunning)
		{
			SingletonMonoBehaviour<FollowManager>.Instance.UpdateDistance(m_Distance, m_Transform);
		}
	}
}
