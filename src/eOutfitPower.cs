/// <summary>
/// Outfit powers numbered 0 to 6, with None as 0.
/// </summary>
public enum eOutfitPower
{
	None,
	MagnetTimer,
	DoubleJumpTimer,
	CoinMultiplierTimer,
	TrollcopterTimer,
	InvincibilityTimer,
	ScoreMultiplier
}
