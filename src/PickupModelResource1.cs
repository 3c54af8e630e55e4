/*
 * Resource pickup model that registers with the pickup manager while enabled, spins its rotate
 * root and shrinks its glow with distance from the camera. Enabling clears the returned flag and
 * derives a rotation phase from the object's z position, so neighbouring pickups spin out of step.
 * Picking it up hands it to the game controller, runs the base handling and deactivates it.
 * FlyToPlayer sends the child PickupAttract toward the player model at strength 150.
 */
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.PickupManager;
using UnityEngine;

public class PickupModelResource1 : FFPickupModel
{
	[SerializeField]
	private Transform m_RotateRoot;

	[SerializeField]
	private Transform m_GlowScale;

	private float	m_RotationOffset;
	private float	m_AttractSpeed;
    private bool	m_Returned = true;

	public override void Awake()
	{
        base.Awake();
	}

	public override void OnEnable()
	{
		base.OnEnable();

		// Singleton may not be set up when we enable
		if (SingletonMonoBehaviour<ServiceLocator>.Instance != null)
		{
			ServiceLocator.Instance.GetService<FFPickupManager>().CollectionRegisterPickup(this);
		}

		m_Returned = false;

		// offset rotation to give some variety
		float rotzOffset = transform.position.z / 20.0f;
		// Keeps only the fractional part of z/20 as a phase in turns: z = 47 gives 2.35 and an
		// offset of 0.35. A negative z gives a negative fraction, since the cast truncates toward
		// zero.
		m_RotationOffset = rotzOffset - (int)rotzOffset;

		m_AttractSpeed = 150.0f;
	}

	public void OnDisable()
	{
		// Singleton may not be set up when we disable
		if (SingletonMonoBehaviour<ServiceLocator>.Instance != null)
		{
			ServiceLocator.Instance.GetService<FFPickupManager>().CollectionReleasePickup(this);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void LateUpdate()
	{
		Glow();
	}

	public override bool CanPickup()
	{
		return (!m_Returned);
	}

	public override void OnPickup()
	{
        SingletonMonoBehaviour<GameController>.Instance.Collect(this);
		base.OnPickup();

		Return();
	}

	public override void OnPickupUpdate()
	{
		// After the base update, the root turns half a turn per second plus the phase. At
		// Time.time 1 with offset 0.35 that is 0.85 turns, or 306 degrees.
		base.OnPickupUpdate();

		// rotate about y axis
		m_RotateRoot.localRotation = Quaternion.Euler(0.0f, ((Time.time * 0.5f) + m_RotationOffset) * 360.0f, 0.0f);
	}

	public void Return()
	{
		if (!m_Returned)
		{
			m_Returned = true;
			gameObject.SetActive(false);
		}
	}

	public void FlyToPlayer()
	{
		PickupAttract attractor = GetComponentInChildren<PickupAttract>();
		attractor.Attract(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform, m_AttractSpeed);
	}

	private void Glow()
	{
		// Only the z gap to the camera counts, not the full 3D distance.
		float distanceFromCamera = transform.position.z - SingletonMonoBehaviour<MainCamera>.Instance.transform.position.z;
		// 50.0f is the far cut off distance
		float t = Mathf.Clamp01((distanceFromCamera - 20.0f) / 30.0f);
		// The glow is 1.5 at a gap of 20 or less and 0.25 at 50 or more. A gap of 35 gives t = 0.5
		// and a scale of 0.875.
		m_GlowScale.localScale = Vector3.one * Mathf.Lerp(1.5f, 0.25f, t);
	}
}
