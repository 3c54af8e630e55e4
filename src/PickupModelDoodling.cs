/*
 * Doodling pickup model that registers with the pickup manager on enable and can be picked up once
 * per enable. Picking it up hands it to the game controller to collect, runs the base handling,
 * then deactivates it through Return.
 */
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.PickupManager;

public class PickupModelDoodling : FFPickupModel
{
    private bool m_Returned = true;

    public override void OnEnable()
    {
        base.OnEnable();

        ServiceLocator.Instance.GetService<FFPickupManager>().CollectionRegisterPickup(this);

        m_Returned = false;
    }

    public void OnDisabled()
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
        SingletonMonoBehaviour<GameController>.Instance.Collect(this);
        base.OnPickup();

        Return();
    }

    public void Return()
    {
        // The flag makes repeated Return calls deactivate the object only once.
        if (!m_Returned)
        {
            m_Returned = true;
            gameObject.SetActive(false);
        }
    }
}
