using System.Collections;
using GameSparks.Core;
using UnityEngine;
using ZenveVio;

/// <summary>
/// This class controls the flow of initializing GameSparks services using drag and drop components. 
/// </summary>
public class GameSparksController : SingletonMonoBehaviour<GameSparksController>
{
    [SerializeField]
    private GameSparksManager m_GameSparksManager;			// The GameSparksManager that will be used by this controller.

    [SerializeField]
    private float m_AuthenticationCheckPeriod = 30f;        // Seconds between checking if the device is authenticated.

    private bool m_Authenticating = false;

	/// <summary>
	/// Subscribes to GameSparks events and starts the periodic authentication check. 
	/// </summary>
	public override void Awake() 
	{       
		base.Awake();

		// Sanity check to ensure the GameSparksManager is not null.
		if (m_GameSparksManager == null) {
            // Initialization still continues after this error, so AuthenticateDevice would throw
            // when it reaches m_GameSparksManager.
            Debug.LogError("GameSparksController: Could not find GameSparksManager component, failing initialization.");
        }

		// Subscribe to events reporting on service availability and authentication.
        GS.GameSparksAvailable += OnGameSparksAvailability;
        GS.GameSparksAuthenticated += OnGameSparksAuthentication;

        // Runs for the lifetime of this object, retrying until GS.Authenticated becomes true.
        StartCoroutine(AuthenticationCheck());
    }

    /// <summary>
    /// Called whenever GameSparks sends an availability change event. Begins device authentication. 
    /// </summary>
    /// <param name="lAvailable">The new availability of the GameSparks service.</param>
    private void OnGameSparksAvailability(bool lAvailable)
    {
        if (lAvailable) {
            Debug.Log("GameSparksController: GameSparks service became available.");
        } else {
            Debug.Log("GameSparksController: GameSparks service became unavailable.");
        }

        // Called on both availability changes; AuthenticateDevice itself returns without doing
        // anything when the service is not available.
        AuthenticateDevice();
    }

    /// <summary>
    /// Called whenever GameSparks sends an authentication message. Begins device authentication if needed.
    /// </summary>
    /// <param name="lID">The ID of the user trying to authenticate.</param>
    private void OnGameSparksAuthentication(string lID)
    {
        if (GS.Authenticated) {
            Debug.Log("GameSparksController: Device authenticated.");
        }

        AuthenticateDevice();
    }

    /// <summary>
    /// Makes attempts to authenticate the device at a regular interval until the device becomes authenticated.
    /// </summary>
    /// <returns>IEnumerator used for coroutine.</returns>
    IEnumerator AuthenticationCheck()
    {
        while(true)
        {
            if (!GS.Authenticated)
            {
                // The wait is hardcoded to 30 seconds, so m_AuthenticationCheckPeriod has no
                // effect here; while authenticated the loop only yields one frame at a time.
                yield return new WaitForSeconds(30f);
                AuthenticateDevice();
            }
            yield return null;
        }
    }

	/// <summary>
	/// Checks to see whether we need to authenticate the device, and asks GameSparks to autheticate if necessary. 
	/// </summary>
    void AuthenticateDevice()
    {
        // m_Authenticating stops a second request starting while one is in flight, since
        // availability, authentication events and the periodic check can all call this.
        if (GS.Available && !GS.Authenticated && !m_Authenticating) {
 
            m_Authenticating = true;

            m_GameSparksManager.AuthenticateWithDevice((lResult) =>
            {
                // Cleared before logging so that a failed attempt can be retried by the next event
                // or periodic check.
                m_Authenticating = false;
                if (lResult) {
                    Debug.Log("GameSparksController: Device authenticated.");
                } else {
                    Debug.Log("GameSparksController: Device failed authentication.");
                }
            });
        }
    }
}
