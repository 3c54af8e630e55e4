/*
 * Holds the connection details and the participant list from a match-found message, for use when
 * opening a real-time session. Each participant becomes an RTPlayer carrying its display name,
 * GameSparks id and peer id.
 */
using System.Collections.Generic;
using GameSparks.Api.Messages;


public class RealtimeSessionInfo
{
	public string host { get; private set; }
	public string accessToken { get; private set; }
	public int port { get; private set; }
	public string matchID { get; private set; }

	public List<RTPlayer> playerList { get; private set; }

	public class RTPlayer
	{
		/// <summary>
		/// Not set by the constructor, so it starts as false.
		/// </summary>
		public bool isOnline;
		public string displayName{ get; private set; }
		public string id{ get; private set; }
		public int peerId{ get; private set; }

		public RTPlayer( string lDisplayName, string lGameSparksId, int lPeerId )
		{
			displayName = lDisplayName;
			id = lGameSparksId;
			peerId = lPeerId;
		}
	}

	public RealtimeSessionInfo( MatchFoundMessage lMessage )
	{
		// Reading .Value on a null Port throws, as does a null PeerId on any participant below.
		port = lMessage.Port.Value;
		host = lMessage.Host;
		accessToken = lMessage.AccessToken;
		matchID = lMessage.MatchId;

		playerList = new List<RTPlayer>();
		foreach( MatchFoundMessage._Participant lParticipant in lMessage.Participants )
		{
			playerList.Add( new RTPlayer( lParticipant.DisplayName, lParticipant.Id, lParticipant.PeerId.Value ) );
		}
	}
}
