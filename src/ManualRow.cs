/*
 * A DecoratedRow with nothing added; its constructor is empty.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true, false)]
public class ManualRow : DecoratedRow
{
	public ManualRow()
	{
	}
}
