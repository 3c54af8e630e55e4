// Stand-in for the GameSparks SDK's requests, responses and messages (server not reachable): each request keeps the fields it is given and answers through GSTypedRequest.Send.
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>Runs a server event script by its key, with attributes.</summary>
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest SetEventKey(string eventKey) { return Set("eventKey", eventKey); }
        /// <summary>
        /// Only whole-number attributes can be set in this stub, unlike the SDK's LogEventRequest,
        /// which also takes string values.
        /// </summary>
        public LogEventRequest SetEventAttribute(string key, long value) { return Set(key, value); }
    }

    /// <summary>The game's "SampleEvent" event: asks for the static data of a collection newer than the client's.</summary>
    public class LogEventRequest_SampleEvent : GSTypedRequest<LogEventRequest_SampleEvent, LogEventResponse>
    {
        public LogEventRequest_SampleEvent()
        {
            Set("eventKey", "SampleEvent");
        }

        public LogEventRequest_SampleEvent Set_AppVersion(long value) { return Set("AppVersion", value); }
        public LogEventRequest_SampleEvent Set_DataAppVersion(long value) { return Set("DataAppVersion", value); }
        public LogEventRequest_SampleEvent Set_DataTimestamp(long value) { return Set("DataTimestamp", value); }
        public LogEventRequest_SampleEvent Set_Collection(string value) { return Set("Collection", value); }
    }

    /// <summary>Signs the device in; an answer without errors marks GS authenticated as the answer's "userId".</summary>
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        internal override void OnAnswered(AuthenticationResponse response)
        {
            if (!response.HasErrors && GS.Available)
            {
                GS.s_Authenticated = true;
                GS.RaiseAuthenticated(response.UserId);
            }
        }
    }

    public class MatchmakingRequest : GSTypedRequest<MatchmakingRequest, MatchmakingResponse>
    {
        public MatchmakingRequest SetAction(string action) { return Set("action", action); }
        public MatchmakingRequest SetMatchShortCode(string matchShortCode) { return Set("matchShortCode", matchShortCode); }
        public MatchmakingRequest SetSkill(long skill) { return Set("skill", skill); }
        public MatchmakingRequest SetMatchGroup(string matchGroup) { return Set("matchGroup", matchGroup); }
        public MatchmakingRequest SetMatchData(GSRequestData matchData) { return Set("matchData", matchData.BaseData); }
        public MatchmakingRequest SetParticipantData(GSRequestData participantData) { return Set("participantData", participantData.BaseData); }
    }

    public class CreateTeamRequest : GSTypedRequest<CreateTeamRequest, CreateTeamResponse>
    {
        public CreateTeamRequest SetTeamId(string teamId) { return Set("teamId", teamId); }
        public CreateTeamRequest SetTeamName(string teamName) { return Set("teamName", teamName); }
        public CreateTeamRequest SetTeamType(string teamType) { return Set("teamType", teamType); }
    }

    public class GetMyTeamsRequest : GSTypedRequest<GetMyTeamsRequest, GetMyTeamsResponse>
    {
        public GetMyTeamsRequest SetOwnedOnly(bool ownedOnly) { return Set("ownedOnly", ownedOnly); }
        public GetMyTeamsRequest SetTeamTypes(List<string> teamTypes) { return Set("teamTypes", new List<string>(teamTypes)); }
    }

    public class GetTeamRequest : GSTypedRequest<GetTeamRequest, GetTeamResponse>
    {
        public GetTeamRequest SetTeamId(string teamId) { return Set("teamId", teamId); }
        public GetTeamRequest SetTeamType(string teamType) { return Set("teamType", teamType); }
        public GetTeamRequest SetOwnerId(string ownerId) { return Set("ownerId", ownerId); }
    }

    public class ListTeamsRequest : GSTypedRequest<ListTeamsRequest, ListTeamsResponse>
    {
        public ListTeamsRequest SetTeamNameFilter(string teamNameFilter) { return Set("teamNameFilter", teamNameFilter); }
        public ListTeamsRequest SetTeamTypeFilter(string teamTypeFilter) { return Set("teamTypeFilter", teamTypeFilter); }
        public ListTeamsRequest SetEntryCount(long entryCount) { return Set("entryCount", entryCount); }
        public ListTeamsRequest SetOffset(long offset) { return Set("offset", offset); }
    }

    public class JoinTeamRequest : GSTypedRequest<JoinTeamRequest, JoinTeamResponse>
    {
        public JoinTeamRequest SetTeamId(string teamId) { return Set("teamId", teamId); }
        public JoinTeamRequest SetTeamType(string teamType) { return Set("teamType", teamType); }
        public JoinTeamRequest SetOwnerId(string ownerId) { return Set("ownerId", ownerId); }
    }

    public class DropTeamRequest : GSTypedRequest<DropTeamRequest, DropTeamResponse>
    {
        public DropTeamRequest SetTeamId(string teamId) { return Set("teamId", teamId); }
    }

    public class LeaveTeamRequest : GSTypedRequest<LeaveTeamRequest, LeaveTeamResponse>
    {
        public LeaveTeamRequest SetTeamId(string teamId) { return Set("teamId", teamId); }
        public LeaveTeamRequest SetTeamType(string teamType) { return Set("teamType", teamType); }
        public LeaveTeamRequest SetOwnerId(string ownerId) { return Set("ownerId", ownerId); }
    }

    public class ListTeamChatRequest : GSTypedRequest<ListTeamChatRequest, ListTeamChatResponse>
    {
        public ListTeamChatRequest SetTeamId(string teamId) { return Set("teamId", teamId); }
        public ListTeamChatRequest SetTeamType(string teamType) { return Set("teamType", teamType); }
        public ListTeamChatRequest SetOwnerId(string ownerId) { return Set("ownerId", ownerId); }
        public ListTeamChatRequest SetEntryCount(long entryCount) { return Set("entryCount", entryCount); }
        public ListTeamChatRequest SetOffset(long offset) { return Set("offset", offset); }
    }

    public class SendTeamChatMessageRequest : GSTypedRequest<SendTeamChatMessageRequest, SendTeamChatMessageResponse>
    {
        public SendTeamChatMessageRequest SetTeamId(string teamId) { return Set("teamId", teamId); }
        public SendTeamChatMessageRequest SetTeamType(string teamType) { return Set("teamType", teamType); }
        public SendTeamChatMessageRequest SetOwnerId(string ownerId) { return Set("ownerId", ownerId); }
        public SendTeamChatMessageRequest SetMessage(string message) { return Set("message", message); }
    }

    /// <summary>Sends an App Store receipt for the server to verify and grant its goods.</summary>
    public class IOSBuyGoodsRequest : GSTypedRequest<IOSBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public IOSBuyGoodsRequest SetReceipt(string receipt) { return Set("receipt", receipt); }
        public IOSBuyGoodsRequest SetSandbox(bool sandbox) { return Set("sandbox", sandbox); }
    }

    /// <summary>Sends a Google Play purchase for the server to verify and grant its goods.</summary>
    public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public GooglePlayBuyGoodsRequest SetSignature(string signature) { return Set("signature", signature); }
        public GooglePlayBuyGoodsRequest SetSignedData(string signedData) { return Set("signedData", signedData); }
    }
}

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse
    {
    }

    public class AuthenticationResponse : GSTypedResponse
    {
        public string UserId
        {
            get { return BaseData.GetString("userId"); }
        }
    }

    public class MatchmakingResponse : GSTypedResponse
    {
    }

    public class CreateTeamResponse : GSTypedResponse
    {
        public string TeamId
        {
            get { return BaseData.GetString("teamId"); }
        }
    }

    public class GetMyTeamsResponse : GSTypedResponse
    {
        /// <summary>
        /// A team here gives only its id, while the SDK's team also gives its name, type, owner and
        /// members.
        /// </summary>
        public class _Team
        {
            readonly GSData m_Data;

            internal _Team(GSData data)
            {
                m_Data = data;
            }

            public string TeamId
            {
                get { return m_Data.GetString("teamId"); }
            }
        }

        /// <summary>The teams in the answer's "teams" list.</summary>
        public IEnumerable<_Team> Teams
        {
            get
            {
                foreach (GSData lTeam in BaseData.GetGSDataList("teams"))
                {
                    yield return new _Team(lTeam);
                }
            }
        }
    }

    /// <summary>
    /// Empty in this stub, unlike the SDK's GetTeamResponse, which reads the team's details, such
    /// as its members, owner and name, from the answer.
    /// </summary>
    public class GetTeamResponse : GSTypedResponse
    {
    }

    /// <summary>
    /// Empty in this stub, unlike the SDK's ListTeamsResponse, which gives the teams found.
    /// </summary>
    public class ListTeamsResponse : GSTypedResponse
    {
    }

    public class JoinTeamResponse : GSTypedResponse
    {
        public string TeamId
        {
            get { return BaseData.GetString("teamId"); }
        }
    }

    public class DropTeamResponse : GSTypedResponse
    {
    }

    public class LeaveTeamResponse : GSTypedResponse
    {
        public string TeamId
        {
            get { return BaseData.GetString("teamId"); }
        }
    }

    /// <summary>
    /// Empty in this stub, unlike the SDK's ListTeamChatResponse, which gives the chat messages.
    /// </summary>
    public class ListTeamChatResponse : GSTypedResponse
    {
    }

    public class SendTeamChatMessageResponse : GSTypedResponse
    {
    }

    public class BuyVirtualGoodResponse : GSTypedResponse
    {
    }
}

