// Stand-in for the GameSparks SDK core (server not reachable): GS reports the service unavailable, and every request answers with an error on a later frame unless a test set its answer through GameSparksStandIn.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace GameSparks.Core
{
    /// <summary>A JSON object as GameSparks passes it around: keys to strings, numbers (long or double), lists and nested objects.</summary>
    public class GSData
    {
        public GSData()
        {
            BaseData = new Dictionary<string, object>();
        }

        internal GSData(Dictionary<string, object> data)
        {
            BaseData = data ?? new Dictionary<string, object>();
        }

        internal Dictionary<string, object> BaseData { get; private set; }

        public string JSON
        {
            get { return JsonConvert.SerializeObject(BaseData); }
        }

        public string GetString(string key)
        {
            object lValue;
            return BaseData.TryGetValue(key, out lValue) && lValue != null ? Convert.ToString(lValue, CultureInfo.InvariantCulture) : null;
        }

        public long? GetLong(string key)
        {
            object lValue;
            if (BaseData.TryGetValue(key, out lValue) && (lValue is long || lValue is double || lValue is int))
            {
                return Convert.ToInt64(lValue, CultureInfo.InvariantCulture);
            }
            return null;
        }

        internal GSData GetGSData(string key)
        {
            object lValue;
            Dictionary<string, object> lObject = BaseData.TryGetValue(key, out lValue) ? lValue as Dictionary<string, object> : null;
            return lObject == null ? null : new GSData(lObject);
        }

        internal List<GSData> GetGSDataList(string key)
        {
            object lValue;
            List<object> lList = BaseData.TryGetValue(key, out lValue) ? lValue as List<object> : null;
            List<GSData> lResult = new List<GSData>();
            if (lList != null)
            {
                foreach (object lItem in lList)
                {
                    Dictionary<string, object> lObject = lItem as Dictionary<string, object>;
                    if (lObject != null)
                    {
                        lResult.Add(new GSData(lObject));
                    }
                }
            }
            return lResult;
        }

        public override string ToString()
        {
            return JSON;
        }
    }

    /// <summary>Data a request sends.</summary>
    public class GSRequestData : GSData
    {
    }

    /// <summary>The state of the connection to GameSparks: not available and not authenticated, unless a test says otherwise.</summary>
    public static class GS
    {
        internal static bool s_Available;
        internal static bool s_Authenticated;
        static readonly GSInstance s_Instance = new GSInstance();

        public static event Action<bool> GameSparksAvailable;
        public static event Action<string> GameSparksAuthenticated;

        public static bool Available
        {
            get { return s_Available; }
        }

        public static bool Authenticated
        {
            get { return s_Available && s_Authenticated; }
        }

        public static GSInstance Instance
        {
            get { return s_Instance; }
        }

        // For EngineLoop.Reset: nobody listens to the connection's events.
        internal static void ResetAll()
        {
            GameSparksAvailable = null;
            GameSparksAuthenticated = null;
        }

        internal static void RaiseAvailable(bool available)
        {
            if (GameSparksAvailable != null)
            {
                GameSparksAvailable(available);
            }
        }

        internal static void RaiseAuthenticated(string userId)
        {
            if (GameSparksAuthenticated != null)
            {
                GameSparksAuthenticated(userId);
            }
        }
    }

    public class GSInstance
    {
        public bool Available
        {
            get { return GS.Available; }
        }

        public bool Authenticated
        {
            get { return GS.Authenticated; }
        }
    }

    /// <summary>A response: the JSON the server sent, with its "error" and "scriptData" objects.</summary>
    public abstract class GSTypedResponse
    {
        internal GSData BaseData { get; set; }

        public bool HasErrors
        {
            get { return Errors != null; }
        }

        public GSData Errors
        {
            get { return BaseData.GetGSData("error"); }
        }

        public GSData ScriptData
        {
            get { return BaseData.GetGSData("scriptData"); }
        }

        public string JSONString
        {
            get { return BaseData.JSON; }
        }
    }

    /// <summary>A request: its fields are kept in Data; Send answers on a later frame.</summary>
    public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse, new()
    {
        protected readonly GSRequestData Data = new GSRequestData();

        protected TRequest Set(string key, object value)
        {
            Data.BaseData[key] = value;
            return (TRequest)this;
        }

        public void Send(Action<TResponse> callback)
        {
            Send(callback, callback, 10);
        }

        public void Send(Action<TResponse> callback, int timeoutSeconds)
        {
            Send(callback, callback, timeoutSeconds);
        }

        /// <summary>
        /// On a later frame, answers with the JSON a test set for this request type (successCallback, or errorCallback
        /// when it holds an "error" object), or else with the error {"error":"NOT_CONNECTED"} (errorCallback).
        /// </summary>
        public void Send(Action<TResponse> successCallback, Action<TResponse> errorCallback, int timeoutSeconds)
        {
            GameSparksStandIn.Later(delegate
            {
                TResponse lResponse = new TResponse();
                lResponse.BaseData = new GSData(GameSparksStandIn.AnswerFor(GetType()));
                OnAnswered(lResponse);
                Action<TResponse> lCallback = lResponse.HasErrors ? errorCallback : successCallback;
                if (lCallback != null)
                {
                    lCallback(lResponse);
                }
            });
        }

        /// <summary>Lets a request type update the SDK's state from its answer.</summary>
        internal virtual void OnAnswered(TResponse response)
        {
        }
    }
}
