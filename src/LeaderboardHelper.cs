/*
 * Fetches leaderboard data from the FuzzNet service and the Unity Social API, and answers
 * rank-bracket questions about a score. Each fetch builds a request, attaches a completion
 * delegate and sends it through GameController's fuzzNetter, so results reach the caller only
 * through a callback. AggregateLeaderboardsForType runs a FuzzNet query and a Social query side by
 * side and merges their entries once both have reported. The bubble sorts reorder arrays in place
 * for the friend and ranked fetches, and the rank helpers read the static bracket table and the
 * previous server score.
 */
using UnityEngine;
using System.Collections.Generic;
using EvneDor.Leaderboards.Standard;
using EvneDor.MiderelTrollRace2.EventChallengeLeaderboards;
using EvneDor.MiderelTrollRace2.LeaderboardOverride;
using EvneDor;
using UnityEngine.SocialPlatforms;
using EvneDor.Leaderboards.Ranked;

public class LeaderboardHelper
{
	/// <summary>
	/// Friends picks the friend request, while Global and Regional share the standard request. Only
	/// Global maps to the Social global scope, so Regional reads friends-only Social scores.
	/// </summary>
	public enum LeaderboardScope
	{
		Friends,
		Global,
		Regional
	}

	public delegate void ChallengeLeaderboardDelegate(GetChallengeLeaderboardResponse lResults, FuzzNetError lError = null);
	public delegate void LeaderboardContentGenerationDelegate(LeaderboardEntry[] Entries, EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType lLeaderboardType);

	public const int MaxRunCount = 50;
	
	private static int m_PrevServerScore = -1;

	/// <summary>
	/// Rank thresholds in ascending order, which _GetRankIndex relies on by scanning from the top;
	/// while null or empty, every rank query answers false or -1.
	/// </summary>
	private static int[] m_RankBracketsAscending = null;

	public static void GetLeaderboardForChallenge(int lChallengeID, ChallengeLeaderboardDelegate lCallback, int lBufferSize)
	{
		GetChallengeLeaderboard lRequest = new GetChallengeLeaderboard()
		{
			ChallengeId = lChallengeID,
			UserBuffer = lBufferSize
		};
		lRequest.fuzznetRequestCompleteCallback = delegate (FuzzNetRequest lReq)
		{
			// The error is only logged. The callback still runs and gets the cast response (null
			// if it is not a GetChallengeLeaderboardResponse) and the error.
			if (lReq.fuzznetError != null)
			{
				Debug.Log("[Leaderboards]Error getting Challenge leaderboards: " + lReq.fuzznetError.message);
			}
			
			lCallback(lReq.fuzznetResponse as GetChallengeLeaderboardResponse, lReq.fuzznetError);
		};
		SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.Send(lRequest);
	}
	
