/// <summary>
/// Arc kinds numbered 0 to 8 implicitly, in declaration order.
/// </summary>
public enum eArcType
{
	Normal,
	StartLine,
	Finish,
	Trampoline,
	Boss,
	TrampolineX2,
	Chase,
	ShallowArc,
	TrampolineX2_15
}
