using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

namespace BrivaRo.Adverts
{
    /// <summary>
    /// The provider object FuzzNetAdManager generates for each network the priority list names. The
    /// networks' own plugins are not part of the project, so every network plays through the one ad
    /// SDK the project names, Unity Ads, with the sector's tag as the placement.
    /// </summary>
    public class AdNetworkProvider : MonoBehaviour, IAdProvider
    {
        private string m_Name;
        private string[] m_Tags = new string[0];

        public void SetName(string lName)
        {
            m_Name = lName;
        }

        public string getName()
        {
            return m_Name;
        }

        public void init(Dictionary<string, object> initParameters, string[] tags)
        {
            m_Tags = tags;
        }

        /// <summary>
        /// Only the tags handed to init can be shown.
        /// </summary>
        public bool isAvailable(FFAdSector.AdType type, string tag)
        {
            return Array.IndexOf(m_Tags, tag) >= 0 && Advertisement.IsReady(tag);
        }

        /// <summary>
        /// Only an advert watched to its end counts as OK; a skipped one is Failed.
        /// </summary>
        public void showAd(FFAdSector.AdType type, string tag, Action<AdvertDisplayResult> callback)
        {
            Advertisement.Show(tag, new ShowOptions
            {
                resultCallback = (ShowResult lResult) =>
                {
                    if (callback != null)
                    {
                        callback(lResult == ShowResult.Finished ? AdvertDisplayResult.OK : AdvertDisplayResult.Failed);
                    }
                }
            });
        }
    }
}
