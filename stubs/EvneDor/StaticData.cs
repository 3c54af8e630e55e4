// Stand-in for the EvneDor SDK's static-data and configuration documents (server not reachable): the document requests, and StaticDataCache, which keeps the last valid document of its sector.
using System.Collections.Generic;
using EvneDor.StaticDataAPI.Core;
using UnityEngine;

namespace EvneDor.StaticDataAPI.Core
{
    /// <summary>Asks for a named static document.</summary>
    public class GetStaticDocumentRequest : FuzzNetRequest
    {
        public string DocumentName;
    }

    public class GetStaticDocumentResponse : FuzzNetResponse
    {
        /// <summary>The document as JSON text.</summary>
        public string DocumentText;
    }
}

namespace EvneDor.StaticDataAPI.StaticDataCache
{
    /// <summary>
    /// Keeps the last valid document of one sector (stored in PlayerPrefs). GetDocument asks the server for the sector's
    /// document (a GetStaticDocumentRequest named SectorName) and keeps it when RuntimeValidate accepts it.
    /// </summary>
    public abstract class StaticDataCache
    {
        public delegate void DocumentCallback(FuzzNetError error, Dictionary<string, object> document, bool changesOccurred);

        public abstract string SectorName { get; }

        protected abstract bool RuntimeValidate(Dictionary<string, object> content);

        /// <summary>The check that editor tools run before publishing a document.</summary>
        protected abstract bool BuildtimeValidate(Dictionary<string, object> content);

        string PrefsKey
        {
            get { return "EvneDor.StaticDataCache." + SectorName; }
        }

        /// <summary>The kept document, or null when none has been received.</summary>
        public Dictionary<string, object> GetDocumentSync()
        {
            string lText = PlayerPrefs.GetString(PrefsKey, string.Empty);
            return string.IsNullOrEmpty(lText) ? null : EvneDorTools.ParseJson(lText) as Dictionary<string, object>;
        }

        /// <summary>
        /// Calls back on a later frame: with the server's document and whether it differs from the kept one, or with the
        /// error and the kept document when the request fails or the document is not valid.
        /// </summary>
        public void GetDocument(DocumentCallback callback)
        {
            GetStaticDocumentRequest lRequest = new GetStaticDocumentRequest { DocumentName = SectorName };
            lRequest.fuzznetRequestCompleteCallback = delegate
            {
                GetStaticDocumentResponse lResponse = lRequest.fuzznetResponse as GetStaticDocumentResponse;
                FuzzNetError lError = lRequest.fuzznetError;
                Dictionary<string, object> lDocument = null;
                if (lError == null && lResponse != null)
                {
                    lDocument = EvneDorTools.ParseJson(lResponse.DocumentText) as Dictionary<string, object>;
                }
                if (lError == null && (lDocument == null || !RuntimeValidate(lDocument)))
                {
                    lError = new FuzzNetError { message = "Static document '" + SectorName + "' is not valid." };
                }
                if (lError != null)
                {
                    callback(lError, GetDocumentSync(), false);
                    return;
                }
                bool lChanged = PlayerPrefs.GetString(PrefsKey, string.Empty) != lResponse.DocumentText;
                PlayerPrefs.SetString(PrefsKey, lResponse.DocumentText);
                callback(null, lDocument, lChanged);
            };
            FuzzNetterManager.Instance["Default"].Send(lRequest, new BasicFuzzNetter.Options { networkErrorAsFuzzNetError = true });
        }
    }
}

namespace EvneDor.GenericConfiguration.Core
{
    /// <summary>Asks for the game's key/value configuration.</summary>
    public class GetGenericConfiguration : FuzzNetRequest
    {
    }

    public class GetGenericConfigurationResponse : FuzzNetResponse
    {
        public Dictionary<string, object> Elements;
    }
}
