/*
 * Property attribute storing an optional prefix in filterStartsWith.
 */
using UnityEngine;

public class UILocalisationAttribute : PropertyAttribute
{
	public string filterStartsWith;
	public UILocalisationAttribute(string pFilterStartsWith = null) {
		filterStartsWith = pFilterStartsWith;
	}
}
