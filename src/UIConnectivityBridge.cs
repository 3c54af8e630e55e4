/*
 * Enables or disables the colliders of named UI buttons as the primary connectivity monitor
 * reports the connection going up or down.
 */
using UnityEngine;
using EvneDor;

public class UIConnectivityBridge : SingletonMonoBehaviour<UIConnectivityBridge> 
{
	[Tooltip("Names of Managed buttons which should be disabled when offline")]
	public string[] OnlineOnlyButtons = new string[0];

	private void Start()
	{

	}

	private void Update()
	{
		// Polls each frame until the monitor exists; disabling afterwards stops the polling and
		// prevents subscribing the handlers twice.
		if (ConnectivityMonitor.Primary != null)
		{
			// subscribe
			ConnectivityMonitor.Primary.OnConnectionUp += OnConnectionUp;
			ConnectivityMonitor.Primary.OnConnectionDown += OnConnectionDown;

			enabled = false;
		}
	}

	public void OnConnectionUp(BasicFuzzNetter fuzznet)
	{
		EnableAllButtons(true);
	}

	public void OnConnectionDown(BasicFuzzNetter fuzznet)
	{
		EnableAllButtons(false);
	}

	/// <summary>
	/// Names with no matching managed button are logged and skipped, so the remaining buttons still
	/// change.
	/// </summary>
	private void EnableAllButtons(bool enabled)
	{
		for(int i = 0; i < OnlineOnlyButtons.Length; i++)
		{
		    UIButton button = UI.Instance.GetButton(OnlineOnlyButtons[i]);
            if (button == null)
            {
                Debug.LogError("[Connectivity] Error while attempting to " + (enabled == true? "enable": "disable") + " button. No such Managed button '" + OnlineOnlyButtons[i] + "'.");
                continue;
            }
            EnableButton(button, enabled);
		}
	}

    /// <summary>
    /// Only the BoxCollider2D changes; for a button active in the hierarchy the change is wrapped
    /// in a deactivate and reactivate.
    /// </summary>
    public static void EnableButton(UIButton button, bool enabled)
	{
		bool lbool = button.gameObject.activeInHierarchy;

		if(lbool) button.gameObject.SetActive(false);
		button.gameObject.GetComponent<BoxCollider2D>().enabled = enabled;
		if(lbool) button.gameObject.SetActive(true);
	}

}
