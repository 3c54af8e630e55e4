/*
 * Measures how long a run lasts: GameController's start event turns timing on, the end event stops
 * it, and reset sets it to zero. A run started without a reset continues from the previous total.
 */
using UnityEngine;

public class StatsController : SingletonMonoBehaviour<StatsController> 
{	
#region Public Properties

#endregion
#region Public variables
	
	[Header("Stats")]
	[SerializeField]
	private float _runTime = 0;
#endregion
#region Private variables
	private bool 		isRunning = false;
#endregion
	// Use this for initialization
	void Start () 
	{
		SingletonMonoBehaviour<GameController>.Instance.OnRunWillStart += OnRunWillStart;
		SingletonMonoBehaviour<GameController>.Instance.OnRunWillEnd  			+= OnRunWillEnd;
		SingletonMonoBehaviour<GameController>.Instance.OnRunWillReset  		+= OnRunReset;
	}

	void Update()
	{
		if(isRunning)
		{
			// Frame time is added only while a run is on, so time between runs is not counted.
			_runTime += Time.deltaTime;
		}
	}
	
#region accessors
	public float runTime
	{
		get{return _runTime;}
	}
#endregion
#region events
#endregion
#region Event Callbacks	
		void OnRunWillStart(ResourceMan.Context pTheme)
		{
			isRunning = true;
		}

		void OnRunWillEnd()
		{
			isRunning = false;
		}
		
		void OnRunReset()
		{
			_runTime = 0;
		}
#endregion Event Callbacks	
#region Private Methods

#endregion private methods
}
