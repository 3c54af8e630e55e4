/// <summary>
/// Player death kinds numbered 0 to 7 implicitly, in declaration order.
/// </summary>
public enum ePlayerDeaths
{
	Liquid,
	Generic,
	Explode,
	Eaten,
	Lava,
	Fall,
	Abduct,
	Laser
}
