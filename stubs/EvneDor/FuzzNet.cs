// Stand-in for the EvneDor FuzzNet backend SDK's request layer (server not reachable): a sent request completes on a later frame with a no-connection error, unless a test set its answer through FuzzNetStandIn.
using System;
using System.Collections.Generic;

namespace EvneDor
{
    /// <summary>Base of every request: the SDK fills fuzznetResponse or fuzznetError, then calls fuzznetRequestCompleteCallback.</summary>
    public abstract class FuzzNetRequest
    {
        public FuzzNetError fuzznetError;
        public FuzzNetResponse fuzznetResponse;
        public Action<FuzzNetRequest> fuzznetRequestCompleteCallback;
    }

    /// <summary>Base of every response; responses are data objects, so they serialise like the other SDK data.</summary>
    public abstract class FuzzNetResponse : FuzzNetObject
    {
    }

    public class FuzzNetError
    {
        public string message;
    }

    /// <summary>The server could not be reached.</summary>
    public class FuzznetNetworkAccessError : FuzzNetError
    {
    }

    /// <summary>Sends requests without a signed-in user.</summary>
    public class BasicFuzzNetter
    {
        public class Options
        {
            public bool networkErrorAsFuzzNetError;
        }

        public void Send(FuzzNetRequest request)
        {
            Send(request, new Options());
        }

        /// <summary>
        /// The request completes on a later frame: with the answer a test set for its type, or else with a
        /// FuzznetNetworkAccessError, since no server is reachable. The callback is read when the request completes,
        /// so a caller may set it after Send.
        /// </summary>
        public void Send(FuzzNetRequest request, Options options)
        {
            FuzzNetStandIn.Later(delegate
            {
                if (!FuzzNetStandIn.Answer(request))
                {
                    request.fuzznetResponse = null;
                    request.fuzznetError = new FuzznetNetworkAccessError { message = "No connection to the FuzzNet server." };
                }
                if (request.fuzznetRequestCompleteCallback != null)
                {
                    request.fuzznetRequestCompleteCallback(request);
                }
            });
        }
    }

    /// <summary>Sends requests on behalf of the signed-in user.</summary>
    public class AuthenticatedFuzzNetter : BasicFuzzNetter
    {
        /// <summary>The lowest client version the server accepts; the server sends it, so here it is never set.</summary>
        public string RequiredClientVersion { get; set; }
    }

    /// <summary>Holds one AuthenticatedFuzzNetter per name, made on first use.</summary>
    public class FuzzNetterManager
    {
        static FuzzNetterManager s_Instance;
        readonly Dictionary<string, AuthenticatedFuzzNetter> m_FuzzNetters = new Dictionary<string, AuthenticatedFuzzNetter>();

        public static FuzzNetterManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new FuzzNetterManager();
                }
                return s_Instance;
            }
        }

        public AuthenticatedFuzzNetter this[string name]
        {
            get
            {
                AuthenticatedFuzzNetter lFuzzNetter;
                if (!m_FuzzNetters.TryGetValue(name, out lFuzzNetter))
                {
                    lFuzzNetter = new AuthenticatedFuzzNetter();
                    m_FuzzNetters.Add(name, lFuzzNetter);
                }
                return lFuzzNetter;
            }
        }
    }
}
