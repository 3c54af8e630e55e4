// Stand-in for the EvneDor SDK's cloud save documents (server not reachable): the document, and CloudDocumentManager, whose Synchronise reports a synchronisation error unless a test answered the request.
using System;
using System.Collections.Generic;

namespace EvneDor.CloudDocument.Core
{
    /// <summary>A saved key/value document; Timestamp is in Unix epoch seconds, Version is the layout version of Content.</summary>
    public class CloudDocument : FuzzNetObject
    {
        public long Timestamp;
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

        /// <summary>The local document; dataVersion is the Content layout this game version writes.</summary>
        public CloudDocumentManager(BasicFuzzNetter fuzzNetter, int dataVersion)
        {
            m_FuzzNetter = fuzzNetter;
            m_DataVersion = dataVersion;
            Document = new Core.CloudDocument { Version = dataVersion };
        }

        public Core.CloudDocument Document { get; set; }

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
