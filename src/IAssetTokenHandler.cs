/// <summary>
/// Receives an AssetToken handed back through Return by its holder.
/// </summary>
public interface IAssetTokenHandler
{
	void Return(AssetToken pToken);
}
