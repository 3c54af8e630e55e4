using UnityEngine;
using AdvancedInspector;
/// <summary>
/// Has no behaviour yet; Start and Update are empty.
/// </summary>
public class ProjectileDetails : MonoBehaviour 
{
	// Use this for initialization
	private void Start () 
    {
	}
	
	// Update is called once per frame
	private void Update () 
    {
	    
	}
}
