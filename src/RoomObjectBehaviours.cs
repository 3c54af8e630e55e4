/*
 * Small components that each run one room or cockpit step from OnEnable, so the step runs every
 * time their GameObject is activated.
 */
using UnityEngine;
using ShipRooms;
using ZenveVio.UI;

/// <summary>
/// Things needed only for certain rooms
/// </summary>

public class ActivateRoomBeans : MonoBehaviour
{
    [SerializeField]
    private ShipRoomBase m_Room;

    private void OnEnable()
    {
        m_Room.ActivateRoomBeans();
    }
}

/// <summary>
/// Same pattern as the other room components: the assigned room must be set, since OnEnable calls
/// it without a null check.
/// </summary>
public class ActivateRoomBeanWarps : MonoBehaviour
{
    [SerializeField]
    private ShipRoomBase m_Room;

    private void OnEnable()
    {
        m_Room.ActivateRoomBeanWarps();
    }
}

public class ActivateRoomObjects : MonoBehaviour
{
    [SerializeField]
    private ShipRoomBase m_Room;

    private void OnEnable()
    {
        m_Room.ActivateRoomObjects();
    }
}

public class CockpitScannerEnded : MonoBehaviour
{
	[SerializeField]
	private CockpitRoom m_Cockpit;

	void OnEnable()
	{
		m_Cockpit.PostScanFunctionality();
	}
}

public class GoToPlanetNavigation : MonoBehaviour
{
	[SerializeField]
	private StarMachine m_StarMachine;
	[SerializeField]
	private float m_FadeInTime;
	[SerializeField]
	private float m_FadeOutTime;

	/// <summary>
	/// Fades to white over m_FadeInTime. Once that fade completes, the star machine callback runs
	/// and a fade back out starts with no completion callback.
	/// </summary>
	void OnEnable()
	{
		UIManager.Instance.FadeColour = Color.white;
		UIManager.Instance.FadeIn(m_FadeInTime, () =>
			{
				m_StarMachine.FadeInCallback();
				UIManager.Instance.FadeOut(m_FadeOutTime, null);
			});
	}
}

public class ShowUpgradeSuccessPopup : MonoBehaviour
{
    [SerializeField]
    private ShipRoomBase m_Room;

    private void OnEnable()
    {
        m_Room.ShowSuccessPopup();
    }
}
