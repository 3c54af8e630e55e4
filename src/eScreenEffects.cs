/// <summary>
/// Screen effects: Ink is 0 and BossSplat is 1.
/// </summary>
public enum eScreenEffects
{
	Ink,
	BossSplat
}
