// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service; an ad is always ready, showing one
// prints which ad it is and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady() { return true; }
        public static bool IsReady(string placementId) { return true; }
        public static void Show() { Show("video", null); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[UnityAds] " + placementId + " ad shows");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
