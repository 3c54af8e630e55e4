/*
 * Star speck pickup model that registers with the pickup manager on enable. When picked up it runs
 * only the base handling, without the game controller, and then deactivates itself; Return's flag
 * makes CanPickup false afterwards.
 */
using BrivaRo.DesignPatterns.ServiceLocators;
using BrivaRo.PickupManager;

public class PickupModelStarSpeck : FFPickupModel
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