namespace GameSparks.Api.Messages
{
    /// <summary>Sent by the server when matchmaking found a match; without a server it never arrives.</summary>
    public class MatchFoundMessage
    {
        public static System.Action<MatchFoundMessage> Listener;

        readonly GSData m_Data;

        internal MatchFoundMessage(GSData data)
        {
            m_Data = data;
        }

        /// <summary>
        /// A participant here gives only a name, an id and a peer id, while the SDK's participant
        /// carries more, such as its participant data.
        /// </summary>
        public class _Participant
        {
            readonly GSData m_Data;

            internal _Participant(GSData data)
            {
                m_Data = data;
            }

            public string DisplayName { get { return m_Data.GetString("displayName"); } }
            public string Id { get { return m_Data.GetString("id"); } }
            public int? PeerId { get { return (int?)m_Data.GetLong("peerId"); } }
        }

        public string MatchId { get { return m_Data.GetString("matchId"); } }
        public string Host { get { return m_Data.GetString("host"); } }
        public int? Port { get { return (int?)m_Data.GetLong("port"); } }
        public string AccessToken { get { return m_Data.GetString("accessToken"); } }

        public IEnumerable<_Participant> Participants
        {
            get
            {
                foreach (GSData lParticipant in m_Data.GetGSDataList("participants"))
                {
                    yield return new _Participant(lParticipant);
                }
            }
        }
    }

    /// <summary>Sent by the server when matchmaking gave up; without a server it never arrives.</summary>
    public class MatchNotFoundMessage
    {
        public static System.Action<MatchNotFoundMessage> Listener;
    }
}
