/*
 * Example menu whose single button asks the Facebook SDK to refresh the mobile access token and
 * passes the outcome to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class AccessTokenMenu : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Refresh Access Token"))
            {
                FB.Mobile.RefreshCurrentAccessToken(this.HandleResult);
            }
        }
    }
}
