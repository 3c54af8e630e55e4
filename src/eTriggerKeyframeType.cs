/// <summary>
/// Trigger keyframe types numbered 0 to 4 implicitly, in declaration order.
/// </summary>
public enum eTriggerKeyframeType
{
	Distance,
	UNUSED,
	Trigger,
	FireTrigger,
	Camera
}
