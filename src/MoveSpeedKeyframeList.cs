/*
 * Keyframed float track, listed as Move Speed, whose value is written to the target
 * ChaseHandlerPath's speed.
 */
using UnityEngine;
using WhiteCat.Paths;

public class MoveSpeedKeyframeList : FloatKeyframeList<ChaseHandlerPath>
{
	public override string targetPropertyName { get { return "Move Speed"; } }
	
	protected override void Apply( ChaseHandlerPath target, float value, MoveAlongPath movingObject )
	{
		target.speed = value;
	}
}
