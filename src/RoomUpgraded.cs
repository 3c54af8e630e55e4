/*
 * Upgrade criterion that is met when a given room has reached at least a minimum level. A missing
 * room field or an unknown room ID logs an error and counts as met.
 */
using UnityEngine;
using ShipRooms;

public class RoomUpgraded : UpgradeCriteria
{
	public override string GetName { get { return "RoomUpgraded"; } }

	[SerializeField]
	private RoomIDField m_RoomToCheck;
	[SerializeField]
	private int m_MinimumLevel;

	public override bool CriteriaCompleted()
	{
		if(m_RoomToCheck == null)
		{
			Debug.LogError("[RoomUpgraded] m_RoomToCheck is null so unable to check room level. Assuming criteria is complete.");
			return true;
		}

		ShipRoomBase room = ShipRoomManager.Instance.GetShipRoomByID(m_RoomToCheck.RoomID);
		if(room == null)
		{
			Debug.LogError("[RoomUpgraded] Unable to find room with ID " + m_RoomToCheck.RoomID.ID + ". Assuming criteria is complete.");
			return true;
		}

		// For example, a room at level 2 passes a minimum of 2.
		if(room.CurrentLevel >= m_MinimumLevel)
		{
			return true;
		}
		return false;
	}
}
