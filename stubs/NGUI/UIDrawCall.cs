// Stand-in for NGUI's UIDrawCall (NGUI not shipped): only its Clipping modes, which panels use.
public class UIDrawCall
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}
}
