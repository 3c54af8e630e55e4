/*
 * Star pickup model that registers with the pickup manager on enable, when the service locator
 * exists, and can be picked up once per enable. Picking it up passes it to the game controller,
 * runs the base handling and deactivates the object through Return.
 */
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.PickupManager;

public class PickupModelStar : FFPickupModel
{
	private bool m_Returned = true;

	public override void OnEnable()
	{
		base.OnEnable();

        if (SingletonMonoBehaviour<ServiceLocator>.Instance != null)
        {
		    ServiceLocator.Instance.GetService<FFPickupManager>().CollectionRegisterPickup(this);
        }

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
		if (!m_Returned)
		{
			m_Returned = true;
			gameObject.SetActive(false);
		}
	}
}
