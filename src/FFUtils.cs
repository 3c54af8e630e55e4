using UnityEngine;

/// <summary>
/// Device queries that go through the platform's own API.
/// </summary>
public static class FFUtils
{
    /// <summary>
    /// The device's language as Android's default Locale names it ("en", "pt_BR", "zh_CN").
    /// Null where the platform gives none (no Android locale to ask), so callers fall back to
    /// Application.systemLanguage.
    /// </summary>
    public static string GetLanguageCode()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return null;
        }

        AndroidJavaObject lLocale = new AndroidJavaClass("java.util.Locale").CallStatic<AndroidJavaObject>("getDefault");
        if (lLocale == null)
        {
            return null;
        }

        return lLocale.Call<string>("toString");
    }
}
