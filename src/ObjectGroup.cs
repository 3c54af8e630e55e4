/*
 * Named group whose identifier comes from a new GUID at construction, alongside a list of
 * referenced identifiers; both are hidden in the inspector.
 */
using UnityEngine;
using AdvancedInspector ;
using System ;

[System.Serializable]
[Expandable]
public class ObjectGroup
{
	public string m_Name ;

	[SerializeField, HideInInspector]
	private string m_Identifier ;
	[HideInInspector]
	public string[] m_ReferencedIdentifiers ;

	public ObjectGroup() { m_Identifier = Guid.NewGuid().ToString(); }
	public string Identifier { get { return m_Identifier ; } }
}
