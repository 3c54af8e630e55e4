/// <summary>
/// Focus and targeting callbacks, each as a gained and lost pair.
/// </summary>
public interface ISwipeMenuPanel
{
	void GainedFocus();

	void LostFocus();

	void GainedTargeting();

	void LostTargeting();
}
