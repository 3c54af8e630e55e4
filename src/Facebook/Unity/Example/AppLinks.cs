/*
 * Example menu with buttons that request the app link and, on mobile, deferred app link data, each
 * reported through HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Get App Link"))
            {
                FB.GetAppLink(this.HandleResult);
            }

            // The deferred fetch button is shown only when Constants.IsMobile is true, since it
            // goes through FB.Mobile.
            if (Constants.IsMobile && Button("Fetch Deferred App Link"))
            {
                FB.Mobile.FetchDeferredAppLinkData(this.HandleResult);
            }
        }
    }
}
