/*
 * Holds one room level's upgrade cost and the localisation keys for its upgrade prompt and
 * completion message. The text properties resolve through LocalisationManager each time they are
 * read.
 */
using UnityEngine;
using ZenveVio;
using ZenveVio.Validation;
using ZenveVio.FullSerializer;

namespace ShipRooms {
/// <summary>
/// Data for a room level.
/// </summary>
[fsObject("RoomLevelData.v1")]
public class RoomLevelData {
    [SerializeField]
    [Tooltip("Title for the room upgrade prompt, by level")]
    private LocalisationEnum m_RoomUpgradeText;
    [SerializeField]
    [Tooltip("Message for a successful room upgrade, by level")]
    private LocalisationEnum m_RoomUpgradeCompleteText;
    /// <summary>
    /// Starts as an empty cost, so UpgradeCost is not null on a freshly constructed instance.
    /// </summary>
    [NotNull]
    [SerializeField]
    private ShipRoomCost m_UpgradeCost = new ShipRoomCost();

    public ShipRoomCost UpgradeCost {
        get {
            return m_UpgradeCost;
        }
    }
    
    public string RoomUpgradeText {
        get {
            return LocalisationManager.Instance.GetLocalisation(m_RoomUpgradeText);
        }
    }
    
    public string RoomUpgradeCompleteText {
        get {
            return LocalisationManager.Instance.GetLocalisation(m_RoomUpgradeCompleteText);
        }
    }
}

}
