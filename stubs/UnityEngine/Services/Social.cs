// Stand-in for the Unity engine's Social API and UnityEngine.SocialPlatforms (engine not shipped): no platform account here, so the user is never signed in and every call answers false or empty.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// Forwards to the active platform, which is never signed in.
    /// </summary>
    public static class Social
    {
        private static readonly ISocialPlatform s_Active = new SignedOutPlatform();

        /// <summary>
        /// Read-only here and fixed to the signed-out platform; Unity's Social.Active also has a
        /// setter for switching to another platform.
        /// </summary>
        public static ISocialPlatform Active
        {
            get { return s_Active; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope
    {
        Global,
        FriendsOnly
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    /// <summary>
    /// Only the id of Unity's IAchievement, which also carries progress, completion and report
    /// members.
    /// </summary>
    public interface IAchievement
    {
        string id { get; }
    }

    /// <summary>
    /// Unity's IScore also has the leaderboard id, rank, date, formatted value and ReportScore;
    /// only these two are here.
    /// </summary>
    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    /// <summary>
    /// A subset of Unity's ISocialPlatform, which also loads scores and achievement descriptions
    /// and creates achievements.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        ILeaderboard CreateLeaderboard();
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }

    /// <summary>
    /// The platform when no Game Center or Google Play account is available: sign-in fails,
    /// reports answer false, loads answer nothing, and the platform screens do not open. Each
    /// callback runs at once.
    /// </summary>
    internal sealed class SignedOutPlatform : ISocialPlatform
    {
        private readonly ILocalUser m_LocalUser = new SignedOutUser();

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null)
            {
                callback(new IAchievement[0]);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI()
        {
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new SignedOutLeaderboard();
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            if (callback != null)
            {
                callback(new IUserProfile[0]);
            }
        }
    }

    internal sealed class SignedOutUser : ILocalUser
    {
        public string userName
        {
            get { return string.Empty; }
        }

        public string id
        {
            get { return string.Empty; }
        }

        public Texture2D image
        {
            get { return null; }
        }

        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    internal sealed class SignedOutLeaderboard : ILeaderboard
    {
        public string id { get; set; }

        public UserScope userScope { get; set; }

        public IScore[] scores
        {
            get { return new IScore[0]; }
        }

        public void LoadScores(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
