/// <summary>
/// A checkpoint boost that only gives BoostBase its PrefKey string.
/// </summary>
public class CheckpointFlag : BoostBase
{
    #region Pref
    protected override string PrefKey
    {
        get
        {
            return "CheckpointFlag";
        }
    }
    #endregion
}
