/// <summary>
/// A serialized curve value that Bolt's generated property providers can hold; the game reads
/// none of its members.
/// </summary>
[System.Serializable]
public class IntegerAnimCurve
{
}
