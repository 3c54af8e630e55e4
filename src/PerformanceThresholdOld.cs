/*
 * Destroys or deactivates its GameObject on devices below a minimum performance level; Awake
 * handles DestroyOnAwake, and Start rechecks for the other two modes.
 */
using UnityEngine;
using System;

[Obsolete("Deprecated. Use PerformanceDetector instead.")]
public class PerformanceThresholdOld : MonoBehaviour
{
	public PerformanceDetector.PerformanceLevel _minimumLevel;
	
	public enum Mode{
		DestroyOnAwake,
		DestroyOnStart,
		DisableOnStart
	}
	
	public Mode _mode = Mode.DestroyOnAwake;
	
	[SerializeField] bool m_IPhone = true;
	[SerializeField] bool m_Android = true;
	
	void Awake()
	{
		if(_mode == Mode.DestroyOnAwake && _ShouldDestroyOrDisable())
			Destroy(this.gameObject);
	}
	
	void Start()
	{
		if(_ShouldDestroyOrDisable())
		{
			if(_mode == Mode.DestroyOnStart)
				Destroy(this.gameObject);
			
			else if(_mode == Mode.DisableOnStart)
				this.gameObject.SetActive(false);
		}
	}
	
	bool _ShouldDestroyOrDisable()
	{
		// Also true when this build's platform flag is off or no detector instance exists.
		return (new PerformanceThresholdData{ iPhone = m_IPhone, android = m_Android, minimumLevel = _minimumLevel}).IsBelowThreshold();
	}
	
}
