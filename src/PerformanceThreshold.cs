using UnityEngine;

public class PerformanceThreshold : MonoBehaviour {
	
	public enum Mode{
		DestroyOnAwake,
		DestroyOnStart,
		DisableOnStart
	}
	
	public Mode _mode = Mode.DestroyOnAwake;
	
	[SerializeField] public PerformanceThresholdData data;
	
	void Awake()
	{

		if(_mode == Mode.DestroyOnAwake && data.IsBelowThreshold())
			Destroy(this.gameObject);
	}
	
	void Start()
	{
	
		if(data.IsBelowThreshold())
		{
			if(_mode == Mode.DestroyOnStart)
				Destroy(this.gameObject);
			
			else if(_mode == Mode.DisableOnStart)
				this.gameObject.SetActive(false);
		}
	}
	
	
}

[System.Serializable]
public class PerformanceThresholdData {
	
	public PerformanceDetector.PerformanceLevel minimumLevel;
	
	[SerializeField] public bool iPhone = true;
	[SerializeField] public bool android = true;
	
	public bool IsBelowThreshold()
	{
		if(PerformanceDetector.Instance != null && PerformanceDetector.Instance.isComplete == false)
		{
			Debug.LogError("Performance Threshold expected to be evaluated only when PerformanceDetector has completed");
		}
		
		#if UNITY_ANDROID || UNITY_EDITOR
		if(!android) return true;
		#endif
		
		#if UNITY_IOS || UNITY_IPHONE
		if(!iPhone) return true;
		#endif
		
		if(PerformanceDetector.Instance == null || minimumLevel > PerformanceDetector.Instance.performanceLevel)
			return true;
		else
			return false;
	}
	
}
