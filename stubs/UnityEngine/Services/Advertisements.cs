// Stand-in for Unity Ads (UnityEngine.Advertisements; no ad network reachable): no placement ever has an advert loaded, so a show fails at once, unless a test filled that placement with Advertisement.TestFill.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static readonly Dictionary<string, ShowResult> s_Filled = new Dictionary<string, ShowResult>();

        /// <summary>Whether the placement has an advert loaded; here only one a test filled.</summary>
        public static bool IsReady(string placementId)
        {
            return placementId != null && s_Filled.ContainsKey(placementId);
        }

        /// <summary>Plays the loaded advert (used up by the show) and reports how it ended; Failed when none is loaded.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult lResult = ShowResult.Failed;
            if (IsReady(placementId))
            {
                lResult = s_Filled[placementId];
                s_Filled.Remove(placementId);
            }
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(lResult);
            }
        }

        /// <summary>Stand-in only (for tests): loads one advert into the placement; its show ends with result.</summary>
        public static void TestFill(string placementId, ShowResult result)
        {
            s_Filled[placementId] = result;
        }

        /// <summary>Stand-in only (for tests): no placement has an advert loaded.</summary>
        public static void TestReset()
        {
            s_Filled.Clear();
        }
    }
}