	/// <summary>
	/// lGenerateLeaderboardContent runs once, after both sources have reported, even if either
	/// fails. friendBufferSize applies only to the Friends scope; the standard request asks for a
	/// buffer of 5.
	/// </summary>
	public static void AggregateLeaderboardsForType(LeaderboardScope lLeaderboardScope, EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType lLeaderboardType, LeaderboardContentGenerationDelegate lGenerateLeaderboardContent, int friendBufferSize)
	{
		// The delegates below capture these flags. Each source clears its own flag before calling
		// lOnAllLeaderboardSourcesReady, and only the call that finds both cleared builds the
		// content.
		bool lWaitingForFuzzNetLeaderboard = true;
		bool lWaitingForSocialLeaderboard = true;

		// Both sources append here as they finish, so FuzzNet and Social entries are neither
		// sorted nor merged by user.
		List<LeaderboardEntry> lLeaderboardEntries = new List<LeaderboardEntry>();
		
		System.Action lOnAllLeaderboardSourcesReady = delegate ()
		{
			MoonBug.Log("[Leaderboards]OnAllLeaderboardSourcesReady");
			
			// The first source to finish falls through; the second passes the check and hands over
			// the list, which is empty when neither source added anything.
			if (!lWaitingForFuzzNetLeaderboard && !lWaitingForSocialLeaderboard)
			{
				MoonBug.Log("[Leaderboards]Leaderboard sources are all ready!");

				if (lLeaderboardEntries.Count == 0)
				{
					MoonBug.Log("[Leaderboards]No entries in leaderboards...");
					lGenerateLeaderboardContent(lLeaderboardEntries.ToArray(), lLeaderboardType);
				}
				else
				{
					lGenerateLeaderboardContent(lLeaderboardEntries.ToArray(), lLeaderboardType);
				}
			}
		};

		// Fuzznet Leaderboards
		string stringLeaderboardKey = lLeaderboardType.ToString();
		if(lLeaderboardScope == LeaderboardScope.Friends)
		{
			GetFriendLeaderboard req1 = new GetFriendLeaderboard()
			{
				LeaderboardKey = stringLeaderboardKey,
				UserBuffer = friendBufferSize,
			};
			req1.fuzznetRequestCompleteCallback = delegate (FuzzNetRequest req)
			{
				// Cleared before the error check so a failed request still counts as finished and
				// cannot stall the merge.
				lWaitingForFuzzNetLeaderboard = false;
	
				if (req.fuzznetError != null)
				{
					MoonBug.Log("[Leaderboards]Error getting FRIEND FuzzNet leaderboards: " + req.fuzznetError.message);
				}
				else
				{
					GetLeaderboardResponse lLeaderboardResult = (GetLeaderboardResponse)req.fuzznetResponse;
					lLeaderboardEntries.AddRange(lLeaderboardResult.Entries);
				}
				
				lWaitingForFuzzNetLeaderboard = false;

				lOnAllLeaderboardSourcesReady();
			};
	
			MoonBug.Log("[Leaderboards]Fetching Fuzznet FRIEND Leaderboards...");
			
			SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.Send(req1, new BasicFuzzNetter.Options() {networkErrorAsFuzzNetError = true});
		}
		else
		{
			// GLOBAL/REGIONAL
			EvneDor.Leaderboards.Standard.GetLeaderboard req1 = new EvneDor.Leaderboards.Standard.GetLeaderboard()
			{
				UserBuffer = 5,
				LeaderboardKey = stringLeaderboardKey,
			};

			req1.fuzznetRequestCompleteCallback = delegate (FuzzNetRequest req)
			{
				lWaitingForFuzzNetLeaderboard = false;
				
				if (req.fuzznetError != null)
				{
					MoonBug.Log("[Leaderboards]Error getting FuzzNet GLOBAL leaderboards: " + req.fuzznetError.message);
				}
				else
				{
					GetLeaderboardResponse lLeaderboardResult = (GetLeaderboardResponse)req.fuzznetResponse;
					lLeaderboardEntries.AddRange(lLeaderboardResult.Entries);
				}
				
				lWaitingForFuzzNetLeaderboard = false;

				lOnAllLeaderboardSourcesReady();
			};

			MoonBug.Log("[Leaderboards]Fetching Fuzznet GLOBAL Leaderboards...");
			
			SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.Send(req1);
		}
			
		// Social Plugin Leaderboards
		
		ILeaderboard lLeaderboard = Social.Active.CreateLeaderboard();
		// The Social leaderboard id comes from FFAchievementManager's mapping for the same
		// leaderboard type that keys the FuzzNet request.
		lLeaderboard.id = SingletonMonoBehaviour<FFAchievementManager>.Instance.GetLeaderboardId(lLeaderboardType);
		lLeaderboard.userScope = lLeaderboardScope == LeaderboardScope.Global ? UserScope.Global : UserScope.FriendsOnly;

		MoonBug.Log("[Leaderboards]Fetching Social Plugin Leaderboards...");

		// Each branch clears lWaitingForSocialLeaderboard and calls lOnAllLeaderboardSourcesReady
		// once; when scores are present this happens inside the LoadUsers callback.
		System.Action<bool> lLoadScoresCallback = delegate(bool lSuccess)
		{
			if (lSuccess)
			{
				IScore[] lSocialScores = lLeaderboard.scores;
				if (lSocialScores.Length > 0)
				{
					MoonBug.Log("[Leaderboards]Received Social Plugin Leaderboards - " + lSocialScores.Length + " entries");

					List<string> lUserIds = new List<string>();
					// Collects distinct user IDs so LoadUsers is asked about each user once;
					// scores for A, B, A give the list A, B.
					for (int i = 0; i < lSocialScores.Length; ++i)
					{
						if (!lUserIds.Contains(lSocialScores[i].userID))
						{
							lUserIds.Add(lSocialScores[i].userID);
						}
					}

					Social.Active.LoadUsers(
						lUserIds.ToArray(),
						delegate (IUserProfile[] lUserProfiles)
						{
							MoonBug.Log("[Leaderboards]Received user info from Social Plugin - " + lUserProfiles.Length + " users");

							List<LeaderboardEntry> lMyEntries = new List<LeaderboardEntry>();

							// Need to match entries with users
							LeaderboardEntry lLeaderboardEntry = null;

							// Scores are matched to profiles by ID. A score with no returned
							// profile is dropped, so fewer entries than scores may be submitted.
							for (int i = 0; i < lSocialScores.Length; ++i)
							{
								lLeaderboardEntry = null;

								for (int k = 0; k < lUserProfiles.Length; ++k)
								{
									if (lUserProfiles[k].id == lSocialScores[i].userID)
									{
										lLeaderboardEntry = new LeaderboardEntry();
										lLeaderboardEntry.Image = lUserProfiles[k].image;
										lLeaderboardEntry.User.DisplayName = lUserProfiles[k].userName;
										break;
									}
								}

								if (lLeaderboardEntry != null)
								{
									// Social entries are always created with IsMe false, and
									// IScore.value, a long, is narrowed to int.
									lLeaderboardEntry.IsMe = false;
									lLeaderboardEntry.Score = (int)lSocialScores[i].value;

									lMyEntries.Add(lLeaderboardEntry);
								}
							}

							MoonBug.Log("[Leaderboards]Social Plugin is submitting " + lMyEntries.Count + " entries for display");

							lLeaderboardEntries.AddRange(lMyEntries);

							lWaitingForSocialLeaderboard = false;
							lOnAllLeaderboardSourcesReady();
						}
					);
				}
				else
				{
					MoonBug.Log("[Leaderboards]ILeaderboard.LoadScores returned success, but zero score entries.");

					lWaitingForSocialLeaderboard = false;

					lOnAllLeaderboardSourcesReady();
				}
			}
			else
			{
				MoonBug.Log("[Leaderboards]ILeaderboard.LoadScores returned failure.");

				lWaitingForSocialLeaderboard = false;
				
				lOnAllLeaderboardSourcesReady();
			}
		};
		// Without an authenticated user the callback runs at once as a failure, leaving the result
		// to FuzzNet alone.
		if (Social.localUser.authenticated)
		{
			lLeaderboard.LoadScores(lLoadScoresCallback);
		}
		else
		{
			lLoadScoresCallback(false);
		}
	}

