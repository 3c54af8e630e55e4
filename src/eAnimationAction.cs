/// <summary>
/// Animation actions numbered 0 to 2: Play, Stop, Queue.
/// </summary>
public enum eAnimationAction
{
	Play,
	Stop,
	Queue
}
