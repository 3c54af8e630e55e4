namespace CMission
{
    /// <summary>
    /// The mission card's name for a mission: the same data, rules and types as Mission.
    /// </summary>
    [System.Serializable]
    public class CMissionData : Mission
    {
    }
}
