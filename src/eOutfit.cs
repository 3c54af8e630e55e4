/// <summary>
/// Outfit choices: Default is 0, Alt1 is 1.
/// </summary>
public enum eOutfit
{
	Default,
	Alt1
}
