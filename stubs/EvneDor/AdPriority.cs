// Stand-in for the EvneDor SDK's advert priority data (server not reachable): ad sectors with their providers and rules, and the request that fetches them.
using System.Collections.Generic;

namespace EvneDor.AdPriority
{
    public class AdPriority
    {
        /// <summary>A sector's rules; pluginTags lists "Provider:tag" pairs separated by commas.</summary>
        public class AdSectorMetaData : FuzzNetObject
        {
            public string sectorType;
            public string minVersion;
            public string versionBlacklist;
            public string deviceBlacklist;
            /// <summary>Most impressions allowed (0: no cap).</summary>
            public int impressionsCap;
            /// <summary>Seconds between impressions (0: none).</summary>
            public int impressionsCooldown;
            /// <summary>Hours after the app starts before adverts show (0: none).</summary>
            public float gracePeriod;
            public string pluginTags;

            /// <summary>Each provider named in pluginTags with its tag (the first tag when a provider is named twice).</summary>
            public Dictionary<string, string> ParsePluginTags()
            {
                Dictionary<string, string> lTags = new Dictionary<string, string>();
                if (string.IsNullOrEmpty(pluginTags))
                {
                    return lTags;
                }
                foreach (string lPair in pluginTags.Split(','))
                {
                    int lColon = lPair.IndexOf(':');
                    if (lColon > 0)
                    {
                        string lProvider = lPair.Substring(0, lColon).Trim();
                        if (!lTags.ContainsKey(lProvider))
                        {
                            lTags.Add(lProvider, lPair.Substring(lColon + 1).Trim());
                        }
                    }
                }
                return lTags;
            }

            /// <summary>The tag of the named provider (names compared without case), or null.</summary>
            public string ParsePluginTag(string pluginName)
            {
                foreach (KeyValuePair<string, string> lEntry in ParsePluginTags())
                {
                    if (string.Equals(lEntry.Key, pluginName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return lEntry.Value;
                    }
                }
                return null;
            }
        }

        /// <summary>A place in the game that shows adverts, with its providers in priority order.</summary>
        public class AdSector : FuzzNetObject
        {
            public string Name;
            public string[] _providers;
            public AdSectorMetaData metaData;
        }

        /// <summary>Asks for the priority list of a platform; DataVersion is the version the client already holds (-1: none).</summary>
        public class GetAdPriority : FuzzNetRequest
        {
            public string PlatformCode;
            public int DataVersion;

            public GetAdPriority(string platformCode)
            {
                PlatformCode = platformCode;
            }
        }

        public class GetAdPriorityResponse : FuzzNetResponse
        {
            public int DataVersion;
            public AdSector[] Sectors;
            public string[] AllProviders;
            /// <summary>Comma-separated server flags.</summary>
            public string AdFlags;
            public Dictionary<string, int> ProviderTiers;

            /// <summary>The provider's tier; a provider with no tier listed is tier 1.</summary>
            public int GetProviderTier(string provider)
            {
                int lTier;
                return ProviderTiers != null && ProviderTiers.TryGetValue(provider, out lTier) ? lTier : 1;
            }
        }
    }
}
