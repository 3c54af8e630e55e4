using UnityEngine;

/// <summary>
/// Access to the Android side of the player.
/// </summary>
public static class AndroidUtil
{
    private static AndroidJavaObject s_Activity;

    /// <summary>
    /// The player's current Android activity, fetched once from UnityPlayer.currentActivity.
    /// </summary>
    public static AndroidJavaObject Activity
    {
        get
        {
            if (s_Activity == null)
            {
                s_Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            }

            return s_Activity;
        }
    }
}
