/*
 * Resource pickup model that registers with the pickup manager when enabled, if the service
 * locator exists, and releases itself on disable. It spins its rotate root at half a turn per
 * second, offset by a phase taken from its z position, and scales its glow by its z distance from
 * the main camera. Picking it up gives it to the game controller and deactivates it. Attract pulls
 * the child PickupAttract toward the player model at strength 150.
 */
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.PickupManager;
using UnityEngine;

public class PickupModelResource2 : FFPickupModel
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
		// The phase is the fraction of z/20: z = 30 gives 1.5, and so an offset of half a turn.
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

	public void Attract()
	{
		PickupAttract attractor = GetComponentInChildren<PickupAttract>();
		attractor.Attract(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform, m_AttractSpeed);
	}
    
	private void Glow()
	{
		float distanceFromCamera = transform.position.z - SingletonMonoBehaviour<MainCamera>.Instance.transform.position.z;
		// t runs from 0 at a z gap of 20 to 1 at 50 and is clamped outside that range.
		float t = Mathf.Clamp01((distanceFromCamera - 20.0f) / 30.0f);
		// A gap of 50 or more gives the smallest glow, 0.25; a gap of 20 or less gives 1.5.
		m_GlowScale.localScale = Vector3.one * Mathf.Lerp(1.5f, 0.25f, t);
	}
}
