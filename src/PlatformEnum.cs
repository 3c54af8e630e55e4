/// <summary>
/// Target platforms numbered 0 to 4 implicitly, in declaration order.
/// </summary>
public enum PlatformEnum
{
	AMAZON,
	ANDROID,
	IOS,
	PC,
	WEB
}