	/// <summary>
	/// Fetches the BestScore friend leaderboard with a UserBuffer of 10000. lCallback gets the
	/// entries, re-sorted by descending score when lDescending is set, or null on a request error
	/// or an unexpected response type.
	/// </summary>
	public static void GetFriendsLeaderboard(bool lDescending, System.Action<LeaderboardEntry[]> lCallback)
	{
		GetFriendLeaderboard lGetLeaderboardRequest = new GetFriendLeaderboard()
		{
			Ascending = false,
			LeaderboardKey = "BestScore",
			UserBuffer = 10000
		};

		lGetLeaderboardRequest.fuzznetRequestCompleteCallback = delegate (FuzzNetRequest lReq)
		{
			// On error the callback gets null once, here.
			if (lReq.fuzznetError != null)
			{
				MoonBug.LogWarning("[Leaderboards]Error getting friend leaderboards: " + lReq.fuzznetError.message);

				if (lCallback != null)
				{
					lCallback(null);
				}
				return;
			}

			if (lCallback != null)
			{
				GetLeaderboardResponse lLeaderboardResults = lReq.fuzznetResponse as GetLeaderboardResponse;
				if (lLeaderboardResults == null)
				{
					lCallback(null);
				}
				else
				{


					if (lDescending)
					{
						lCallback(DescendingBubbleSortByResultValue(lLeaderboardResults.Entries));
					}
					else
					{
						lCallback(lLeaderboardResults.Entries);
					}
				}
			}

		};

		SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.Send(lGetLeaderboardRequest, new BasicFuzzNetter.Options() { networkErrorAsFuzzNetError = true });
	}

