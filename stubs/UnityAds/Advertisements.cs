// Stand-in for Unity Ads (UnityEngine.Advertisements): plain; ready once initialized, Show reports
// Finished through the callback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; public string gamerSid; }
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId) { Initialize(gameId, false); }
        public static void Initialize(string gameId, bool testMode) { isInitialized = true; Debug.Log("Unity Ads stand-in initialized"); }
        public static bool IsReady() { return isInitialized; }
        public static bool IsReady(string placementId) { return isInitialized; }
        public static void Show() { Show(null, null); }
        public static void Show(ShowOptions options) { Show(null, options); }
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads stand-in shows " + (placementId ?? "video"));
            if (options != null && options.resultCallback != null) options.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
        public static void Show(string placementId) { Show(placementId, null); }
    }
}
