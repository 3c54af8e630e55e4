/// <summary>
/// Control states numbered 0 to 2: Off, Normal, Invert.
/// </summary>
public enum eControlState
{
	Off,
	Normal,
	Invert
}
