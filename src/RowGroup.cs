/*
 * A BaseRow whose RegisterRow is empty, so it never registers.
 */
using UnityEngine;
using AdvancedInspector;

public class RowGroup : BaseRow
{
	public override void RegisterRow()
	{
	}
}
