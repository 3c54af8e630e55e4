/*
 * Holds the ship's rooms and acts on them as a group. It initialises every room on Awake, looks
 * rooms up by ID and totals the beans spent on them. It switches rooms between zoomed-in and
 * zoomed-out setups as the camera z crosses a threshold. It also tracks one optional InRoomObject
 * that limits which object may be interacted with, and logs duplicate room IDs during validation.
 */
using System.Linq;
using UnityEngine;
using ZenveVio;
using ZenveVio.Validation;

namespace ShipRooms
{
	public class ShipRoomManager : SingletonMonoBehaviour<ShipRoomManager>, IValidatable
	{
		[SerializeField]
		private float m_ZoomSpeedMultiplier;
		[SerializeField]
		private Sprite m_UpgradeReadyNotification;
		[SerializeField]
		private Sprite m_UpgradePendingNotification;
		[SerializeField]
		private ShipRoomBase[] m_ShipRooms;

		private int m_DoodleBeansSpent;

		[SerializeField]
		private float m_MachineInteractionThreshold = 30f;
		/// <summary>
		/// Starts true, so rooms get no setup call until the camera first moves beyond the
		/// threshold.
		/// </summary>
		private bool m_ZoomedInOnShip = true;

		/// <summary>
		/// Null means any object may be interacted with.
		/// </summary>
		private InRoomObject m_ObjectToInteractWith;

		public float ZoomSpeedMultiplier { get { return m_ZoomSpeedMultiplier; } }
		public Sprite UpgradeReadyNotification { get { return m_UpgradeReadyNotification; } }
		public Sprite UpgradePendingNotification { get { return m_UpgradePendingNotification; } }
		public int DoodleBeansSpent { get { return m_DoodleBeansSpent; } }

		/// <summary>
		/// Linear search over the rooms; when no room matches it logs an error and returns null, so
		/// callers must handle null.
		/// </summary>
		public ShipRoomBase GetShipRoomByID(string lRoomID)
		{
			foreach(ShipRoomBase ship in m_ShipRooms)
			{
				if(ship.ID.ID == lRoomID)
				{
					return ship;
				}
			}
			
			Debug.LogError("Unable to find room with ID " + lRoomID);
			return null;
		}

		public ShipRoomBase GetShipRoomByID(RoomID lRoomID)
		{
			foreach(ShipRoomBase ship in m_ShipRooms)
			{
				if(ship.ID == lRoomID)
				{
					return ship;
				}
			}
			
			Debug.LogError("Unable to find room with ID " + lRoomID.ID);
			return null;
		}

		public override void Awake()
		{
			base.Awake();

			Initialize();
		}

		/// <summary>
		/// Rooms are initialised before the player's bean count is refreshed.
		/// </summary>
		void Initialize()
		{
			for(int i = 0; i < m_ShipRooms.Length; ++i)
			{
				m_ShipRooms[i].Initialize();
			}

			User.Instance.UpdatePlayersCurrentDoodleBeans();
		}

		/// <summary>
		/// Recomputes the total from every room rather than adding to a running count.
		/// </summary>
		public void UpdateDoodleBeansSpent()
		{
			int totalBeans = 0;
			for(int i = 0; i < m_ShipRooms.Length; ++i)
			{
				totalBeans += m_ShipRooms[i].DoodleBeansSpentOnRoom;
			}
			m_DoodleBeansSpent = totalBeans;
		}

		/// <summary>
		/// With a threshold of 30, z = -25 counts as zoomed in and z = -40 as zoomed out. Rooms are
		/// called only when the state flips, not every frame.
		/// </summary>
		public void SetupRoomsBasedOnCameraZoom(float lCameraZoom)
		{
			if(lCameraZoom > -m_MachineInteractionThreshold)
			{
				if(!m_ZoomedInOnShip)
				{
					for(int i = 0; i < m_ShipRooms.Length; ++i)
					{
						m_ShipRooms[i].ZoomedInSetup();
					}

					m_ZoomedInOnShip = true;
				}
			}
			else
			{
				if(m_ZoomedInOnShip)
				{
					for(int i = 0; i < m_ShipRooms.Length; ++i)
					{
						m_ShipRooms[i].ZoomedOutSetup();
					}

					m_ZoomedInOnShip = false;
				}
			}
		}

		/// <summary>
		/// True when no restriction is set, or when the object is the restricted one.
		/// </summary>
		public bool CheckForObjectInteraction(GameObject lObjectInteractedWith)
		{
			if(m_ObjectToInteractWith != null)
			{
				if(m_ObjectToInteractWith.gameObject == lObjectInteractedWith)
				{
					return true;
				}
				return false;
			}

			return true;
		}

		public void SetObjectToInteractWith(InRoomObject lObject)
		{
			m_ObjectToInteractWith = lObject;
		}

		public void InteractWithAllObjects()
		{
			m_ObjectToInteractWith = null;
		}

		public void Validate(ValidationResultBuilder lResult)
		{
			if (!lResult.Valid)
			{
				return;
			}

            // Lists each room whose ID another room also uses, so two rooms sharing one ID log two
            // errors. Skipped when the result is already invalid.
            ShipRoomBase[] duplicateRoomIDs = m_ShipRooms.Where(l => m_ShipRooms.Any(p => p.ID == l.ID && p != l)).ToArray();
            foreach (ShipRoomBase shipRoom in duplicateRoomIDs)
            {
                lResult.LogError(string.Format("Room ID, {0}, used multiple times", shipRoom.ID));
            }
        }
	}
}
