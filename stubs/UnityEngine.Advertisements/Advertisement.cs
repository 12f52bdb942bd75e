// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: it plays no video. An ad is ready
// while the network is reachable; a shown ad reports `result` (Finished unless a test sets another).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) => Application.internetReachability != NetworkReachability.NotReachable;

        public static void Show(string placementId, ShowOptions options)
        {
            Engine.log.Add("ad " + placementId);
            options.resultCallback?.Invoke(IsReady(placementId) ? result : ShowResult.Failed);
        }
    }
}
