/*
 * A collectible pickup that registers with the pickup manager while enabled and releases itself on
 * disable. While it can be picked up, it spins and scales its glow by distance to the camera.
 * Pickup reports to GameController, then Return deactivates the object, firing OnDisable to
 * release it. The m_Returned flag makes CanPickup false from then on.
 */
using UnityEngine;
using BrivaRo.PickupManager;
using BrivaRo.DesignPatterns.ServiceLocators;

public class PickupModelCoin : FFPickupModel 
{
    [SerializeField]
    Transform m_RotateRoot = null;
    [SerializeField]
    Transform m_GlowScale = null;
    float m_RotationOffset = 0;
    bool m_Returned = true; // This is defaulted to true, so that we don't turn the coin off on scene reset

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnEnable()
    {       
        base.OnEnable(); 
        // Registration is skipped if the ServiceLocator has no instance.
        if (SingletonMonoBehaviour<ServiceLocator>.Instance != null)
        {
            SingletonMonoBehaviour<ServiceLocator>.Instance.GetService<FFPickupManager>().CollectionRegisterPickup(this);
        }

        m_Returned = false;    
		float worldZ = this.transform.position.z / 20.0f;
		// The fractional part of z/20 sets the spin phase: z=130 gives 6.5, an offset of 0.5, half
		// a turn from a pickup at z=120.
		m_RotationOffset = worldZ - (int)worldZ;
	}
	
    public void OnDisable()
    {
        if (SingletonMonoBehaviour<ServiceLocator>.Instance != null)
        {
            SingletonMonoBehaviour<ServiceLocator>.Instance.GetService<FFPickupManager>().CollectionReleasePickup(this);
        }
    }

    public override void OnDestroy() 
    {
        base.OnDestroy();            
    }

    public override bool CanPickup()
    {
        return (! m_Returned);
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
		// Half a turn per second plus phase, one full revolution every two seconds.
		m_RotateRoot.localRotation = Quaternion.Euler(0, ((Time.time * 0.5f) + m_RotationOffset) * 360.0f, 0);
    }

    void LateUpdate()
    {
        float worldDist = this.transform.position.z - MainCamera.Instance.transform.position.z;
        float distScale = Mathf.Clamp01((worldDist - 20.0f) / 30.0f);
        // Distances up to 20 give scale 1.5 and 50 or more give 0.25; at 35 the factor is 0.5, so
        // the scale is 0.875.
        m_GlowScale.localScale = Vector3.one * Mathf.Lerp(1.5f, 0.25f, distScale);
    }

    public void Return()
    {
		if (!m_Returned)
		{
			// Marked returned before SetActive(false), so OnDisable and later CanPickup calls see
			// it as gone.
			m_Returned = true;
            this.gameObject.SetActive(false);
			// Return to pool!
		}
    }
}
