// Stand-in for the Facebook SDK for Unity (service not reachable): initialises, but never signs in; a login answers as cancelled and app-link queries answer that the app was not opened from a link, each on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void InitDelegate();

    public interface IResult
    {
        /// <summary>Null when the call succeeded.</summary>
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        IDictionary<string, object> Extras { get; }
    }

    /// <summary>The signed-in user's token; there is none, since nobody signs in.</summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>Initialises on a later frame, then calls onInitComplete.</summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            Later(delegate
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        /// <summary>Would report an app activation to Facebook; nothing is sent.</summary>
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// The login dialog cannot be shown, so the login answers as cancelled on a later frame, unless a test set
        /// the account it signs in with (FacebookStandIn.SetLoginAnswer).
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Later(delegate { AccessToken.CurrentAccessToken = FacebookStandIn.s_LoginAnswer; });
            Answer(callback, new Result());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>Answers on a later frame that the app was not opened from a link.</summary>
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Answer(callback, new Result());
        }

        public static class Mobile
        {
            /// <summary>Answers on a later frame that there is no deferred app link.</summary>
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                Answer(callback, new Result());
            }
        }

        static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null)
            {
                Later(delegate { callback(result); });
            }
        }

        // A login cancelled by the user, or an app-link answer without a link: no error, nothing in it.
        sealed class Result : ILoginResult, IAppLinkResult
        {
            public string Error { get { return null; } }
            public string Url { get { return string.Empty; } }
            public string TargetUrl { get { return string.Empty; } }
            public IDictionary<string, object> Extras { get { return new Dictionary<string, object>(); } }
        }

        // Runs action on a later frame, from a hidden object's Update.
        static void Later(Action action)
        {
            LaterFrame.Run("Facebook (stand-in)", action);
        }
    }
}
