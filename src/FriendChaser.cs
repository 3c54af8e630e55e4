/*
 * Tracks the player's running value against a stack of friends' scores fetched from the server,
 * and decides when to show the next friend to chase, when to hide it, and when that friend has
 * been passed. UpdateProgress drives everything: it picks the value for the current leaderboard
 * type and compares it with the friend on top of the stack. It then raises the show, hide or
 * passed events, or starts a fetch when the stack is empty. The fetch callback refills the stack.
 * Any error or empty reply sets a flag that stops further fetching and updating.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class FriendChaser
{
    /// <summary>
    /// Default for m_ScoreMaximumTrail; a friend is only shown while the player is less than this
    /// far behind them.
    /// </summary>
    public const Int32 SCORE_MAXIMUM_TRAIL = 999999999;

    public delegate void PassedFriendDelegate(EvneDor.MiderelTrollRace2.FriendChase.FriendChaseScore lPassedFriend);
    public delegate void ShouldShowFriendChaseDelegate(EvneDor.MiderelTrollRace2.FriendChase.FriendChaseScore lNewFriend);
    public delegate void ShouldHideFriendChaseDelegate();
    public event PassedFriendDelegate OnPassedFriend;
    public event ShouldShowFriendChaseDelegate OnShouldShowFriendChase;
    public event ShouldHideFriendChaseDelegate OnShouldHideFriendChase;

    protected EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType m_LeaderboardType = EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType.Score;
    /// <summary>
    /// The top of the stack is the next friend to chase; entries are popped as they are passed, and
    /// the stack is refilled only once it is empty.
    /// </summary>
    protected Stack<EvneDor.MiderelTrollRace2.FriendChase.FriendChaseScore> m_FriendChaseScores;
    protected Boolean m_IsFetchInProgress;
    /// <summary>
    /// Once set, UpdateProgress and _FetchNextFriends return at once; nothing in this class clears
    /// it.
    /// </summary>
    protected Boolean m_FriendChaserDisabled;
    protected Int32 m_CurrentValue;
    protected Int32 m_ScoreMaximumTrail = SCORE_MAXIMUM_TRAIL;
    /// <summary>
    /// Lets the show event fire once per friend and the in-range hide fire only after a show; the
    /// empty-stack and passed paths raise hide regardless.
    /// </summary>
    protected Boolean m_CurrentlyDisplayingFriendChase;

    private EvneDor.MiderelTrollRace2.FriendChase.FriendChaseScore m_LastBeaten;

    public EvneDor.MiderelTrollRace2.FriendChase.FriendChaseScore DisplayableFriendChase
    {
        get { return (m_CurrentlyDisplayingFriendChase && m_FriendChaseScores.Count > 0) ? m_FriendChaseScores.Peek() : null; }
    }

    public EvneDor.MiderelTrollRace2.FriendChase.FriendChaseScore LastFriendBeaten
    {
        get { return m_LastBeaten; }
    }

    public Int32 DisplayableScoreDifference
    {
        // The gap still to close, e.g. a friend score of 5000 and a current value of 4200 gives
        // 800; it is 0 whenever nothing is displayed.
        get { return (m_CurrentlyDisplayingFriendChase && m_FriendChaseScores.Count > 0) ? (m_FriendChaseScores.Peek().Score - m_CurrentValue) : 0; }
    }

    //----------------------------------------------------------------------
    public FriendChaser()
    {
        m_FriendChaseScores = new Stack<EvneDor.MiderelTrollRace2.FriendChase.FriendChaseScore>();
    }

    //----------------------------------------------------------------------
    protected virtual void _FetchNextFriends(Int32 lCurrentScore)
    {
        // Allows only one outstanding request, so repeated UpdateProgress calls with an empty
        // stack do not send duplicates.
        if (m_IsFetchInProgress || m_FriendChaserDisabled)
        {
            return;
        }
        m_IsFetchInProgress = true;

        // Asks for friend scores from the current value; the reply goes to
        // _OnGetFriendChaseStreamComplete, which clears m_IsFetchInProgress.
        EvneDor.MiderelTrollRace2.FriendChase.GetFriendChaseStream request = new EvneDor.MiderelTrollRace2.FriendChase.GetFriendChaseStream(lCurrentScore, 10);
        EvneDor.ConnectivityMonitor.Primary.FuzzNetter.Send(request);

        request.fuzznetRequestCompleteCallback = _OnGetFriendChaseStreamComplete;
    }

    //----------------------------------------------------------------------
    protected virtual void _OnGetFriendChaseStreamComplete(EvneDor.FuzzNetRequest lRequest)
    {
        if (lRequest.fuzznetError != null)
        {
            // if we have an error, bail for the rest of the session
            m_FriendChaserDisabled = true;
            m_IsFetchInProgress = false;
            if (OnShouldHideFriendChase != null)
                OnShouldHideFriendChase();
            return;
        }

        EvneDor.MiderelTrollRace2.FriendChase.GetFriendChaseStreamResponse response = lRequest.fuzznetResponse as EvneDor.MiderelTrollRace2.FriendChase.GetFriendChaseStreamResponse;

        // An empty reply disables the chaser but still falls through, so the in-progress flag
        // below is cleared.
        if (response.FriendChaseScores.Length == 0)
        {
            // if we fetched an empty list, bail for the rest of the session
            m_FriendChaserDisabled = true;
            if (OnShouldHideFriendChase != null)
                OnShouldHideFriendChase();
        }

        // otherwise, read the values we got and fill our stack
        if (m_FriendChaseScores.Count > 0)
            UnityEngine.Debug.LogError("[FriendChaser] m_FriendChaseScores must be empty before filling from server.");
        // Pushing in array order leaves the last array element on top, so that entry is chased
        // first.
        for (int i = 0; i < response.FriendChaseScores.Length; i++)
        {
            m_FriendChaseScores.Push(response.FriendChaseScores[i]);
        }

        // A refill resets the last-beaten friend, so LastFriendBeaten reports null until another
        // friend is passed.
        m_LastBeaten = null;
        m_IsFetchInProgress = false;
    }

    //----------------------------------------------------------------------
    public void UpdateProgress(Int32 lScore, Int32 lCoins, Int32 lDistance)
    {
        if (m_FriendChaserDisabled)
            return;

        switch (m_LeaderboardType)
        {
            case EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType.Coins: m_CurrentValue = lCoins; break;
            case EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType.Score: m_CurrentValue = lScore; break;
            case EvneDor.MiderelTrollRace2.LeaderboardOverride.LeaderboardType.Distance: m_CurrentValue = lDistance; break;
        }
        // An empty stack means either no fetch has returned yet or every fetched friend has been
        // passed.
        EvneDor.MiderelTrollRace2.FriendChase.FriendChaseScore currentFriend = (m_FriendChaseScores.Count > 0) ? m_FriendChaseScores.Peek() : null;
                
        if (currentFriend == null)
        {
            // we don't have a new friend currently being chased.
            // Kick off a fetch and hope it finishes before we need it.
            m_CurrentlyDisplayingFriendChase = false;
            _FetchNextFriends(m_CurrentValue);
            if (OnShouldHideFriendChase != null)
                OnShouldHideFriendChase();
            return;
        }
        else if (m_CurrentValue >= currentFriend.Score)
        {
            // We beat our last displayed friend. 
            // We dont know if we'll be displaying the next in the list.

            // Pump event
            m_LastBeaten = m_FriendChaseScores.Pop();
            // Reaching the score exactly counts as passing, e.g. 5000 against 5000; the popped
            // entry is reported, and the next friend is only compared on the following call.
            if (OnPassedFriend != null)
                OnPassedFriend(currentFriend);

            // Don't catch up right now, we'll do it on the next update
            m_CurrentlyDisplayingFriendChase = false;
            if (OnShouldHideFriendChase != null)
                OnShouldHideFriendChase();
        }
        else if (m_CurrentValue <= currentFriend.Score && m_CurrentValue > currentFriend.Score - m_ScoreMaximumTrail)
        {
            // Display Friend Chaser onto the screen. Its within a range.
            if (!m_CurrentlyDisplayingFriendChase)
            {
                // With the default trail, almost any value below the friend's score qualifies; the
                // show event fires only on the change from hidden to shown.
                if (OnShouldShowFriendChase != null)
                    OnShouldShowFriendChase(currentFriend);
            }
            m_CurrentlyDisplayingFriendChase = true;
        }
        else
        {
            // Reached only when the player trails by m_ScoreMaximumTrail or more.
            if (m_CurrentlyDisplayingFriendChase)   // no change if we're not
            {
                if (OnShouldHideFriendChase != null)
                    OnShouldHideFriendChase();
            }
            m_CurrentlyDisplayingFriendChase = false;
        }
    }
}
