/*
 * Each time the object is enabled, it gets a random scale from 1.5 to 3 and a random roll, flipped
 * 180 degrees about Y.
 */
using UnityEngine;

public class Crack : MonoBehaviour
{
	private Transform m_Transform;

	private void Awake()
	{
		m_Transform = base.transform;
	}

	private void OnEnable()
	{
		m_Transform.localScale = Vector3.one * UnityEngine.Random.Range(1.5f, 3f);
		m_Transform.localRotation = Quaternion.Euler(0f, 180f, UnityEngine.Random.Range(0f, 360f));
	}
}