	// Note the lCallback will get passed *null* if anything has gone wrong
	public static void GetRankedLeaderboard(bool lDescending, System.Action<WeeklyRankedLeaderboardResponse> lCallback)
	{
		// Asks for the BestScore ranked leaderboard with a UserBuffer of 5; the response arrives
		// as rank brackets, each holding a RankIndex and its Entries.
		EvneDor.MiderelTrollRace2.LeaderboardOverride.GetRankedLeaderboard lGetLeaderboardRequest = new EvneDor.MiderelTrollRace2.LeaderboardOverride.GetRankedLeaderboard()
		{
			Ascending = false,
			LeaderboardKey = "BestScore",
			UserBuffer = 5,
		};

		lGetLeaderboardRequest.fuzznetRequestCompleteCallback = delegate (FuzzNetRequest lReq)
		{
			if (lReq.fuzznetError != null)
			{
				MoonBug.LogWarning("[Leaderboards]Error getting top run leaderboards: " + lReq.fuzznetError.message);

				if (lCallback != null)
				{
					lCallback(null);
				}
				return;
			}

			if (lCallback != null)
			{
				WeeklyRankedLeaderboardResponse lParsedResponse = lReq.fuzznetResponse as WeeklyRankedLeaderboardResponse;
				if (lParsedResponse == null)
				{
					if (lCallback != null)
					{
						lCallback(null);
					}
				}
				else
				{
					// Both sorts run in place on the response's arrays, so lCallback receives the
					// same response object, reordered; without lDescending the server order passes
					// through.
					if (lDescending)
					{
						// First order the ranks descending by ID
						lParsedResponse.Ranks = DescendingBubbleSortByRankID(lParsedResponse.Ranks);

						// Sort each rank
						for (int i = 0; i < lParsedResponse.Ranks.Length; ++i)
						{
							// Then sort each rank bracket by value
							lParsedResponse.Ranks[i].Entries = DescendingBubbleSortByResultValue(lParsedResponse.Ranks[i].Entries);
						}

						lCallback(lParsedResponse);
					}
					else
					{
						lCallback(lParsedResponse);
					}
				}
			}

		};

		SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.Send(lGetLeaderboardRequest, new BasicFuzzNetter.Options() { networkErrorAsFuzzNetError = true });
	}

	/// <summary>
	/// Unlike the leaderboard fetches, an unexpected response type yields an empty array here; only
	/// a request error yields null.
	/// </summary>
	public static void GetFriendsRunCounts(System.Action<FriendRunCounter[]> lCallback)
	{
		EvneDor.MiderelTrollRace2.LeaderboardOverride.GetFriendRaceCounts lGetLeaderboardRequest = new EvneDor.MiderelTrollRace2.LeaderboardOverride.GetFriendRaceCounts()
		{};
		
		lGetLeaderboardRequest.fuzznetRequestCompleteCallback = delegate (FuzzNetRequest lReq)
		{
			if (lReq.fuzznetError != null)
			{
				MoonBug.LogWarning("[Leaderboards]Error getting friend leaderboards: " + lReq.fuzznetError.message);
				
				if (lCallback != null)
				{
					lCallback(null);
				}
				return;
			}
			
			if (lCallback != null)
			{
				GetFriendRaceCountsResponse lLeaderboardResults = lReq.fuzznetResponse as GetFriendRaceCountsResponse;
				if (lLeaderboardResults == null)
				{
					lCallback(new EvneDor.MiderelTrollRace2.LeaderboardOverride.FriendRunCounter[0]);
				}
				else
				{
					lCallback(lLeaderboardResults.FriendCounters);
				}
			}
			
		};

		SingletonMonoBehaviour<GameController>.Instance.fuzzNetter.Send(lGetLeaderboardRequest, new BasicFuzzNetter.Options() { networkErrorAsFuzzNetError = true});
	}

