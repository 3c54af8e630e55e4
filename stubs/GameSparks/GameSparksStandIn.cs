// Stand-in-only hooks for the GameSparks SDK stand-in (server not reachable): tests set a request type's answer and the service's availability; a hidden object runs answers on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameSparks.Core
{
    public static class GameSparksStandIn
    {
        static readonly Dictionary<Type, string> s_Answers = new Dictionary<Type, string>();

        /// <summary>From now on every sent request of type TRequest is answered with this response JSON (an "error" object makes it a failure).</summary>
        public static void SetAnswer<TRequest>(string responseJson)
        {
            s_Answers[typeof(TRequest)] = responseJson;
        }

        /// <summary>Sets GS.Available; a change raises GS.GameSparksAvailable on a later frame.</summary>
        public static void SetAvailable(bool available)
        {
            if (GS.s_Available == available)
            {
                return;
            }
            GS.s_Available = available;
            Later(delegate { GS.RaiseAvailable(available); });
        }

        /// <summary>Forgets every answer; the service is unavailable and nobody is authenticated.</summary>
        public static void Reset()
        {
            s_Answers.Clear();
            GS.s_Available = false;
            GS.s_Authenticated = false;
        }

        /// <summary>On a later frame, the server's message that matchmaking found a match (this JSON) reaches MatchFoundMessage.Listener.</summary>
        public static void SendMatchFound(string messageJson)
        {
            Later(delegate
            {
                if (GameSparks.Api.Messages.MatchFoundMessage.Listener != null)
                {
                    GameSparks.Api.Messages.MatchFoundMessage.Listener(new GameSparks.Api.Messages.MatchFoundMessage(new GSData(Parse(messageJson))));
                }
            });
        }

        internal static Dictionary<string, object> AnswerFor(Type requestType)
        {
            string lJson;
            if (!s_Answers.TryGetValue(requestType, out lJson))
            {
                lJson = "{\"error\":{\"error\":\"NOT_CONNECTED\"}}";
            }
            return Parse(lJson);
        }

        static Dictionary<string, object> Parse(string lJson)
        {
            return (Dictionary<string, object>)global::MiniJSON.Json.Deserialize(lJson);
        }

        /// <summary>Runs action on a later frame, from a hidden object's Update.</summary>
        internal static void Later(Action action)
        {
            LaterFrame.Run("GameSparks (stand-in)", action);
        }
    }
}
