/*
 * Coin ring pickup model that registers with the pickup manager while enabled and releases itself
 * on disable. Picking it up sends each child PickupAttract toward the player model with strength
 * 200, runs the base handling and marks the ring returned. After that, CanPickup reports false
 * until the next enable. Here Return only sets the flag and leaves the object active.
 */
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.PickupManager;

public class PickupModelCoinRing : FFPickupModel
{
    private bool m_Returned = true;

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        ServiceLocator.Instance.GetService<FFPickupManager>().CollectionRegisterPickup(this);

        m_Returned = false;
    }

    public void OnDisable()
    {
        ServiceLocator.Instance.GetService<FFPickupManager>().CollectionReleasePickup(this);

        Return();
    }

    public override bool CanPickup()
    {
        return (!m_Returned);
    }

    public override void OnPickup()
    {
        PickupAttract[] attractors = GetComponentsInChildren<PickupAttract>();
        for (int i = 0; i < attractors.Length; ++i)
        {
            attractors[i].Attract(SingletonMonoBehaviour<PlayerController>.Instance.ModelTransform, 200.0f);
        }
        
        base.OnPickup();

        Return();
    }

    public void Return()
    {
        if (!m_Returned)
        {
            m_Returned = true;
        }
    }
}
