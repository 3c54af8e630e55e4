using System;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

/// <summary>
/// Keeps a server time offset either from a GameSparks "TimeSync" log event or, once a realtime
/// channel is set, from that channel's sync results.
/// </summary>
public class GSTime : MonoBehaviour
{	
	[SerializeField][Tooltip( "Interval in seconds to perform sync opperations, if 0, sync will only occur when explicitly called, or triggered from focuus/pause events." )] 	private float m_SyncInterval; 				// Automatically resync (in seconds) with server every X seconds, set to 0 to listen from manually from focus or pause
	[SerializeField][Tooltip( "If set to true, additional logs will occur to on sync events for debugging purposes." )] 																		private bool m_VerboseLogs; 				// Write verbose logs on sync
	[SerializeField][Tooltip( "If set to true, Interval timer will reset and immediate sycn will be attempted when OnApplicationPause calls on app resume." )]										private bool m_ResyncOnResume; 				// Automatically resync when the app is refocused after pause
	[SerializeField][Tooltip( "If set to true, Interval timer will reset and immediate sycn will be attempted when OnApplicationFocus calls on app refocus." )]										private bool m_ResyncOnRefocus; 			// Automatically resync when the app is refocused

	private long m_ServerTimeDelta; // The calculated difference between our local time and the server time, used to provide better precision as all times are represented in utc.
	private float m_IntervalTimer;	// Internal timer to refresh the time on interval

	// Time Channel (optional)
	private GSRealtimeChannel m_TimeChannel = null;

	private static DateTime m_EpochReference = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
	public static event Action<GSTime> OnServerTimeUpdated;
	public long Ping { get; private set; }

	/// <summary>
	/// When the channel's own timer is off, the delta is pulled here on each read, so the value is
	/// current even between Update calls.
	/// </summary>
	public long ServerTimestamp 
	{ 
		get 
		{ 
			if( m_TimeChannel != null && !m_TimeChannel.doUpdateTimer )
			{
				UpdateFromTimeChannel();
			}

			return LocalTimestamp + m_ServerTimeDelta;
		}
	}
	public DateTime ServerTime { get { return Convert( ServerTimestamp ); } }
	private long LocalTimestamp { get { return (long) (DateTime.UtcNow - m_EpochReference ).TotalMilliseconds; } }

	void OnEnable()
	{
		TrySync(); // Perform the first sync
	}

	void OnApplicationPause( bool lPaused )
	{
		if( m_ResyncOnResume ) 
		{
			if( m_VerboseLogs )
			{
				Debug.LogWarning( "GSTime.OnApplicationPause called with pause flag: " + lPaused );
			}

			if( !lPaused )
			{
				TrySync();
			}
		}
	}

	void OnApplicationFocus( bool lFocussed )
	{
		if( m_ResyncOnRefocus ) 
		{
			if( m_VerboseLogs )
			{
				Debug.LogWarning( "GSTime.OnApplicationFocus called with focus flag: " + lFocussed );
			}

			if( lFocussed )
			{
				TrySync();
			}
		}
	}

	/// <summary>
	/// A set channel takes over fully, and interval syncs by event stop. The interval timer uses
	/// scaled time, unlike the channel's timer.
	/// </summary>
	void Update()
	{
		if( m_TimeChannel != null )
		{
			UpdateFromTimeChannel();
		}
		else if( m_SyncInterval > 0 )
		{
			m_IntervalTimer -= Time.deltaTime;
			if( m_IntervalTimer <= 0 )
			{
				TrySync();
			}
		}
	}

	void UpdateFromTimeChannel()
	{
		Debug.Assert( m_TimeChannel != null, "[GSTime::UpdateFromTimeChannel] - Time channel is null. Make sure that it's valid before calling this function." );

		// Values are kept until the channel has had a reply, so earlier event-based values stay in
		// use.
		if ( m_TimeChannel.hasRecievedTimeSync )
		{
			m_ServerTimeDelta = m_TimeChannel.serverTimestampDelta;
			Ping = m_TimeChannel.ping;
		}
	}

