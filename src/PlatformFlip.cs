/*
 * Flips a platform's pivot through a cycle of sides, each with its own platform property and
 * optional animation clip. Init sets the starting side instantly. Flip schedules a flip delayed by
 * how far ahead of the player the platform is. Update then turns the pivot by one flip angle along
 * a curve and snaps it to the side's exact angle when the flip ends.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, false)]
public class PlatformFlip : MonoBehaviour 
{

	public ePlatformProperty SideType{
		get{
			return m_SideType[m_FlipIndex];
		}
	}

	[SerializeField]
	ePlatformProperty[] m_SideType;

	[SerializeField]
	float m_FlipTime = 1.0f;

	[SerializeField]
	[Group("Flip"
		, 1)]
	AnimationCurve m_FlipCurve;

	[SerializeField]
	float m_DelayDistanceMultiplier = 0.01f;

	[SerializeField]
	[Group("Animation"
		, 2)]
	Animation m_Animation;

	[SerializeField]
	[Group("Animation"
		)]
	string[] m_AnimationNames;

	[SerializeField]
	[Group("Audi"
		, 3)]
	AudioPoolRandomClip m_Audio;

	[SerializeField]
	[Group("Flip"
		, 3)]
	AudioSource m_AudioSource;

	[SerializeField]
	[Group("Flip"
		)]
	float m_FlipRotation = 180.0f;

	int m_FlipIndex = 0;
	int m_FlipCount = 0;
	Transform m_Pivot;
	Vector3 m_Rotation = Vector3.zero;
	bool m_Flip = false;
	float m_Timer = 0;
	float m_OldRotation = 0;

	void Awake()
	{
		m_Pivot = Transform_FindInChildren.FindInChildren(transform, "Pivot");
		// FlipInvoke wraps the index modulo this count, so three sides give the order 0, 1, 2, 0.
		m_FlipCount = m_SideType.Length;
	}

	void Update()
	{
		if (m_Pivot != null && m_Flip)
		{	
			m_Timer += Time.deltaTime;

			m_Rotation.x = m_OldRotation + m_FlipRotation * m_FlipCurve.Evaluate(1.0f / m_FlipTime * m_Timer);

			if (m_Timer >= m_FlipTime)
			{
				m_Flip = false;
				// Snaps to index times angle. With two sides at 180 degrees, flipping from side 1
				// back to side 0 animates from 180 to 360, then snaps to 0, which is the same
				// orientation.
				m_Rotation = new Vector3(m_FlipIndex * m_FlipRotation, 0, 0);
			}

			m_Pivot.localRotation = Quaternion.Euler(m_Rotation);
		}
	}

	public void Init(int lFlipIndex)
	{
		m_FlipIndex = lFlipIndex;

		if (m_Pivot != null)
		{
			m_Rotation = new Vector3(m_FlipIndex * m_FlipRotation, 0, 0);
			m_Pivot.localRotation = Quaternion.Euler(m_Rotation);
			m_OldRotation = m_Rotation.x;
			m_Pivot.gameObject.SetActive(true);
		}

		if (m_Animation != null)
		{
			m_Animation.Play(m_AnimationNames[m_FlipIndex]);
		}
	}

	public void Flip()
	{
		// The delay in seconds is the z distance ahead of the player model times the multiplier,
		// so 50 units at 0.01 gives 0.5 seconds.
		Invoke("FlipInvoke", (transform.position.z - SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform.position.z) * m_DelayDistanceMultiplier);
	}

	void FlipInvoke()
	{
		m_FlipIndex++;
		m_FlipIndex = m_FlipIndex % m_FlipCount;

		m_Audio.PlayClip(m_AudioSource);

		if (m_Pivot != null)
		{
			m_Flip = true;
			m_Timer = 0;
			m_OldRotation = m_Rotation.x;
		}

		if (m_Animation != null)
		{
			m_Animation.Play(m_AnimationNames[m_FlipIndex]);
		}
	}

	public void OnTriggerBreak()
	{
		if (m_Pivot != null)
		{
			m_Pivot.gameObject.SetActive(false);
		}
	}
}
