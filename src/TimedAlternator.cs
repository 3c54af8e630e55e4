using UnityEngine;

/// <summary>
/// Simple game object toggler.
/// Simple sequence of game objects, on a counter, toggling off and on...
/// </summary>
public class TimedAlternator : MonoBehaviour
{
	public GameObject[] AlternatingGameObjects;			// The list of GameObject targets.
	public float TimePerObject;				// Time in seconds to show the GameObject
	private int m_CurrentObjectIndex;		// The current object index.
	private float m_timeAggregator;			// The sum of deltaTime ticks since the last alter.

	private void Start()
	{
		m_CurrentObjectIndex = 0;
	}
	
	// Each update, count the time, and turn on or off a gameobject depending on the amount of time since the last alter.
	private void Update()
	{
		m_timeAggregator += Time.deltaTime;
		// A while loop is used so that a long frame advances several steps. With TimePerObject at
		// 0.5 and a 1.2 second frame, it runs twice and 0.2 carries over. The first object appears
		// only after the first interval.
		while (TimePerObject > 0f && m_timeAggregator >= TimePerObject)
		{
			m_timeAggregator -= TimePerObject;

			if (AlternatingGameObjects != null) {
				for(int i = 0; i < AlternatingGameObjects.Length; i++){
					AlternatingGameObjects[i].SetActive( i == m_CurrentObjectIndex);
				}
				m_CurrentObjectIndex = ++m_CurrentObjectIndex % AlternatingGameObjects.Length;
			}
		}
	}

}
