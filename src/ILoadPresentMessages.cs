/// <summary>
/// Two callbacks around presenting for a load: before it, then after.
/// </summary>
public interface ILoadPresentMessages
{
	void OnWillPresentForLoad();

	void OnDidPresentForLoad();
}
