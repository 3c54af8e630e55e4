/*
 * ScriptableObject asset that holds a list of decoration rules. Each rule has inner and outer
 * radii, a target kind, an object name and a density level.
 */
using UnityEngine;

public class SubDecorationData : ScriptableObject
{
	public enum ObjectTarget
	{
		SingleObject,
		ObjectGroup,
	}
	public enum DecorationDensity
	{
		Sparse,
		Low,
		Medium,
		High,
		Ridiculous,
	}

	[System.Serializable()]
	public class SubDecorationRule
	{
		public float OuterRadius;
		public float InnerRadius;
		public ObjectTarget Target;
		public string Object;
		public DecorationDensity Density;
	}

	public SubDecorationRule[] DecorationRules;
}
