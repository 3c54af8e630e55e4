/*
 * Adds nothing to BaseRow, so it registers on Start.
 */
using UnityEngine;
using AdvancedInspector;

public class BranchRow : BaseRow
{	
}
