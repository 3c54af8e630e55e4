// Stand-in for the EvneDor SDK's leaderboards (server not reachable): standard, friend, ranked and challenge leaderboard requests, score submission and friend chase, with their entries.
using System;
using EvneDor.Leaderboards.Standard;

namespace EvneDor.Leaderboards.Standard
{
    public class LeaderboardUser : FuzzNetObject
    {
        public string DisplayName;
    }

    public class LeaderboardEntry : FuzzNetObject
    {
        public LeaderboardUser User = new LeaderboardUser();
        public int Score;
        public bool IsMe;
        /// <summary>The player's picture, when a social platform supplied one; not sent by the server.</summary>
        [NonSerialized]
        public UnityEngine.Texture2D Image;
    }

    /// <summary>Asks for the entries of a leaderboard around the user; UserBuffer is how many to return.</summary>
    public class GetLeaderboard : FuzzNetRequest
    {
        public string LeaderboardKey;
        public int UserBuffer;
        public bool Ascending;
    }

    /// <summary>Like GetLeaderboard, limited to the user's friends.</summary>
    public class GetFriendLeaderboard : GetLeaderboard
    {
    }

    public class GetLeaderboardResponse : FuzzNetResponse
    {
        public LeaderboardEntry[] Entries;
    }
}

namespace EvneDor.Leaderboards.Ranked
{
    /// <summary>One rank bracket of a ranked leaderboard.</summary>
    public class LeaderboardRank : FuzzNetObject
    {
        public int RankIndex;
        public LeaderboardEntry[] Entries;
    }

    public class WeeklyRankedLeaderboardResponse : FuzzNetResponse
    {
        public LeaderboardRank[] Ranks;
    }
}

namespace EvneDor.MiderelTrollRace2.LeaderboardOverride
{
    public enum LeaderboardType
    {
        Score,
        Coins,
        Distance,
        All
    }

    /// <summary>Asks for this week's ranked leaderboard; answered with a WeeklyRankedLeaderboardResponse.</summary>
    public class GetRankedLeaderboard : GetLeaderboard
    {
    }

    public class SubmitScore : FuzzNetRequest
    {
        public string LeaderboardKey;
        public int Score;
    }

    /// <summary>Asks how many runs each friend has made.</summary>
    public class GetFriendRaceCounts : FuzzNetRequest
    {
    }

    /// <summary>How many runs a friend has made.</summary>
    public class FriendRunCounter : FuzzNetObject
    {
    }

    public class GetFriendRaceCountsResponse : FuzzNetResponse
    {
        public FriendRunCounter[] FriendCounters;
    }
}

namespace EvneDor.MiderelTrollRace2.EventChallengeLeaderboards
{
    public class GetChallengeLeaderboard : FuzzNetRequest
    {
        public int ChallengeId;
        public int UserBuffer;
    }

    public class GetChallengeLeaderboardResponse : FuzzNetResponse
    {
    }
}

namespace EvneDor.MiderelTrollRace2.FriendChase
{
    /// <summary>A friend's score to chase during a run.</summary>
    public class FriendChaseScore : FuzzNetObject
    {
        public int Score;
        public string ImageUrl;
    }

    /// <summary>Asks for up to count friends' scores above score.</summary>
    public class GetFriendChaseStream : FuzzNetRequest
    {
        public int Score;
        public int Count;

        public GetFriendChaseStream(int score, int count)
        {
            Score = score;
            Count = count;
        }
    }

    public class GetFriendChaseStreamResponse : FuzzNetResponse
    {
        public FriendChaseScore[] FriendChaseScores;
    }
}
