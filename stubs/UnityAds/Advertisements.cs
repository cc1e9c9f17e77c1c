// Stand-in for Unity Ads (UnityEngine.Advertisements): plain; ready once initialized. A shown video
// comes in front of the game (OnApplicationPause true) and a second later, when it ends, closes
// (OnApplicationPause false) and reports Finished through the callback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }
    public static class Advertisement
    {
        /// <summary>How long a shown video plays (simulated seconds) before it reports back.</summary>
        const float VideoSeconds = 1f;
        static bool isInitialized;
        public static void Initialize(string gameId) { isInitialized = true; Debug.Log("Unity Ads stand-in initialized"); }
        public static bool IsReady() { return isInitialized; }
        public static bool IsReady(string placementId) { return isInitialized; }
        public static void Show(ShowOptions options) { Show(null, options); }
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads stand-in shows " + (placementId ?? "video"));
            Engine.Broadcast("OnApplicationPause", true);
            Engine.Later(VideoSeconds, () =>
            {
                Engine.Broadcast("OnApplicationPause", false);
                if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
            });
        }
    }
}
