/*
 * Records the device orientation at Awake and exposes it through a singleton, together with a
 * settable orientation callback.
 */
using UnityEngine;

public class OriantationController : SingletonMonoBehaviour<OriantationController>
{			
	public delegate void OriantationCallback(DeviceOrientation lDeviceOrientation);

	private OriantationCallback m_Callback;
	public OriantationCallback Callback
	{
		get{return m_Callback;}
		set{m_Callback = value;}
	}
	private DeviceOrientation m_CurrentDeviceOrientation;
	public DeviceOrientation CurrentDeviceOrientation
	{
		get{return m_CurrentDeviceOrientation;}
	}
	
	public override void Awake()
	{
		base.Awake();

		m_CurrentDeviceOrientation = Input.deviceOrientation;
	}			

	private float m_ScreenAspect = 0;
	private DeviceOrientation OriantationViaAspect(float lAspect)
	{
		m_ScreenAspect = lAspect;
		// An aspect of 1.78 gives LandscapeRight and 0.56 gives Portrait; exactly 1.0 counts as
		// landscape.
		if (m_ScreenAspect >= 1.0f)
		{
			return DeviceOrientation.LandscapeRight;
		}
		else
		{
			return DeviceOrientation.Portrait;
		}
	}
	
	public void LateUpdate()
	{
	}
}
