using UnityEngine;

/// <summary>
/// Remembers on the device that the player has answered the rating prompt.
/// </summary>
public static class RateThisApp
{
    private const string c_RatedKey = "RateThisApp_UserHasRated";

    /// <summary>
    /// Marks the player as having rated, saved at once so the mark survives a quit.
    /// </summary>
    public static void UserHasRated()
    {
        PlayerPrefs.SetInt(c_RatedKey, 1);
        PlayerPrefs.Save();
    }
}
