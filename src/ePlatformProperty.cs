/// <summary>
/// Platform properties numbered 0 to 5, with None as 0.
/// </summary>
public enum ePlatformProperty
{
	None,
	Flip,
	Death,
	Breakable,
	Finish,
	Checkpoint
}
