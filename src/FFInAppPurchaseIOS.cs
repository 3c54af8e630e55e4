/// <summary>
/// State of an App Store restore run by the native iOS purchase plugin. This build has no iOS
/// plugin, so no restore is ever running: one has neither completed nor failed.
/// </summary>
public static class FFInAppPurchaseIOS
{
    public static bool HasRestorePurchasesCompleted()
    {
        return false;
    }

    public static bool HasRestorePurchasesFailed()
    {
        return false;
    }
}