	/* Set an interval in seconds between sync events, set to 0 to disable interval*/
	public void SetSyncInterval( float lSeconds )
	{
		m_SyncInterval = lSeconds;
	}

	public void SetSyncChannel( GSRealtimeChannel m_Channel )
	{
		m_TimeChannel = m_Channel;
	}

	/* Attempt a time sync with the server,
	   Returns true if GameSparks is available and authenticated and the sync
	   request was sent. Otherwise it will return false. */
	public bool TrySync()
	{
		// Returns false without changing the timer, so while unavailable Update retries on every
		// frame once the interval has passed.
		if( GS.Instance.Available && GS.Instance.Authenticated )
		{
			if( m_VerboseLogs )
			{
				Debug.Log( "[GSTime] Performing time sync event." );
			}

			new LogEventRequest()
				.SetEventKey( "TimeSync" )
				.SetEventAttribute( "clientTimestamp", LocalTimestamp )
				.Send( delegate( LogEventResponse lResponse )
					{
						if( lResponse.HasErrors )
						{
							Debug.LogError( "Error with server TimeSync event: " + lResponse.Errors.JSON );
						}
						else
						{
                            // The server echoes the client send time, so no request state needs to
                            // be kept here. Example: sent at 1000, received back at 1200, ping
                            // 100, server stamp 9000, delta 8900 - 1000 = 7900.
                            long lClientTimestampSentToServer = lResponse.ScriptData.GetLong( "clientTimestamp" ).Value;
                            long lClientTimestampReceivedBackFromServer = LocalTimestamp;

                            // Calculate the ping to the server, this is assuming equal RTT to and from the server
                            Ping = (lClientTimestampReceivedBackFromServer - lClientTimestampSentToServer) / 2;

                            // The timestamp might be large, so we need to make sure that we don't get overflow by converting it to a long
                            long lServerTimestampAtTimeOfReceive = lResponse.ScriptData.GetLong( "serverTimestamp" ).Value - Ping;
                            m_ServerTimeDelta = lServerTimestampAtTimeOfReceive - lClientTimestampSentToServer;

                            if ( m_VerboseLogs )
                            {
                                Debug.Log( string.Format( "[GSTime] Sync complete, Ping(ms) = {0},  ServerTimeDelta(ms) = {1}", Ping, m_ServerTimeDelta ) );
                            }

							if( OnServerTimeUpdated != null ) 
							{
								OnServerTimeUpdated( this );
							}
						}
					});

			// The timer restarts when the request is sent, not when the reply arrives.
			m_IntervalTimer = m_SyncInterval;
			return true;
		}
		
		if( m_VerboseLogs )
		{
			Debug.LogWarning( "[GSTime] Unable to perform time sync event, GameSparks is unavailable or unauthorised." );
		}
		return false;
	}

	public static DateTime Convert( long lEpochMilliseconds )
	{
		return m_EpochReference.AddMilliseconds( lEpochMilliseconds );
	}

	public static long Convert( DateTime lTime )
	{
		return (long) lTime.Subtract( m_EpochReference ).TotalMilliseconds;
	}

	/// <summary>
	/// The DateTime built here has Unspecified kind and is subtracted as if it were UTC, so the
	/// result is midnight of that calendar date in UTC milliseconds.
	/// </summary>
	public static long GetStartOfDay( DateTime lTime )
	{
		return Convert( new DateTime( lTime.Year, lTime.Month, lTime.Day ) );
	}

	/// <summary>
	/// Gives 23:59:59.000 and excludes the final second's milliseconds.
	/// </summary>
	public static long GetEndOfDay( DateTime lTime )
	{
		return Convert( new DateTime( lTime.Year, lTime.Month, lTime.Day, 23, 59, 59 ) );
	}
}
