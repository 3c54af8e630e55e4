/*
 * Each method builds one GameSparks request, sets only the fields it was given and sends it. Calls
 * that change membership (create, join, drop, leave) update TeamIds inside the response callback
 * and then call the caller's callback, so the list is current when that callback runs. Read-only
 * calls hand the caller's callback straight to Send. Start creates the list and fills it with one
 * fetch of all joined teams. Each paired overload targets a team either by id or by type with an
 * optional owner id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

/// <summary>
/// Keeps a client-side list of the player's team ids alongside the GameSparks team requests.
/// </summary>
public class GSTeam : MonoBehaviour
{
	private GameSparksManager m_GSManager;
	public  List<string> TeamIds { get; private set; }

	public bool IsInTeam()
	{
		// The null check covers calls made before Start has created the list.
		return TeamIds != null && TeamIds.Count > 0;
	}

	/// <summary>
	/// TeamIds is created here, so calling any team method before Start would hit a null list.
	/// </summary>
	void Start()
	{
		TeamIds = new List<string>();
		// FindObjectOfType returns null when no active GameSparksManager is in the scene, which
		// the assert below reports in development builds.
		m_GSManager = FindObjectOfType<GameSparksManager>();
		Debug.Assert( m_GSManager != null );

		// Populate team data
		FetchJoinedTeam( delegate( GetMyTeamsResponse lResponse ) {} );
	}	

	public void CreateTeam( string lTeamName, string lTeamType, Action<CreateTeamResponse> lCallback, string lTeamId = null )
	{
		CreateTeamRequest lRequest = new CreateTeamRequest();
		lRequest.SetTeamName( lTeamName );
		lRequest.SetTeamType( lTeamType );
		// A null or empty id leaves the id unset on the request.
		if( !string.IsNullOrEmpty( lTeamId ) )
		{
			lRequest.SetTeamId( lTeamId );
		}
		lRequest.Send( delegate( CreateTeamResponse lResponse ) {
			if( !lResponse.HasErrors )
			{
				// The id is recorded only on success, and the caller's callback still runs on
				// error.
				TeamIds.Add( lResponse.TeamId );
			}
			lCallback( lResponse );
		});
	}

	/// <summary>
	/// With the defaults, owned and non-owned teams of every type are fetched, which is what Start
	/// uses to seed the list.
	/// </summary>
	public void FetchJoinedTeam( Action<GetMyTeamsResponse> lCallback, bool lOnlyOwned = false, List<string> lTypesFilter = null )
	{
		GetMyTeamsRequest lRequest = new GetMyTeamsRequest();
		lRequest.SetOwnedOnly( lOnlyOwned );
		if( lTypesFilter != null )
		{
			lRequest.SetTeamTypes( lTypesFilter );
		}

		// Ids already held are not added again.
		lRequest.Send( delegate( GetMyTeamsResponse lResponse ) {
			if( !lResponse.HasErrors )
			{
				foreach( GetMyTeamsResponse._Team lTeam in lResponse.Teams )
				{
					// The list is merged into, not replaced, so an id already held stays in it
					// even if this response no longer lists that team.
					if( !TeamIds.Contains( lTeam.TeamId ) ) TeamIds.Add( lTeam.TeamId );
				}
			}
			lCallback( lResponse );
		});
	}

	/// <summary>
	/// A call with just a string and a callback binds to this id overload, because C# prefers the
	/// candidate that needs no default arguments.
	/// </summary>
	public void FetchTeam( string lTeamId, Action<GetTeamResponse> lCallback )
	{
		GetTeamRequest lRequest = new GetTeamRequest();
		lRequest.SetTeamId( lTeamId );
		lRequest.Send( lCallback );
	}

	/// <summary>
	/// This type overload is reached only when an owner id is passed explicitly.
	/// </summary>
	public void FetchTeam( string lTeamType, Action<GetTeamResponse> lCallback, string lOwnerId = null )
	{
		GetTeamRequest lRequest = new GetTeamRequest();
		lRequest.SetTeamType( lTeamType );
		if( !string.IsNullOrEmpty( lOwnerId ) )
		{
			lRequest.SetOwnerId( lOwnerId );
		}
		lRequest.Send( lCallback );
	}

	/// <summary>
	/// Results are paged: lOffset skips that many entries and lEntryCount caps the page, so the
	/// second page of 50 uses offset 50.
	/// </summary>
	public void FindTeam( string lSearchTerm, Action<ListTeamsResponse> lCallback, string lTypeFilter = null, int lEntryCount = 50, int lOffset = 0 )
	{
		ListTeamsRequest lRequest = new ListTeamsRequest();
		lRequest.SetTeamNameFilter( lSearchTerm );
		lRequest.SetEntryCount( lEntryCount );
		lRequest.SetOffset( lOffset );
		if( !string.IsNullOrEmpty( lTypeFilter ) )
		{
			lRequest.SetTeamTypeFilter( lTypeFilter );
		}
		lRequest.Send( lCallback );
	}

	public void JoinTeam( string lTeamId, Action<JoinTeamResponse> lCallback )
	{
		JoinTeamRequest lRequest = new JoinTeamRequest();
		lRequest.SetTeamId( lTeamId );
		lRequest.Send( delegate( JoinTeamResponse lResponse ) {
			// Unlike FetchJoinedTeam, this adds without checking for the id, and List.Remove later
			// takes out one occurrence per call.
			if( !lResponse.HasErrors ) TeamIds.Add( lResponse.TeamId );
			lCallback( lResponse );
		});
	}

	/// <summary>
	/// Like FetchTeam, a two-argument call binds to the id overload, so the owner id must be given
	/// to reach this one.
	/// </summary>
	public void JoinTeam( string lTeamType, Action<JoinTeamResponse> lCallback, string lOwnerId = null )
	{
		JoinTeamRequest lRequest = new JoinTeamRequest();
		lRequest.SetTeamType( lTeamType );
		if( !string.IsNullOrEmpty( lOwnerId ) )
		{
			lRequest.SetOwnerId( lOwnerId );
		}
		lRequest.Send( delegate( JoinTeamResponse lResponse ) {
			if( !lResponse.HasErrors ) TeamIds.Add( lResponse.TeamId );
			lCallback( lResponse );
		});
	}

	public void DeleteTeam( string lTeamId, Action<DropTeamResponse> lCallback )
	{
		DropTeamRequest lRequest = new DropTeamRequest();
		lRequest.SetTeamId( lTeamId );
		lRequest.Send( delegate( DropTeamResponse lResponse ) {
			// Removes by the requested id whether or not the drop succeeded.
			TeamIds.Remove( lTeamId );
			lCallback( lResponse );
		});
	}

	public void LeaveTeam( string lTeamId, Action<LeaveTeamResponse> lCallback )
	{
		LeaveTeamRequest lRequest = new LeaveTeamRequest();
		lRequest.SetTeamId( lTeamId );
		lRequest.Send( delegate( LeaveTeamResponse lResponse ) {
			// Removes by the id the response returns, which is the only id known for the
			// type-based overload.
			TeamIds.Remove( lResponse.TeamId );
			lCallback( lResponse );
		});
	}

	public void LeaveTeam( string lTeamType, Action<LeaveTeamResponse> lCallback, string lOwnerId = null )
	{
		LeaveTeamRequest lRequest = new LeaveTeamRequest();
		lRequest.SetTeamType( lTeamType );
		if( !string.IsNullOrEmpty( lOwnerId ) )
		{
			lRequest.SetOwnerId( lOwnerId );
		}
		lRequest.Send( delegate( LeaveTeamResponse lResponse ) {
			TeamIds.Remove( lResponse.TeamId );
			lCallback( lResponse );
		});
	}

	/// <summary>
	/// Defaults to the first 50 chat entries.
	/// </summary>
	public void GetTeamChatHistory( string lTeamId, Action<ListTeamChatResponse> lCallback, int lEntryCount = 50, int lOffset = 0 )
	{
		ListTeamChatRequest lRequest = new ListTeamChatRequest();
		lRequest.SetTeamId( lTeamId );
		lRequest.SetEntryCount( lEntryCount );
		lRequest.SetOffset( lOffset );
		lRequest.Send( lCallback );
	}

	/// <summary>
	/// Unlike the id-based overload, the entry count here defaults to 0.
	/// </summary>
	public void GetTeamChatHistory( string lTeamType, Action<ListTeamChatResponse> lCallback, string lOwnerId = null, int lEntryCount = 0, int lOffset = 0 )
	{
		ListTeamChatRequest lRequest = new ListTeamChatRequest();
		lRequest.SetTeamType( lTeamType );
		lRequest.SetEntryCount( lEntryCount );
		lRequest.SetOffset( lOffset );
		if( !string.IsNullOrEmpty( lOwnerId ) )
		{
			lRequest.SetOwnerId( lOwnerId );
		}
		lRequest.Send( lCallback );
	}

	/// <summary>
	/// The message comes before the team id, unlike the other methods here, where the id comes
	/// first.
	/// </summary>
	public void SendTeamChatMessage( string lMessage, string lTeamId, Action<SendTeamChatMessageResponse> lCallback )
	{
		SendTeamChatMessageRequest lRequest = new SendTeamChatMessageRequest();
		lRequest.SetTeamId( lTeamId );
		lRequest.SetMessage( lMessage );
		lRequest.Send( lCallback );
	}

	/// <summary>
	/// A call with three arguments binds to the id overload, so this type overload needs the owner
	/// id argument.
	/// </summary>
	public void SendTeamChatMessage( string lMessage, string lTeamType, Action<SendTeamChatMessageResponse> lCallback, string lOwnerId = null )
	{
		SendTeamChatMessageRequest lRequest = new SendTeamChatMessageRequest();
		lRequest.SetTeamType( lTeamType );
		lRequest.SetMessage( lMessage );
		if( !string.IsNullOrEmpty( lOwnerId ) )
		{
			lRequest.SetOwnerId( lOwnerId );
		}
		lRequest.Send( lCallback );
	}
}
