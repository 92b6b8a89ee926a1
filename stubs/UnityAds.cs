// Stand-in for Unity Ads (UnityEngine.Advertisements), written for Crazy Escape: only the members the game calls.
// Ready once initialized; a shown ad reports its result at once. A test may change `available` and `nextResult`.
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
        public static bool available = true;
        public static ShowResult nextResult = ShowResult.Finished;
        public static int shown;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Debug.Log("Advertisement Initialize " + gameId);
        }

        public static bool IsReady(string placementId = null) { return isInitialized && available; }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            ShowResult result = IsReady(placementId) ? nextResult : ShowResult.Failed;
            if (result != ShowResult.Failed) shown++;
            Debug.Log("Advertisement Show " + placementId + ": " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
