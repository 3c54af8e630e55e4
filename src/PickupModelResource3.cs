/*
 * Resource pickup model that joins the pickup manager's collection while enabled, spins its rotate
 * root and sizes its glow by camera distance. On enable it clears the returned flag, picks a spin
 * phase from the fraction of z/20 and sets the attract strength to 150. Pickup passes it to the
 * game controller, runs the base handling and deactivates it through Return. FlyToPlayer uses the
 * first PickupAttract found in its children to pull it toward the player model.
 */
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.PickupManager;
using UnityEngine;

public class PickupModelResource3 : FFPickupModel
{
	[SerializeField]
	private Transform m_RotateRoot;

	[SerializeField]
	private Transform m_GlowScale;

	private float	m_RotationOffset;
	private float	m_AttractSpeed;
    private bool m_Returned = true;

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
		// For example, z = 10 gives 0.5, so this pickup's spin starts half a turn ahead of one at
		// z = 0.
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
		// The rotation depends on the global Time.time and not on time since enable, so pickups at
		// the same phase spin in step.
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
		// GetComponentInChildren also searches this object itself and returns the first match
		// found.
		attractor.Attract(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform, m_AttractSpeed);
	}

	private void Glow()
	{
		float distanceFromCamera = transform.position.z - SingletonMonoBehaviour<MainCamera>.Instance.transform.position.z;
		// 50.0f is the far cut off distance
		float t = Mathf.Clamp01((distanceFromCamera - 20.0f) / 30.0f);
		// A z gap of 26 gives t = 0.2 and a scale of 1.25.
		m_GlowScale.localScale = Vector3.one * Mathf.Lerp(1.5f, 0.25f, t);
    }
}
