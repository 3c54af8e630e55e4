// Stand-in-only hooks for the Facebook SDK stand-in (service not reachable): a test may set the account that a login dialog signs in with.
namespace Facebook.Unity
{
    public static class FacebookStandIn
    {
        internal static AccessToken s_LoginAnswer;

        /// <summary>From now on a login dialog signs in with this account instead of answering as cancelled.</summary>
        public static void SetLoginAnswer(string userId, string tokenString)
        {
            s_LoginAnswer = new AccessToken { UserId = userId, TokenString = tokenString };
        }

        /// <summary>Logins answer as cancelled again, and nobody is signed in.</summary>
        public static void Reset()
        {
            s_LoginAnswer = null;
            AccessToken.CurrentAccessToken = null;
        }
    }
}
