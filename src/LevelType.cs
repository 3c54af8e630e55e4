/// <summary>
/// Level kinds numbered 0 to 3 implicitly: General, Rocket, Boss, Tutorial.
/// </summary>
public enum LevelType
{
	General,
	Rocket,
	Boss,
	Tutorial
}
