/*
 * Wraps a GameSparks real-time session on a Unity object. InitializeChannel builds the session
 * info, adds a GameSparksRTUnity component wired to this class's callbacks, and connects. Incoming
 * packets are routed by opcode through m_PacketHandlers, and the handler stored under -1 catches
 * everything else. Once the session reports ready, Update sends time-sync packets on a timer. Each
 * reply under opcode 998 yields a ping, a smoothed average ping and the offset between the server
 * clock and the local clock. Sends are refused while isReady is false, and InitializeChannel must
 * run before Disconnect or any handler call because it creates the handler dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;


public class GSRealtimeChannel : MonoBehaviour
{
	public const float NO_AVERAGE_PING_THRESHOLD	= -1.0f;
	public const long NO_PING						= -1;
	public event Action<int> OnPeerDisconnect;
	public event Action<int> OnPeerConnect;
	public const int TIME_SYNC_OPCODE = 998;
	public delegate void RTPlayerDelegate( RealtimeSessionInfo.RTPlayer lClient );
	public delegate void PacketReceivedDelegate( RTPacket lData );
	public event Action<long, float> OnTimeSyncPacketReceived;

	/// <summary>
	/// Reads and writes the time-sync fields in RTData under key 1 for the client timestamp and key
	/// 2 for the server timestamp. The same wrapper builds outgoing requests and reads replies.
	/// Assigning null to either property throws, because the setter casts the value to long.
	/// </summary>
	public class GSRTServerTimeSync : BrivaRo.GSRTParser
	{
		enum IndexKey
		{
			ClientTimestamp = 1,
			ServerTimeStamp = 2,
		}
		public GSRTServerTimeSync( RTData lData ) : base( lData ) {}
		public GSRTServerTimeSync() : base() {}

		public long? ClientTimestamp
		{
			get { return m_Data.GetLong( (uint) IndexKey.ClientTimestamp ); }
			set { m_Data.SetLong( (uint) IndexKey.ClientTimestamp, (long) value ); }
		}

		public long? ServerTimeStamp
		{
			get { return m_Data.GetLong( (uint) IndexKey.ServerTimeStamp ); }
			set { m_Data.SetLong( (uint) IndexKey.ServerTimeStamp, (long) value ); }
		}

		public override RTData ToRTData() 
		{
			return m_Data;
		}
	}

	/// <summary>
	/// Maps each opcode to its handler. Key -1 is reserved for the fallback used when no handler
	/// exists for an opcode.
	/// </summary>
	private Dictionary<int, PacketReceivedDelegate> 		m_PacketHandlers;
	public RealtimeSessionInfo 								sessionInfo { get; private set; }
	public GameSparksRTUnity 								gameSparksRTUnity { get; private set; }
	public bool 											isReady { get; private set; }
	private bool											m_Verbose;
	public bool												verboseLogging { get { return m_Verbose; } set { m_Verbose = value; } }

	// Time syncing
	private static DateTime m_EpochReference = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
	private float m_TimeSyncInterval = 5.0f;
	/// <summary>
	/// Seconds left until the next sync is sent. A value of 0 or less means no sync is pending, so
	/// Update does nothing until OnRTReady or ForceTimeSync sets a positive value.
	/// </summary>
	private float m_SyncTimer = 0.0f;
	public long ping { get; private set; }
	public long serverTimestampDelta { get; private set; }

	// Average Ping stuff
	private float m_AveragePingSmoothValue = 0.0f;
	private float m_PreviousAveragePing = 0.0f;

	/// <summary>
	/// Milliseconds since the Unix epoch in UTC. The same clock is used for sending, for receiving,
	/// and for computing the delta.
	/// </summary>
	private long localTimestamp { get { return (long) (DateTime.UtcNow - m_EpochReference ).TotalMilliseconds; } }
	public bool hasRecievedTimeSync { get; private set; }
	public float averagePingThreshold { get; set; }
	public bool useAveragePingThreshold { get; set; }
	/// <summary>
	/// Clamped to 0..1. A value of 1 makes the average follow the newest sample exactly, and 0
	/// keeps it fixed at its previous value.
	/// </summary>
	public float averagePingSmoothValue { get{ return m_AveragePingSmoothValue; } set { m_AveragePingSmoothValue = Mathf.Clamp01( value ); } }
	public float averagePing { get; private set; }
	public bool doUpdateTimer { get; set; }


	/// <summary>
	/// Target list holding only peer id 0, used to address time-sync requests.
	/// </summary>
	static int[] SERVER_ONLY = new int[1] {0};

	public void InitializeChannel( MatchFoundMessage lMatchMessage )
	{
		averagePingThreshold = NO_AVERAGE_PING_THRESHOLD;
		useAveragePingThreshold = false;
		averagePingSmoothValue = 0.75f;
		ping = NO_PING;
		averagePing = 0.0f;
		m_PreviousAveragePing = 0.0f;
		doUpdateTimer = true;

		isReady = false;
		hasRecievedTimeSync = false;
		// The dictionary and the time-sync handler are created before Configure and Connect, so
		// packets delivered to OnPacketReceived always find them.
		m_PacketHandlers = new Dictionary<int, PacketReceivedDelegate>();
		SetPacketHandler( TIME_SYNC_OPCODE, PacketHandler_TimeSyncPacket );
		
		sessionInfo = new RealtimeSessionInfo( lMatchMessage );

		// Add GameSparksRTUnity component
		gameSparksRTUnity = gameObject.AddComponent<GameSparksRTUnity>();
		gameSparksRTUnity.Configure(lMatchMessage, OnPlayerConnectedToGame, OnPlayerDisconnected, OnRTReady, OnPacketReceived);

		Debug.Log( string.Format( "[GSRealtimeChannel] Attempting to connect RTSession to host {0} : {1}", sessionInfo.host, sessionInfo.port ) ) ;
		gameSparksRTUnity.Connect();
	}

	public void Disconnect( bool lDestroySelf = false )
	{
		if( gameSparksRTUnity != null )
		{
			gameSparksRTUnity.Disconnect();
		}

		sessionInfo = null;
		isReady = false;
		// Throws if InitializeChannel never ran, because the dictionary is only created there.
		m_PacketHandlers.Clear();

		if( lDestroySelf )
		{
			Destroy( gameObject );
		}
	}


	public void SetTimeSyncInterval( float lInterval )
	{
		m_TimeSyncInterval = lInterval;
	}

	/// <summary>
	/// Sends a sync after lTimeToSyncSecs; with the default of 0, on the next frame (Update only
	/// counts down while m_SyncTimer is above 0).
	/// </summary>
	public void ForceTimeSync( float lTimeToSyncSecs = 0.0f )
	{
		m_SyncTimer = Mathf.Max( lTimeToSyncSecs, float.Epsilon );
	}

	public void DisableAveragePingThreshold()
	{
		averagePingThreshold = NO_AVERAGE_PING_THRESHOLD;
	}

	void Update()
	{
		// Timer update
		if( m_SyncTimer > 0 && doUpdateTimer )
		{
			// Unscaled time keeps the sync cadence independent of Time.timeScale.
			m_SyncTimer -= Time.unscaledDeltaTime;
			if( m_SyncTimer <= 0 )
			{
				SendTimeSyncPacket();
				// If the interval is 0 or less, the timer stays non-positive after firing, so no
				// further automatic syncs happen until ForceTimeSync is called.
				m_SyncTimer = m_TimeSyncInterval;			
			}
		}
	}

	void SendTimeSyncPacket()
	{
		GSRTServerTimeSync lTimeSyncPacket = new GSRTServerTimeSync();
		lTimeSyncPacket.ClientTimestamp = localTimestamp;
		// Goes through SendData, so while the channel is not ready the request is dropped and only
		// an error is logged.
		SendData( TIME_SYNC_OPCODE, lTimeSyncPacket.ToRTData(), SERVER_ONLY );
	}

	void PacketHandler_TimeSyncPacket( RTPacket lPacket )
	{
		// This flag is set even when the payload turns out to be malformed.
		hasRecievedTimeSync = true;

		GSRTServerTimeSync lSyncResponse = new GSRTServerTimeSync( lPacket.Data );
		if( lSyncResponse.ServerTimeStamp != null && lSyncResponse.ClientTimestamp != null )
		{
			long lClientTimestampSentToServer = (long) lSyncResponse.ClientTimestamp;
			long lClientTimestampReceivedBackFromServer = localTimestamp;

			// Calculate the ping to the server, this is assuming equal RTT to and from the server
			long lPing = (lClientTimestampReceivedBackFromServer - lClientTimestampSentToServer) / 2;

			// The average is updated before the threshold test, so the current sample already
			// affects whether ping may be overwritten.
			UpdateAveragePing( lPing );

			// Check that we can overwrite the ping
			if ( Mathf.Approximately(ping, NO_PING) || !useAveragePingThreshold || Mathf.Approximately(averagePingThreshold, NO_AVERAGE_PING_THRESHOLD) || averagePing < averagePingThreshold ) 
			{
				// Update the ping with the new data
				ping = lPing;

				// The timestamp might be large, so we need to make sure that we don't get overflow by converting it to a long
				long lServerTimestampAtTimeOfReceive = (long) lSyncResponse.ServerTimeStamp - ping;
				// Example: the request is sent at 1000 and the reply arrives at 1100, so ping is
				// 50. With a server stamp of 5060, the estimated server time at receive is 5010,
				// and the delta is 5010 − 1000 = 4010.
				serverTimestampDelta = lServerTimestampAtTimeOfReceive - lClientTimestampSentToServer;
			}

			// Notify the listener
			if ( OnTimeSyncPacketReceived != null ) 
				OnTimeSyncPacketReceived( ping, averagePing );

			if( m_Verbose )
			{
				Debug.Log( string.Format( "[GSTime] Sync complete, Ping(ms) = {0},  ServerTimeDelta(ms) = {1}", ping, serverTimestampDelta ) );
			}
		}
		else
		{
			Debug.LogError( "TimeSyncPacket did not contain expected data: " + lPacket.Data.ToString() );
		}
	}

	// Moved this to GSRealtimeChannel so that it can be used for displaying the info
	private void UpdateAveragePing( long lCurrentPing )
	{
		averagePing = CalculateAveragePing( lCurrentPing, m_PreviousAveragePing, m_AveragePingSmoothValue );
		m_PreviousAveragePing = averagePing;
	}

	private float CalculateAveragePing( long lCurrentPing, float lPreviousAveragePing, float lSmoothValue )
	{		
		float lCurrentPingAsFloat = Convert.ToSingle( lCurrentPing );
		// Exponential smoothing. With a smooth value of 0.75, a previous average of 40 and a
		// current ping of 80, the result is 40 + 0.75 × 40 = 70. The first sample starts from 0,
		// so 80 gives 60.
		float lAveragePing = lPreviousAveragePing + ( lSmoothValue * ( lCurrentPingAsFloat - lPreviousAveragePing ) );
		return lAveragePing;
	}

	public void SendString( int lOpCode, string lValue, int[] lPeerIds = null )
	{
		// The RTData comes from a pool and is disposed when the using block ends, after the send
		// call returns.
		using( RTData lData = RTData.Get() )
		{
			lData.SetString( 1, lValue );
			SendData( lOpCode, lData, lPeerIds );
		}
	}

	public void SendData( int lOpCode, RTData lData, int[] lPeerIds = null )
	{
		SendData( lOpCode, lData, GameSparksRT.DeliveryIntent.RELIABLE, lPeerIds );
	}

	public void SendData( int lOpCode, RTData lData, GameSparksRT.DeliveryIntent lDeliveryIntent, int[] lPeerIds = null )
	{
		if( !isReady )
		{
			Debug.LogError( "[GSRealtimeChannel] Unable to send message, channel is not ready. Check the isReady flag before trying to send data." );
			return;
		}

		if( verboseLogging )
		{
			int lPacketSize = 0;
			// A null target list selects the overload without peer ids.
			if( lPeerIds == null )
			{
				lPacketSize = gameSparksRTUnity.SendData( lOpCode, lDeliveryIntent, lData );
			}
			else
			{
				lPacketSize = gameSparksRTUnity.SendData( lOpCode, lDeliveryIntent, lData, lPeerIds );
			}
			Debug.Log( string.Format( "[GSRealtimeChannel] Sent JSON String, packet size = {0} bytes", lPacketSize ) );
		}
		else
		{
			if( lPeerIds == null )
			{
				gameSparksRTUnity.SendData( lOpCode, lDeliveryIntent, lData );
			}
			else
			{
				gameSparksRTUnity.SendData( lOpCode, lDeliveryIntent, lData, lPeerIds );
			}
		}
	}

	public void SetPacketHandler( int lOpCode, PacketReceivedDelegate lHandler )
	{
		Debug.Assert( lOpCode != -1, "[GSRealtimeChannel] OpCode cannot be -1, this is reserved for unhandled packet callback, use SetUnhandledPacketHandler to set this" );
		// Registering an opcode that already has a handler replaces the old handler instead of
		// throwing.
		if( m_PacketHandlers.ContainsKey( lOpCode ) )
		{
			m_PacketHandlers[ lOpCode ] = lHandler;
		}
		else
		{
			m_PacketHandlers.Add( lOpCode, lHandler );
		}
	}

	public void SetUnhandledPacketHandler( PacketReceivedDelegate lHandler )
	{
		if( m_PacketHandlers.ContainsKey( -1 ) )
		{
			m_PacketHandlers[ -1 ] = lHandler;
		}
		else
		{
			m_PacketHandlers.Add( -1, lHandler );
		}
	}

	public void RemovePacketHandler( int lOpCode )
	{
		m_PacketHandlers.Remove( lOpCode );
	}

	void OnPlayerConnectedToGame( int lPeerId )
	{
		if( verboseLogging )
		{
			Debug.Log( "[GSRealtimeChannel] Player Connected, " + lPeerId );
		}

		if( OnPeerConnect != null )
		{
			OnPeerConnect( lPeerId );
		}
	}

	void OnPlayerDisconnected( int lPeerId )
	{
		if( verboseLogging )
		{
			Debug.Log( "[GSRealtimeChannel] Player Disconnected, " + lPeerId );
		}
		if( OnPeerDisconnect != null )
		{
			OnPeerDisconnect( lPeerId );
		}
	}

	void OnRTReady( bool lIsReady )
	{
		if( lIsReady )
		{
			if( verboseLogging )
			{
				Debug.Log( string.Format( "[GSRealtimeChannel] Channel Ready > host {0} : {1}", sessionInfo.host, sessionInfo.port ) );
			}

			isReady = true;
			// The first sync fires one full interval after the session becomes ready.
			m_SyncTimer = m_TimeSyncInterval;
		}
		else
		{
			if( verboseLogging )
			{
				Debug.Log( string.Format( "[GSRealtimeChannel] Channel Not Ready! host {0} : {1}", sessionInfo.host, sessionInfo.port ) );
			}

			isReady = false;
		}
	}

	void OnPacketReceived( RTPacket lPacket )
	{	
		// The handler for the exact opcode wins, then the -1 fallback. Without either, the packet
		// is dropped, with a warning only when verbose logging is on.
		if( m_PacketHandlers.ContainsKey( lPacket.OpCode ) )
		{
			m_PacketHandlers[ lPacket.OpCode ].Invoke( lPacket );
		}
		else if( m_PacketHandlers.ContainsKey( -1 ) )
		{
			m_PacketHandlers[ -1 ].Invoke( lPacket );
		}
		else if( verboseLogging )
		{
			Debug.LogWarning( "[GSRealtimeChannel] Unhandled packet with opCode: " + lPacket.OpCode + "\n" + lPacket.ToString() );
		}
	}
}
