using UnityEngine;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;

/// <summary>
/// Its the matchmaking service for our game.
/// </summary>
public class GSMatchmaking : MonoBehaviour 
{
    public delegate void MatchRequestCallback(GSRealtimeChannel lResult, string lError);
    /// <summary>
    /// Static hook for every instance. Returning false drops the pending callback, so later found
    /// or not-found messages are ignored. Leaving it null, or returning true, keeps the callback
    /// waiting for one of those messages.
    /// </summary>
    public static System.Func<MatchmakingResponse, bool> OnMatchmakingResponse; //is the matchmaking response valid?
    MatchRequestCallback m_FindMatchCallback;

    // Find Match in queue
    public void FindMatch(string lMatchType, //whats the game mode? coop versus etc
        MatchRequestCallback lFindMatchCallback, //what action do we perform when we find a match, which object do we pass in?
        int lSkill = 0,
        string lMatchGroup = null,
        GSRequestData lMatchData = null, 
        GSRequestData lUserData = null) 
    {
        //if you havent authenticated
        if (!GS.Authenticated)
        {
            Debug.LogError("Unable to FindMatch if not authenticated with GameSparks first.");
            
            if (lFindMatchCallback != null)
            {
                lFindMatchCallback.Invoke(null, "Not authenticated.");
                // This also clears any request already pending on this instance, so its result
                // would never be reported.
                m_FindMatchCallback = null;
            }
        }
        else
        {
            //if we are not doing match finding make sure it is null
            Debug.Assert(m_FindMatchCallback == null, "Match Request already in progress, cannot connect to multiple matches at " +
                         "the same time.");
            //make sure we return something to the callback 
            Debug.Assert(lFindMatchCallback != null, "You MUST supply a MatchRequestCallback when calling FindMatch.");

            //set a callback.
            m_FindMatchCallback = lFindMatchCallback;

            //listen for match not found and match found callbacks
            MatchNotFoundMessage.Listener = OnMatchNotFound;
            // Listeners are assigned, not added, so they replace any earlier handler; the instance
            // that last called FindMatch receives all match messages.
            MatchFoundMessage.Listener = OnMatchFound;

            Debug.Log("Attempting to find match...");

            var matchmakingreq = new MatchmakingRequest();

            matchmakingreq.SetMatchShortCode(lMatchType);
            matchmakingreq.SetSkill(lSkill);

            if (lMatchData != null)
                matchmakingreq.SetMatchData(lMatchData);

            if (lUserData != null)
                matchmakingreq.SetParticipantData(lUserData);

            // An empty group is treated the same as no group.
            if (!string.IsNullOrEmpty(lMatchGroup))
                matchmakingreq.SetMatchGroup(lMatchGroup);

            matchmakingreq.Send((lResponse) => { //when we receive a response from the cloud this function gets called.

                // A null response reports nothing and leaves the callback pending.
                if (lResponse != null) //if we get a good response
                {
                    //if we have an error packet.
                    if (lResponse.HasErrors)
                    {
                        Debug.LogError(lResponse.Errors.JSON);

                        // The callback may already be cleared here if CancelFindMatch ran before
                        // this response arrived.
                        if (m_FindMatchCallback != null)
                        {
                            //here is where we invoke it, based on whether we have any errors
                            m_FindMatchCallback.Invoke(null, lResponse.Errors.JSON);
                            m_FindMatchCallback = null;
                        }
                    }
                    else
                    {
                    	//if we get a good response packet
                        if (OnMatchmakingResponse != null && !OnMatchmakingResponse.Invoke(lResponse)) {
                            m_FindMatchCallback = null;
                        }
                    }
                }

            }); //calling a lambda function

        }
    }
    /// <summary>
    /// The callback is cleared before the cancel is sent, so a match found while cancelling is
    /// ignored and no channel is created.
    /// </summary>
    public void CancelFindMatch(string lMatchType, string lMatchGroup)
    {
    	//clearing the matchmaking callback because we dont want found matches anymore.
        m_FindMatchCallback = null;

        new MatchmakingRequest()
            .SetAction("cancel")
            .SetMatchShortCode(lMatchType)
            .SetMatchGroup(lMatchGroup)
            .Send((lResponse) => {

            // Cancel errors are only logged; the caller gets no callback either way.
            if (lResponse.HasErrors)
            {
                Debug.LogError(lResponse.Errors.JSON);
            }
            else
            {
                Debug.Log("Cancelled matchmaking succesfully!");
            }

        }); //calling a lambda function
    }

    //callback when the match is found
    void OnMatchFound(MatchFoundMessage lMatchMessage)
    {
        Debug.Log("Match found! Creating channel connection.");

        //calls back to the EXACT CALLBACK ASSOCIATED WITH FINDMATCH
        if (m_FindMatchCallback != null)
        {
        	//create a parent object called channel_<UNIQUEMATCHID>
            GameObject channelObject = new GameObject("Channel_" + lMatchMessage.MatchId);
            // Parenting under this object means the channel is destroyed along with the manager.
            channelObject.transform.parent = transform;
            // Add a channel, initialize it and pass back to
            GSRealtimeChannel channel = channelObject.AddComponent<GSRealtimeChannel>();

            //initialize the channel with the particpants of the match
            channel.InitializeChannel(lMatchMessage);
            
            //call on the delegate with the route to the channel.
            m_FindMatchCallback.Invoke(channel, null);
            // Clearing after invoking makes a repeated found message do nothing instead of
            // creating a second channel.
            m_FindMatchCallback = null;
        }
    }

    // callback for when the match is not found.
    void OnMatchNotFound(MatchNotFoundMessage lMatchMessage)
    {
        Debug.Log("Match not found.");
        
        //calls back to the EXACT CALLBACK ASSOCIATED WITH FINDMATCH
        if (m_FindMatchCallback != null)
        {
        	//its not a hard error, its a soft error.
            m_FindMatchCallback.Invoke(null, null);
            // A null channel with a null error tells the caller "no match" apart from a failed
            // request, which passes an error string.
            m_FindMatchCallback = null;
        }
    }
}