	/// <summary>
	/// True only when brackets are loaded, lScore is at least m_PrevServerScore and lScore lands in
	/// a higher bracket than that score. With brackets {0, 100, 500} and a previous score of 50
	/// (bracket 0), 150 reaches bracket 1 and returns true. Exactly 100 stays in bracket 0 because
	/// the test is strictly greater.
	/// </summary>
	public static bool IsNewRank(int lScore)
	{
		if (m_RankBracketsAscending != null && m_RankBracketsAscending.Length > 0)
		{
			if (lScore < m_PrevServerScore)
			{
				return false;
			}

			return (_GetRankIndex(lScore) > _GetRankIndex(m_PrevServerScore));
		}
		
		return false;
	}
	
	public static int GetScoreToNextRank(int lScore)
	{
		if (m_RankBracketsAscending != null && m_RankBracketsAscending.Length > 0)
		{
			// Raising lScore to the previous server score makes a weaker run report the gap from
			// the earlier score. With brackets {0, 100, 500}, 150 gives 500 - 150 = 350, and
			// exactly 100 is still bracket 0 and gives 0. A score in no bracket (index -1)
			// measures to the first threshold, and any score in the top bracket returns -1.
			lScore = Mathf.Max(lScore, m_PrevServerScore);
			
			int lRankBracketIndex = _GetRankIndex(lScore);
			
			if (lRankBracketIndex < m_RankBracketsAscending.Length - 1)
			{
				return (m_RankBracketsAscending[lRankBracketIndex + 1] - lScore);
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Returns the highest index whose threshold lScore strictly exceeds, or -1 when it exceeds
	/// none or no brackets are loaded.
	/// </summary>
	private static int _GetRankIndex(int lScore)
	{
		if (m_RankBracketsAscending != null && m_RankBracketsAscending.Length > 0)
		{
			for (int i = m_RankBracketsAscending.Length - 1; i >= 0; --i)
			{
				if (lScore > m_RankBracketsAscending[i])
				{
					return i;
				}
			}
		}
		
		return -1;
	}

	public static string GetRankName(int lScore)
	{
		return string.Empty;
	}

	/// <summary>
	/// Sorts in place by Score, highest first, and returns the same array. Passes repeat until one
	/// makes no swap, and only strictly smaller scores move, so ties keep their order. For [3, 7,
	/// 5] the first pass yields [7, 3, 5] then [7, 5, 3], and the second swaps nothing and stops.
	/// Empty and single-element arrays come back unchanged.
	/// </summary>
	public static LeaderboardEntry[] DescendingBubbleSortByResultValue(LeaderboardEntry[] entries)
	{
		bool rerun = true; //Rerun the sorting while items are still swapped

		while (rerun)
		{
			rerun = false;

			for (int i = 0; i < entries.Length - 1; ++i)
			{
				if (entries[i].Score < entries[i + 1].Score)
				{
					rerun = true;

					//Swap their place
					LeaderboardEntry swapObject = entries[i];
					entries[i] = entries[i + 1];
					entries[i + 1] = swapObject;
				}
			}
		}

		return entries;
	}

	/// <summary>
	/// Sorts by RankIndex in descending order, in place.
	/// </summary>
	public static LeaderboardRank[] DescendingBubbleSortByRankID(LeaderboardRank[] data)
	{
		// Same loop as DescendingBubbleSortByResultValue, keyed on RankIndex, so brackets with
		// equal RankIndex keep their order.
		bool rerun = true; //Rerun the sorting while items are still swapped

		while (rerun)
		{
			rerun = false;

			for (int i = 0; i < data.Length - 1; ++i)
			{
				if (data[i].RankIndex < data[i + 1].RankIndex)
				{
					rerun = true;

					// Swap
					LeaderboardRank swapObject = data[i];
					data[i] = data[i + 1];
					data[i + 1] = swapObject;
				}
			}
		}

		return data;
	}
	
}
