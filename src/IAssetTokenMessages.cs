/// <summary>
/// Two callbacks: one when taken from a pool, one on return.
/// </summary>
public interface IAssetTokenMessages
{
	void OnTakenFromPool();

	void OnReturnToPool();
}
