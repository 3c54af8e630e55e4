/// <summary>
/// Creates an AssetToken for an instance id on behalf of a requesting handler.
/// </summary>
public interface IAssetFactory
{
	AssetToken Create(IAssetTokenHandler pRequestingPool, int pInstanceId);
}
