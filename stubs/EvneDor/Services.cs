// Stand-in for the rest of the EvneDor SDK's requests (server not reachable): Facebook connect/disconnect, locale registration, Google Play receipt verification, and the anonymous identifier kept on the device.
using System;
using UnityEngine;

namespace EvneDor.Facebook.SignIn
{
    /// <summary>Links the Facebook account to the user on the server.</summary>
    public class ConnectFacebook : FuzzNetRequest
    {
        public string UserId;
        public string AccessToken;

        public ConnectFacebook(string userId, string accessToken)
        {
            UserId = userId;
            AccessToken = accessToken;
        }
    }

    public class ConnectFacebookResponse : FuzzNetResponse
    {
        public string DisplayName;
        public string NewAccessToken;
        /// <summary>The identifier of the user already linked to this Facebook account, if any.</summary>
        public string ExistingIdentifier;
    }

    public class DisconnectFacebook : FuzzNetRequest
    {
        public string UserId;
    }

    /// <summary>The server needs a Facebook login for this request.</summary>
    public class FacebookRequiresLogin : FuzzNetError
    {
    }
}

namespace EvneDor.Localisation.Core
{
    /// <summary>Tells the server the user's language and UTC offset (milliseconds).</summary>
    public class RegisterUserLocale : FuzzNetRequest
    {
        public string LanguageCode;
        public long TimeZoneOffset;
    }
}

namespace EvneDor.SimpleIAP.SimpleVerification
{
    /// <summary>Asks the server to check a Google Play receipt; the answer is IsConfirmedAndProperlySigned (null until answered).</summary>
    public class VerifyGooglePlayReceipt : FuzzNetRequest
    {
        public string ReceiptPayload;
        public bool? IsConfirmedAndProperlySigned;

        public VerifyGooglePlayReceipt(string receiptPayload)
        {
            ReceiptPayload = receiptPayload;
        }
    }
}

namespace EvneDor
{
    /// <summary>The identifier the device uses for an anonymous user, kept in PlayerPrefs; a social login may replace it with the account's.</summary>
    public static class AnonymousIdentifierManager
    {
        const string KEY = "EvneDor.AnonymousIdentifier";

        /// <summary>Takes the identifier already linked to the social account, if there is one.</summary>
        public static void OnSocialNetworkLogin(string existingIdentifier, Action onComplete)
        {
            if (!string.IsNullOrEmpty(existingIdentifier))
            {
                PlayerPrefs.SetString(KEY, existingIdentifier);
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>Starts a new anonymous identifier.</summary>
        public static void OnSocialNetworkLogout(Action onComplete)
        {
            PlayerPrefs.SetString(KEY, Guid.NewGuid().ToString());
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
