/*
 * Runs the ship hub: on start it records the player's first visit once, places the ship camera at
 * the configured zoom, and subscribes to InputManager clicks. Each click becomes a ShipClick
 * message on the object it hits in the Ship layer. Camera moves and the camera lock are forwarded
 * to the ShipTouchControls on m_ShipCamera, while the touch lock is kept here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShipHubController : SingletonMonoBehaviour<ShipHubController>
{
	[SerializeField]
	private Camera 	m_ShipCamera			= null;
	public Camera ShipCamera { get { return m_ShipCamera; } }
	
	[SerializeField]
	private float 	m_InitialZoom			= 0;
	private bool	m_PreventTouchInput		= false;
	private List<LevelManagerNamespace.Sector> m_SectorsToUnlock;

	// Accessors
	public int SectorsToUnlockCount { get { return m_SectorsToUnlock.Count; } }
	public LevelManagerNamespace.Sector GetSectorToUnlockByIndex(int lIndex)
	{
		// An out-of-range index returns null instead of throwing.
		if (lIndex < 0 || lIndex >= m_SectorsToUnlock.Count)
		{
			return null;
		}
		return m_SectorsToUnlock[lIndex];
	}



	//-----------------
	// MONOBEHAVIOURS
	//-----------------
	public override void Awake()
	{
		base.Awake();
		m_SectorsToUnlock = ZenveVio.Singleton<LevelManagerNamespace.LevelManager>.Instance.GetSectorsToUnlock;
	}
	
	private void Start()
	{
		bool Dummy;
		SingletonMonoBehaviour<User>.Instance.GetSetting("UserGoneToShipHub", out Dummy);
		// The setting reads false until the first visit, so the metrics event is logged only once
		// per user.
		if (Dummy == false)
		{
			ValvadorMetrics.LogEvent("FTUXMainMenu", false);
			SingletonMonoBehaviour<User>.Instance.SetSettingCloud("UserGoneToShipHub", true);
		}

		SetCameraPosition(new Vector3(0, 0, m_InitialZoom));
		// Removed again in OnDestroy, so the static event stops calling this hub once it is
		// destroyed.
		InputManager.OnClick += OnClick;
	}

	private void OnDestroy()
	{
		InputManager.OnClick -= OnClick;
	}
	
	private void OnClick(ITouch touch)
	{
		Game.UI.ShipHUD lShipHUD;
		lShipHUD = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.TopPanel as Game.UI.ShipHUD;
		// Clicks are ignored unless the UI's top panel is the ship HUD and touch input is allowed.
		if (lShipHUD == null || m_PreventTouchInput == true)
		{
			return;
		}
		
		Ray lRay = m_ShipCamera.ScreenPointToRay((Vector3)touch.position);
		RaycastHit lRayHit;
		// 1 << layer selects only the Ship layer; for example, layer 8 gives mask 256. Trigger
		// colliders count as hits, up to 1000 units away.
		if (Physics.Raycast(lRay, out lRayHit, 1000, 1 << LayerMask.NameToLayer("Ship"), QueryTriggerInteraction.Collide))
		{
			// ShipRoomManager can refuse the interaction, and then no ShipClick is sent.
			if (SingletonMonoBehaviour<ShipRooms.ShipRoomManager>.Instance.CheckForObjectInteraction(lRayHit.collider.gameObject) == false)
			{
				return;
			}

			lRayHit.collider.gameObject.SendMessage("ShipClick");
		}
	}
	
	public void SetCameraPosition(Vector3 lPosition)
	{
		m_ShipCamera.GetComponent<ShipTouchControls>().SetPosition(lPosition);
	}
	
	public void StartCameraTransition(Vector3 lStart, Vector3 lEnd, float lDuration)
	{
		m_ShipCamera.GetComponent<ShipTouchControls>().StartTransition(lStart, lEnd, lDuration);
	}
	
	public void PreventCameraMovement()
	{
		m_ShipCamera.GetComponent<ShipTouchControls>().AllowCameraMovement = false;
	}
	
	public void AllowCameraMovement()
	{
		m_ShipCamera.GetComponent<ShipTouchControls>().AllowCameraMovement = true;
	}

	public void PreventTouchInput()
	{
		m_PreventTouchInput = true;
	}

	public void AllowTouchInput()
	{
		m_PreventTouchInput = false;
	}
}
