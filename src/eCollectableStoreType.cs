/// <summary>
/// Collectable kinds 0 to 6; _Max equals 7, their count.
/// </summary>
public enum eCollectableStoreType
{
	Coin,
	BlueCoin,
	Star,
	DoodleBean,
	Resource1,
	Resource2,
	Resource3,
	_Max
}
