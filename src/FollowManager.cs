/*
 * Keeps a short trail of the player's past positions, newest first, and places follower transforms
 * at a chosen path distance behind the player by walking that trail. LateUpdate adds a point
 * whenever the player has moved more than one unit from the newest one, and ResetMovement reseeds
 * the trail from the player's current pose.
 */
using System.Collections.Generic;
using UnityEngine;

public class FollowManager : SingletonMonoBehaviour<FollowManager>
{
	/// <summary>
	/// m_Distance is the length of the segment from this point to the next, older point in the
	/// list.
	/// </summary>
	public class ScyllaFollow
	{
		public Vector3 m_Rotation;

		public Vector3 m_Position;

		public float m_Distance;

		public ScyllaFollow(Vector3 lPos, Vector3 lRot)
		{
			m_Position = lPos;
			m_Rotation = lRot;
		}
	}

	private List<ScyllaFollow> m_FollowList = new List<ScyllaFollow>(128);

	private void Start()
	{
		ResetMovement();
	}

	private void LateUpdate()
	{
		if (SingletonMonoBehaviour<PlayerController>.Instance.GameRunning)
		{
			RecordTrail();
		}
	}

	private void RecordTrail()
	{
		if (Vector3.Distance(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position, m_FollowList[0].m_Position) > 1f)
		{
			// Dropping the oldest point before inserting keeps the list at no more than 17
			// entries.
			if (m_FollowList.Count > 16)
			{
				m_FollowList.RemoveAt(m_FollowList.Count - 1);
			}
			m_FollowList.Insert(0, new ScyllaFollow(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position, SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.rotation.eulerAngles));
			m_FollowList[0].m_Distance = Vector3.Distance(m_FollowList[0].m_Position, m_FollowList[1].m_Position);
		}
	}

	public void ResetMovement()
	{
		m_FollowList.Clear();
		// Seeds a point 20 units behind along -z, then the current position, so the trail always
		// has the two entries that RecordTrail and UpdateDistance index.
		m_FollowList.Add(new ScyllaFollow(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position + new Vector3(0f, 0f, -20f), SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.rotation.eulerAngles));
		m_FollowList.Insert(0, new ScyllaFollow(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position, SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.rotation.eulerAngles));
		m_FollowList[0].m_Distance = Vector3.Distance(m_FollowList[0].m_Position, m_FollowList[1].m_Position);
	}

	public void UpdateDistance(float lNewDistance, Transform lTransfrom)
	{
		float lDistance = Vector3.Distance(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position, m_FollowList[0].m_Position);
		float t = 0f;
		for (int i = 0; i < m_FollowList.Count; i++)
		{
			lDistance += m_FollowList[i].m_Distance;
			if (!(lDistance > lNewDistance))
			{
				continue;
			}
			// If the target lies within the last entry's span there is no older point to lerp
			// toward, so the transform is left where it is.
			if (i >= m_FollowList.Count - 1)
			{
				return;
			}
			lDistance -= m_FollowList[i].m_Distance;
			// Example: player 0.5 from the newest point, first segment 2 long, target 1.5: the sum
			// reaches 2.5, drops back to 0.5, and t = (1.5 - 0.5) / 2 = 0.5, the midpoint of
			// points 0 and 1.
			t = 1f / m_FollowList[i].m_Distance * (lNewDistance - lDistance);
			lTransfrom.localPosition = Vector3.Lerp(m_FollowList[i].m_Position, m_FollowList[i + 1].m_Position, t);
			Vector3 lDirection = m_FollowList[i].m_Position - lTransfrom.localPosition;
			// Turns toward the newer point, eased 10% per call; a zero vector has no look
			// rotation, so that case is skipped.
			if (lDirection.sqrMagnitude != 0f)
			{
				Quaternion lTargetRotation = Quaternion.LookRotation(lDirection);
				lTransfrom.localRotation = Quaternion.Lerp(lTransfrom.localRotation, lTargetRotation, 0.1f);
			}
			break;
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		if (m_FollowList != null && m_FollowList.Count > 1)
		{
			for (int i = 0; i < m_FollowList.Count; i++)
			{
				Gizmos.DrawSphere(m_FollowList[i].m_Position, 0.1f);
			}
		}
	}
}
