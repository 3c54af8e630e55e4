/*
 * Tags a GameObject with a name string set in the inspector.
 */
using UnityEngine;

public class PurchaseTutorialIdentifier : MonoBehaviour
{
	public string IdentifierName = "";
}
