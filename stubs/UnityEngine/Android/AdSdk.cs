// Stand-ins for the Java classes of the ad SDK (com.utility.*) and java.util.ArrayList that
// ConfigUtilityClient reaches through the bridge: ads load at once and report to their listener;
// a shown ad comes in front of the game (OnApplicationPause true), reports onShow, and a second
// later (as the ad plays) onFinishWithReward for a rewarded video, then closes (OnApplicationPause
// false), reports onDismiss and loads the next ad for the same listener.
using System.Collections.Generic;

namespace UnityEngine.AndroidStandIns
{
    [JavaClass("java.util.ArrayList")]
    public class ArrayList
    {
        public readonly List<object> items = new List<object>();
        public bool add(object o) { items.Add(o); return true; }
        public int size() { return items.Count; }
    }

    [JavaClass("com.utility.ad.google.GoogleAdAdParser")] public class GoogleAdAdParser { }
    [JavaClass("com.utility.ad.parser.PriorityAdParser")] public class PriorityAdParser { }
    [JavaClass("com.utility.ad.facebook.FacebookAdParser")] public class FacebookAdParser { }

    [JavaClass("com.utility.ConfigUtility")]
    public class ConfigUtility
    {
        static readonly ConfigUtility instance = new ConfigUtility();
        public static ConfigUtility getInstance() { return instance; }
        public void initialize(Activity activity, string host, string localConfig, ArrayList parsers)
        {
            Debug.Log("Ad SDK stand-in: config initialized with " + parsers.size() + " parsers");
        }
    }

    static class Listener
    {
        internal static void Tell(AndroidJavaProxy listener, string method, params object[] args)
        {
            if (listener != null) listener.Invoke(method, args);
        }
    }

    [JavaClass("com.utility.ad.interstitial.InterstitialAd")]
    public class InterstitialAd
    {
        internal AndroidJavaProxy listener;
        internal bool loaded;
        public readonly string placement;
        public InterstitialAd(string placement) { this.placement = placement; }
        public void load(AndroidJavaProxy l) { listener = l; loaded = true; Listener.Tell(l, "onSuccess", this); }
        public bool isLoaded() { return loaded; }
    }

    [JavaClass("com.utility.ad.AdManager")]
    public static class AdManager
    {
        static readonly Dictionary<string, InterstitialAd> interstitials = new Dictionary<string, InterstitialAd>();
        static AndroidJavaProxy rewardListener;
        static bool rewardLoaded;
        /// <summary>How long a shown ad plays (simulated seconds) before it reports back, as on a device.</summary>
        const float AdSeconds = 1f;

        internal static void Reset() { interstitials.Clear(); rewardListener = null; rewardLoaded = false; AdViewClient.Current = null; }
        public static void setPreferedBannerSize(int size) { }
        public static InterstitialAd getInterstitialAd(string placement)
        {
            InterstitialAd ad;
            if (!interstitials.TryGetValue(placement, out ad)) interstitials[placement] = ad = new InterstitialAd(placement);
            return ad;
        }
        public static void onCreate(Activity a) { }
        public static void onStart(Activity a) { }
        public static void onResume(Activity a) { }
        public static void onPause(Activity a) { }
        public static void onStop(Activity a) { }
        public static void onDestroy(Activity a) { }
        public static void onOritationChange(int orientation) { }

        public static bool showInterAd(string placement, int placeId)
        {
            InterstitialAd ad;
            if (!interstitials.TryGetValue(placement, out ad) || !ad.loaded) return false;
            ad.loaded = false;
            Debug.Log("Ad SDK stand-in: interstitial shown");
            Engine.Broadcast("OnApplicationPause", true);
            Listener.Tell(ad.listener, "onShow", ad, "standin", placement);
            Engine.Later(AdSeconds, () => { Engine.Broadcast("OnApplicationPause", false); Listener.Tell(ad.listener, "onDismiss", ad); ad.load(ad.listener); });
            return true;
        }

        public static void loadRewardAd(AndroidJavaProxy listener)
        {
            rewardListener = listener;
            rewardLoaded = true;
            Listener.Tell(listener, "onSuccess", new object());
        }
        public static bool isRewardAdLoaded() { return rewardLoaded; }
        public static bool showReward()
        {
            if (!rewardLoaded) return false;
            rewardLoaded = false;
            Debug.Log("Ad SDK stand-in: rewarded video shown");
            var ad = new object();
            var listener = rewardListener;
            Engine.Broadcast("OnApplicationPause", true);
            Listener.Tell(listener, "onShow", ad, "standin", "reward");
            Engine.Later(AdSeconds, () =>
            {
                Listener.Tell(listener, "onFinishWithReward", ad);
                Engine.Broadcast("OnApplicationPause", false);
                Listener.Tell(listener, "onDismiss", ad);
                loadRewardAd(listener);
            });
            return true;
        }
    }

    [JavaClass("com.utility.unity.plugin.AdViewClient")]
    public class AdViewClient
    {
        /// <summary>The banner view on the device, read by the host to show the banner.</summary>
        public static AdViewClient Current;
        public bool visible = true, loaded;
        public AdViewClient(string placement, Activity activity, int position) { Current = this; }
        public void setPosition(int p) { }
        public void load(AndroidJavaProxy l) { loaded = true; Debug.Log("Ad SDK stand-in: banner loaded"); Listener.Tell(l, "onSuccess", this); }
        public void setVisibility(bool show) { visible = show; Debug.Log("Ad SDK stand-in: banner " + (show ? "shown" : "hidden")); }
        public void setVisibility(bool show, bool autopause) { setVisibility(show); }
        public bool isLoaded() { return loaded; }
        public void destroy() { loaded = false; }
    }
}
