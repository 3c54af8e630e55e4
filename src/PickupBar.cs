/*
 * Empty behaviour component with no fields or methods.
 */
using UnityEngine;




using ZenveVio;

public class PickupBar : MonoBehaviour {
}
