/// <summary>
/// Chase action kinds numbered 0 to 3 implicitly, in declaration order.
/// </summary>
public enum eChaseActionType
{
	Distance,
	Bounce,
	Trigger,
	Finish
}
