/*
 * Sends one metrics event when the box trigger is entered while the current level is not complete,
 * then deactivates the object so it fires only once until it is reactivated. When the object is
 * selected in the editor, a gizmo draws the collider's box.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

/// <summary>
/// A class to declare events across activities
/// </summary>
[AdvancedInspector(true, false)]
[RequireComponent(typeof(BoxCollider))]
[ExecuteInEditMode]
public class MetricLevelTrigger : MonoBehaviour {
	
	/// <summary>
	/// These two constants are the event name and the parameter key; m_MetricEvents is sent as the
	/// parameter's value.
	/// </summary>
	const string kEventName = "Early Access_01";
	const string kParameterName = "Step_";

	[SerializeField]
	[Inspect, Help(HelpType.Info, "Please ensure 'isTrigger' is set to True, and the layer is set to 'Triggers'")]
	string m_MetricEvents;

	void Start () 
	{
	}

	private void DataChanged() 
	{
	}

	void OnTriggerEnter()
	{
		if (SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField.PersistentData.LevelComplete == false) 
		{
			SendMetrics ();
		}
	}

	/// <summary>
	/// Does nothing while m_MetricEvents is null. After one send it deactivates the GameObject,
	/// which stops any further trigger calls.
	/// </summary>
	public void SendMetrics()
	{
		if (m_MetricEvents != null)
		{
			Dictionary<string, string> lbatch = new Dictionary<string, string> (); 
			lbatch.Add (kParameterName, m_MetricEvents);
			ValvadorMetrics.LogEventWithParameters (kEventName, lbatch);
			gameObject.SetActive (false);
		}
	}

	void OnDrawGizmosSelected() 
	{
		Gizmos.color = new Color(0, 1, 0, 0.5f);
		// Draws a translucent green cube at the collider's centre offset, with the collider's
		// size.
		Gizmos.DrawCube(transform.position + gameObject.GetComponent<BoxCollider>().center, gameObject.GetComponent<BoxCollider>().size);
	}
}
