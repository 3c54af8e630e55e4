// Stand-in for the EvneDor SDK's cloud save documents (server not reachable): the document, and CloudDocumentManager, which keeps the local document on the device (PlayerPrefs) and whose Synchronise reports a synchronisation error unless a test answered the request.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace EvneDor.CloudDocument.Core
{
    /// <summary>A saved key/value document; Timestamp is in Unix epoch seconds, Version is the layout version of Content.</summary>
    public class CloudDocument : FuzzNetObject
    {
        long m_Timestamp;

        // Set on the manager's local document, which is kept on the device each time the game stamps a change.
        internal Action m_Keep;

        public long Timestamp
        {
            get { return m_Timestamp; }
            set
            {
                m_Timestamp = value;
                if (m_Keep != null)
                {
                    m_Keep();
                }
            }
        }

        public int Version;
        public Dictionary<string, object> Content = new Dictionary<string, object>();
    }

    /// <summary>Sends the local document and receives the server's copy in the response.</summary>
    public class SynchroniseCloudDocument : FuzzNetRequest
    {
        public CloudDocument Document;
    }

    public class SynchroniseCloudDocumentResponse : FuzzNetResponse
    {
        public CloudDocument Document;
    }
}

namespace EvneDor.CloudDocument.CloudDocumentManager
{
    /// <summary>Keeps the local document (Document) in step with the server's copy.</summary>
    public class CloudDocumentManager
    {
        // The PlayerPrefs key of the local document: its timestamp, version and each value with its type's name.
        const string DEVICE_KEY = "EvneDor.CloudDocument";

        public delegate void ConflictDelegate(Core.CloudDocument local, Core.CloudDocument remote, Action<Core.CloudDocument> acceptState);
        public delegate void SynchronisationDataRequiresUpgradeDelegate(int savedVersion, Dictionary<string, object> content, Action<Dictionary<string, object>> storeUpgradedDocument);
        public delegate void SynchronisationCompleteDelegate(bool hasChanges);
        public delegate void SynchronisationErrorDelegate(FuzzNetError error);

        readonly BasicFuzzNetter m_FuzzNetter;
        readonly int m_DataVersion;

        public event ConflictDelegate OnConflictOccurred;
        public event SynchronisationDataRequiresUpgradeDelegate OnDataRequiresUpgrade;
        public event SynchronisationCompleteDelegate OnSynchronisationComplete;
        public event SynchronisationErrorDelegate OnSynchronisationError;

        /// <summary>The local document the device kept, else an empty one; dataVersion is the Content layout this game version writes.</summary>
        public CloudDocumentManager(BasicFuzzNetter fuzzNetter, int dataVersion)
        {
            m_FuzzNetter = fuzzNetter;
            m_DataVersion = dataVersion;
            m_Document = new Core.CloudDocument { Version = dataVersion };
            string lKept = PlayerPrefs.GetString(DEVICE_KEY, string.Empty);
            if (lKept.Length > 0)
            {
                JObject lRoot = JObject.Parse(lKept);
                m_Document.Timestamp = (long)lRoot["Timestamp"];
                m_Document.Version = (int)lRoot["Version"];
                foreach (KeyValuePair<string, JToken> lEntry in (JObject)lRoot["Content"])
                {
                    m_Document.Content[lEntry.Key] = lEntry.Value[1].ToObject(Type.GetType((string)lEntry.Value[0]));
                }
            }
            m_Document.m_Keep = Keep;
        }

        Core.CloudDocument m_Document;

        /// <summary>The local document; a new one is kept on the device in place of the last.</summary>
        public Core.CloudDocument Document
        {
            get { return m_Document; }
            set
            {
                m_Document.m_Keep = null;
                m_Document = value;
                m_Document.m_Keep = Keep;
                Keep();
            }
        }

        // Writes the local document into PlayerPrefs, which the game's own save puts on the device.
        void Keep()
        {
            JObject lContent = new JObject();
            foreach (KeyValuePair<string, object> lEntry in m_Document.Content)
            {
                if (lEntry.Value != null)
                {
                    lContent[lEntry.Key] = new JArray(lEntry.Value.GetType().FullName, JToken.FromObject(lEntry.Value));
                }
            }
            JObject lRoot = new JObject { { "Timestamp", m_Document.Timestamp }, { "Version", m_Document.Version }, { "Content", lContent } };
            PlayerPrefs.SetString(DEVICE_KEY, lRoot.ToString(Formatting.None));
        }

        /// <summary>
        /// Sends the local document; on a later frame reports OnSynchronisationError, or, with the server's copy: an
        /// older layout is offered to OnDataRequiresUpgrade first; an empty local document takes the server's copy; two
        /// different documents go to OnConflictOccurred to pick one; then OnSynchronisationComplete.
        /// </summary>
        public void Synchronise()
        {
            Core.SynchroniseCloudDocument lRequest = new Core.SynchroniseCloudDocument { Document = Document };
            lRequest.fuzznetRequestCompleteCallback = delegate
            {
                Core.SynchroniseCloudDocumentResponse lResponse = lRequest.fuzznetResponse as Core.SynchroniseCloudDocumentResponse;
                if (lRequest.fuzznetError != null || lResponse == null)
                {
                    if (OnSynchronisationError != null)
                    {
                        OnSynchronisationError(lRequest.fuzznetError ?? new FuzzNetError { message = "No document in the synchronisation response." });
                    }
                    return;
                }
                Core.CloudDocument lRemote = lResponse.Document;
                if (lRemote != null && lRemote.Version < m_DataVersion && OnDataRequiresUpgrade != null)
                {
                    OnDataRequiresUpgrade(lRemote.Version, lRemote.Content, delegate(Dictionary<string, object> lUpgraded)
                    {
                        lRemote.Content = lUpgraded;
                        lRemote.Version = m_DataVersion;
                        Merge(lRemote);
                    });
                    return;
                }
                Merge(lRemote);
            };
            m_FuzzNetter.Send(lRequest, new BasicFuzzNetter.Options { networkErrorAsFuzzNetError = true });
        }

        void Merge(Core.CloudDocument remote)
        {
            if (remote == null || remote.Timestamp == Document.Timestamp)
            {
                Complete(false);
            }
            else if (Document.Content.Count == 0)
            {
                Document = remote;
                Complete(true);
            }
            else if (OnConflictOccurred != null)
            {
                OnConflictOccurred(Document, remote, delegate(Core.CloudDocument lAccepted)
                {
                    Document = lAccepted;
                    Complete(true);
                });
            }
            else
            {
                Complete(false);
            }
        }

        void Complete(bool hasChanges)
        {
            if (OnSynchronisationComplete != null)
            {
                OnSynchronisationComplete(hasChanges);
            }
        }
    }
}
