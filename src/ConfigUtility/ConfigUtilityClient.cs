/*
 * Bridges Unity ad calls to an Android ad library through JNI. initialize must run first: it
 * builds a JSON ad config from AdManager's static IDs and priority flags and hands it, with three
 * parser objects, to the Java config singleton. It then creates the Java ad manager, the
 * interstitial and the banner view, and runs the manager's onCreate, onStart and onResume on the
 * UI thread. Each later query or show call posts its Java call to the activity's UI thread. The
 * plain variants block on the shared ManualResetEvent until that work is done; the Co variants are
 * coroutines that poll a local flag each frame and then pass the result to the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Threading;
namespace ConfigUtility
{
    class ConfigUtilityClient : IConfigUtilityClient
    {
        /// <summary>
        /// Shared by the blocking methods: each one Resets it, posts work that Sets it, then waits
        /// on it. It is created signalled, so a wait with no Reset before it returns at once.
        /// Because one instance is shared, two blocking calls must not overlap, or one call's Set
        /// can release the other's wait early.
        /// </summary>
        ManualResetEvent _mre = new ManualResetEvent(true);
        /// <summary>
        /// Java class used only for static calls. It is assigned in initialAdManager, so any method
        /// that calls through it needs initialize to have run first.
        /// </summary>
        private AndroidJavaClass admanager = null;
        /// <summary>
        /// Banner view created in initialAdManager. The banner methods call it with no null check,
        /// so they also need initialize first.
        /// </summary>
        private AndroidJavaObject adview = null;
        /// <summary>
        /// Interstitial fetched by the name "inter". Only the interstitial methods check it for
        /// null; when it is null they log "initial error" and return false, or skip the load.
        /// </summary>
        private AndroidJavaObject interad = null;
        /// <summary>
        /// Set true at the start of initialize and read only by SetPreferedBannerSize.
        /// </summary>
        private bool isInitialed = false;
        /// <summary>
        /// Read once, in initialAdManager, and sent to Java as an int. A value set after initialize
        /// is stored but never sent.
        /// </summary>
        private BannerSize preferedBannerSize = BannerSize.Banner_Smart;
        public ConfigUtilityClient()
        {
            isInitialed = false;
            preferedBannerSize = BannerSize.Banner_Smart;
        }
        /// <summary>
        /// Sets up the config singleton and then the ad manager, giving both the same activity read
        /// from UnityPlayer's static currentActivity field.
        /// </summary>
        public override void initialize()
        {
            isInitialed = true;
            AndroidJNIHelper.debug = false;
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            initialConfigUtility(activity);
            initialAdManager(activity);
        }
        /// <summary>
        /// Returns JSON shaped as {"ad":{"banner":X,"inter":Y,"_rewarded":Z}}, where each of X, Y
        /// and Z is {"type":"priority","ad":[entries]}. For each format, the matching admob_*_first
        /// flag decides which network's entry comes first. For example, with the banner flag false
        /// and both banner IDs valid, the list holds the "facebook" entry and then the "google"
        /// entry. With the flag true, a 20-character banner_id and an empty fb_banner_id, the list
        /// holds only the "google" entry.
        /// </summary>
        private string getLocalConfig()
        {
            JSONObject bannerPriority = new JSONObject();
            if (AdManager.admob_banner_first)
            {
                // The length test is the only filter: an ID of 10 characters or fewer, including
                // an empty one, is left out of the list.
                if (AdManager.banner_id.Length > 10)
                {
                    JSONObject banner = new JSONObject();
                    banner.AddField("type", "google");
                    banner.AddField("id", AdManager.banner_id);
                    bannerPriority.Add(banner);
                }
                if (AdManager.fb_banner_id.Length > 10)
                {
                    JSONObject banner = new JSONObject();
                    banner.AddField("type", "facebook");
                    banner.AddField("id", AdManager.fb_banner_id);
                    bannerPriority.Add(banner);
                }
            }
            else
            {
                if (AdManager.fb_banner_id.Length > 10)
                {
                    JSONObject banner = new JSONObject();
                    banner.AddField("type", "facebook");
                    banner.AddField("id", AdManager.fb_banner_id);
                    bannerPriority.Add(banner);
                }
                if (AdManager.banner_id.Length > 10)
                {
                    JSONObject banner = new JSONObject();
                    banner.AddField("type", "google");
                    banner.AddField("id", AdManager.banner_id);
                    bannerPriority.Add(banner);
                }
            }
            // Wraps the ordered list in a "priority" entry. The same wrapping is repeated below
            // for interstitials and rewarded videos.
            JSONObject banners = new JSONObject();
            banners.AddField("type", "priority");
            banners.AddField("ad", bannerPriority);


            JSONObject interstitialPriority = new JSONObject();
            if (AdManager.admob_full_first)
            {
                if (AdManager.full_id.Length > 10)
                {
                    JSONObject interstitial = new JSONObject();
                    interstitial.AddField("type", "google");
                    interstitial.AddField("id", AdManager.full_id);
                    interstitialPriority.Add(interstitial);
                }
                if (AdManager.fb_full_id.Length > 10)
                {
                    JSONObject interstitial = new JSONObject();
                    interstitial.AddField("type", "facebook");
                    interstitial.AddField("id", AdManager.fb_full_id);
                    interstitialPriority.Add(interstitial);
                }
            }
            else
            {
                if (AdManager.fb_full_id.Length > 10)
                {
                    JSONObject interstitial = new JSONObject();
                    interstitial.AddField("type", "facebook");
                    interstitial.AddField("id", AdManager.fb_full_id);
                    interstitialPriority.Add(interstitial);
                }
                if (AdManager.full_id.Length > 10)
                {
                    JSONObject interstitial = new JSONObject();
                    interstitial.AddField("type", "google");
                    interstitial.AddField("id", AdManager.full_id);
                    interstitialPriority.Add(interstitial);
                }
            }
            JSONObject inter = new JSONObject();
            inter.AddField("type", "priority");
            inter.AddField("ad", interstitialPriority);


            JSONObject rewardVideoPriority = new JSONObject();
            if (AdManager.admob_reward_first)
            {
                if (AdManager.reward_id.Length > 10)
                {
                    JSONObject rewardVideo = new JSONObject();
                    rewardVideo.AddField("type", "google");
                    rewardVideo.AddField("id", AdManager.reward_id);
                    rewardVideoPriority.Add(rewardVideo);
                }
                if (AdManager.fb_reward_id.Length > 10)
                {
                    JSONObject rewardVideo = new JSONObject();
                    rewardVideo.AddField("type", "facebook");
                    rewardVideo.AddField("id", AdManager.fb_reward_id);
                    rewardVideoPriority.Add(rewardVideo);
                }
            }
            else
            {
                if (AdManager.fb_reward_id.Length > 10)
                {
                    JSONObject rewardVideo = new JSONObject();
                    rewardVideo.AddField("type", "facebook");
                    rewardVideo.AddField("id", AdManager.fb_reward_id);
                    rewardVideoPriority.Add(rewardVideo);
                }
                if (AdManager.reward_id.Length > 10)
                {
                    JSONObject rewardVideo = new JSONObject();
                    rewardVideo.AddField("type", "google");
                    rewardVideo.AddField("id", AdManager.reward_id);
                    rewardVideoPriority.Add(rewardVideo);
                }
            }
            JSONObject _rewarded = new JSONObject();
            _rewarded.AddField("type", "priority");
            _rewarded.AddField("ad", rewardVideoPriority);

            // The names "banner" and "inter" match the names passed to Java later: "banner" to
            // AdViewClient, and "inter" to getInterstitialAd and showInterAd.
            JSONObject adObj = new JSONObject();
            adObj.AddField("banner", banners);
            adObj.AddField("inter", inter);
            adObj.AddField("_rewarded", _rewarded);


            JSONObject localConfig = new JSONObject();
            localConfig.AddField("ad", adObj);
            // Logs a fixed tag line and then the full JSON string that is returned.
            Debug.Log("AdDebug");
            Debug.Log(localConfig.ToString());
            return localConfig.ToString();
        }
        /// <summary>
        /// Gets the Java singleton through getInstance and builds a java.util.ArrayList of three
        /// parser objects. It then passes the activity, a host string, the local JSON and that list
        /// to the singleton's initialize.
        /// </summary>
        private void initialConfigUtility(AndroidJavaObject activity)
        {
            AndroidJavaClass class_ConfigUtility = new AndroidJavaClass("com.utility.ConfigUtility");
            AndroidJavaObject obj_ConfigUtility = class_ConfigUtility.CallStatic<AndroidJavaObject>("getInstance");
            AndroidJavaObject parserList = new AndroidJavaObject("java.util.ArrayList");
            AndroidJavaObject googleAdParser = new AndroidJavaObject("com.utility.ad.google.GoogleAdAdParser");
            // Call<bool> is used because ArrayList.add returns a boolean, which is ignored here.
            parserList.Call<bool>("add", googleAdParser);
            AndroidJavaObject priorityParser = new AndroidJavaObject("com.utility.ad.parser.PriorityAdParser");
            parserList.Call<bool>("add", priorityParser);
            AndroidJavaObject fbAdParser = new AndroidJavaObject("com.utility.ad.facebook.FacebookAdParser");
            parserList.Call<bool>("add", fbAdParser);

            obj_ConfigUtility.Call("initialize", activity, "confighost.example", getLocalConfig(), parserList);
        }
        private void initialAdManager(AndroidJavaObject activity)
        {
            {
                admanager = new AndroidJavaClass("com.utility.ad.AdManager");
                // The stored banner size is sent before the banner view is constructed below.
                admanager.CallStatic("setPreferedBannerSize", (int)preferedBannerSize);
                // These listeners are reused by later calls: interadListener by LoadInterstitial,
                // bannerListener by ShowBanner and rewardListener by LoadRewardVideo.
                interadListener = new InterstitialAdListener();
                bannerListener = new BannerAdListener();
                rewardListener = new RewardVideoAdListener();
                interad = admanager.CallStatic<AndroidJavaObject>("getInterstitialAd", "inter");
                // The banner client is named "banner" and given the activity and the literal 2.
                // UpdateOrientation passes the same 2 to setPosition.
                adview = new AndroidJavaObject("com.utility.unity.plugin.AdViewClient", "banner", activity, 2);
                // Posted to the UI thread in the order onCreate, onStart, onResume. CleanUp later
                // runs onPause, onStop and onDestroy in that order.
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    admanager.CallStatic("onCreate", activity);
                    admanager.CallStatic("onStart", activity);
                    admanager.CallStatic("onResume", activity);
                }));
            }
        }
        /// <summary>
        /// Posts the orientation value to the manager and then resets the banner position to 2.
        /// That replaces any position set by ShowBanner or ForceUpdateBannerPosition.
        /// </summary>
        public override void UpdateOrientation(int targetOri)
        {
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                admanager.CallStatic("onOritationChange", targetOri);
                adview.Call("setPosition", 2);
            }));
        }
        /// <summary>
        /// Does nothing, and logs nothing, when interad is null. Otherwise it posts the load with
        /// the shared interstitial listener and returns without waiting.
        /// </summary>
        public override void LoadInterstitial()
        {
            if (interad != null)
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    interad.Call("load", (interadListener));
                }));
            }
        }
        /// <summary>
        /// Blocks the calling thread until the UI thread has read isLoaded. The result is carried
        /// back through the captured local variable.
        /// </summary>
        public override bool IsInterstitialLoaded(int placeid)
        {
            if (interad != null)
            {
                _mre.Reset();
                bool loaded = false;
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    loaded = interad.Call<bool>("isLoaded");
                    _mre.Set();
                }));
                // WaitOne has no timeout, so it returns only after the posted runnable calls Set.
                _mre.WaitOne();
                return loaded;
            }
            else
            {
                Debug.Log("initial error");
                return false;
            }
        }
        /// <summary>
        /// Must be run with StartCoroutine. The result reaches the caller only through the
        /// callback. With a null callback the query is still posted, but the coroutine ends without
        /// waiting for it.
        /// </summary>
        public override IEnumerator IsInterstitialLoadedCo(int placeid, Action<bool> callback)
        {
            bool loaded = false;
            bool finished = false;
            if (interad != null)
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    loaded = interad.Call<bool>("isLoaded");
                    finished = true;
                }));
            }
            else
            {
                Debug.Log("initial error");
                finished = true;
            }
            if (callback != null)
            {
                // Yields one frame at a time until the UI-thread lambda sets finished.
                while (!finished) { yield return null; }
                callback(loaded);
            }
        }
        /// <summary>
        /// Shows the ad through the manager's static showInterAd with the name "inter" and the
        /// placeid. interad is only checked here as a sign that initialize ran.
        /// </summary>
        public override bool ShowInterstitial(int placeid)
        {
            if (interad != null)
            {
                _mre.Reset();
                bool succ = false;
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    succ = admanager.CallStatic<bool>("showInterAd", "inter", placeid);
                    _mre.Set();
                }));
                _mre.WaitOne();
                return succ;
            }
            else
            {
                Debug.Log("initial error");
                return false;
            }
        }
        /// <summary>
        /// Same flow as IsInterstitialLoadedCo, but the result comes from showInterAd.
        /// </summary>
        public override IEnumerator ShowInterstitialCo(int placeid, Action<bool> callback)
        {
            bool succ = false;
            bool finished = false;
            if (interad != null)
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    succ = admanager.CallStatic<bool>("showInterAd", "inter", placeid);
                    finished = true;
                }));
            }
            else
            {
                Debug.Log("initial error");
                finished = true;
            }
            if (callback != null)
            {
                while (!finished) { yield return null; }
                callback(succ);
            }
        }
        /// <summary>
        /// Runs on the caller's thread rather than being posted to the UI thread. It sets the
        /// position and then starts a load with bannerListener; placeid is not passed to Java.
        /// </summary>
        public override void ShowBanner(int placeid, BannerPosition pos)
        {
            adview.Call("setPosition", (int)pos);
            adview.Call("load", (bannerListener));
        }
        public override void SetBannerVisibility(bool show)
        {
            adview.Call("setVisibility", show);
        }
        /// <summary>
        /// The same setVisibility call with an extra autopause flag.
        /// </summary>
        public override void SetBannerVisibility(bool show, bool autopause)
        {
            adview.Call("setVisibility",show, autopause);
        }
        /// <summary>
        /// Only stores the size. If initialize has already run, it logs an error, because
        /// initialAdManager has already sent the size to Java.
        /// </summary>
        public override void SetPreferedBannerSize(BannerSize size)
        {
            preferedBannerSize = size;
            if (isInitialed)
                Debug.LogError("SetPreferedBannerSize should called before ConfigUtilityClient.initialize()");
        }
        /// <summary>
        /// Moves the banner without reloading it.
        /// </summary>
        public override void ForceUpdateBannerPosition(BannerPosition pos)
        {
            adview.Call("setPosition", (int)pos);
        }
        /// <summary>
        /// Same blocking pattern as IsInterstitialLoaded, but adview is not null-checked.
        /// </summary>
        public override bool IsBannerLoaded()
        {
            _mre.Reset();
            bool loaded = false;
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                loaded = adview.Call<bool>("isLoaded");
                _mre.Set();
            }));
            _mre.WaitOne();
            return loaded;
            
        }
        public override IEnumerator IsBannerLoadedCo(Action<bool> callback)
        {
            bool loaded = false;
            bool finished = false;
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                loaded = adview.Call<bool>("isLoaded");
                finished = true;
            }));
            if (callback != null)
            {
                while (!finished) { yield return null; }
                callback(loaded);
            }
        }
        /// <summary>
        /// Rewarded state comes from the static manager, not from a stored object, so this method
        /// has no null gate of its own.
        /// </summary>
        public override bool IsRewardLoaded()
        {
            _mre.Reset();
            bool loaded = false;
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                loaded = admanager.CallStatic<bool>("isRewardAdLoaded");
                _mre.Set();
            }));
            _mre.WaitOne();
            return loaded;
        }
        public override IEnumerator IsRewardLoadedCo(Action<bool> callback)
        {
            bool loaded = false;
            bool finished = false;
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                loaded = admanager.CallStatic<bool>("isRewardAdLoaded");
                finished = true;
            }));
            if (callback != null)
            {
                while (!finished) { yield return null; }
                callback(loaded);
            }
        }
        /// <summary>
        /// Posts the load with rewardListener and returns at once. Use IsRewardLoaded or
        /// IsRewardLoadedCo to learn when the ad is ready.
        /// </summary>
        public override void LoadRewardVideo()
        {
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                admanager.CallStatic("loadRewardAd", (rewardListener));
            }));
        }
        /// <summary>
        /// Blocks until the UI thread returns showReward's result.
        /// </summary>
        public override bool ShowRewardAd()
        {
            _mre.Reset();
            bool show = false;
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                show = admanager.CallStatic<bool>("showReward");
                _mre.Set();
            }));
            _mre.WaitOne();
            return show;
        }
        public override IEnumerator ShowRewardAdCo(Action<bool> callback)
        {
            bool show = false;
            bool finished = false;
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                show = admanager.CallStatic<bool>("showReward");
                finished = true;
            }));
            if (callback != null)
            {
                while (!finished) { yield return null; }
                callback(show);
            }
        }
        /// <summary>
        /// Destroys the banner on the caller's thread first. It then blocks until the UI thread has
        /// run onPause, onStop and onDestroy on the manager.
        /// </summary>
        public override void CleanUp()
        {
            adview.Call("destroy");
            _mre.Reset();
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                admanager.CallStatic("onPause", activity);
                admanager.CallStatic("onStop", activity);
                admanager.CallStatic("onDestroy", activity);
                _mre.Set();
            }));
            _mre.WaitOne();
        }
    }
}
