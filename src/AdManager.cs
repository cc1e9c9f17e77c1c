/*
 * Runs the game's ads through two providers: a ConfigUtilityClient created in Awake, with Unity
 * Ads as the fallback. Awake copies ad ids and flags from GameConfig into statics, picks a banner
 * size from the screen width in dp, hooks handlers to the client's interstitial and reward
 * listeners, starts both loads, and begins polling readiness for the video button. The show
 * methods use the client ad only when it reports loaded and its load handler has set admob_full_ok
 * or admob_video_ok; otherwise they use Unity Ads. Reward results go into didWatchRewardVideo and
 * reach GUIEventHandler through a coroutine queued on the main-thread dispatcher.
 */
using UnityEngine;
using System.Collections;
using System;
using ConfigUtility;
using UnityEngine.Advertisements;

public class AdManager : SingleInstance<AdManager>
{
    public static string banner_id;

    public static string full_id;

    public static string reward_id;

    public static string fb_banner_id;

    public static string fb_full_id;

    public static string fb_reward_id;

    public static bool admob_banner_first;

    public static bool admob_full_first;

    public static bool admob_reward_first;

    public ConfigUtility.IConfigUtilityClient configclient;

    /// <summary>
    /// Unity Ads placement for rewarded shows and reward readiness checks; the interstitial
    /// fallback uses the default placement instead.
    /// </summary>
    public static string placementId = "rewardedVideo";

    /// <summary>
    /// Set by Full_HandleOnAdLoaded and cleared after each client interstitial is shown, so each
    /// successful load allows one show.
    /// </summary>
    public static bool admob_full_ok;

    /// <summary>
    /// Reward counterpart of admob_full_ok: set by HandleRewardBasedVideoLoaded, cleared in
    /// showRewardAd.
    /// </summary>
    public static bool admob_video_ok;

    /// <summary>
    /// Cleared just before a reward ad is shown and set true only by the client's reward callback
    /// or a Unity Ads Finished result; read later by ThisWillBeExecutedOnTheMainThread.
    /// </summary>
    public static bool didWatchRewardVideo;

    /// <summary>
    /// Looked up by the name VideoIcon in Awake, where checkVideo immediately calls SetActive on
    /// it, so that object has to exist by then.
    /// </summary>
    public GameObject videoBtn;

    public Action onInterstitialAdFinish;

    public Action onRewardVideoFinish;

    public Action onRewardVideoLoadedAction;
    /// <summary>
    /// Pixel height: bannerViewHeight in dp times density (dpi / 160), at least 150, doubled on
    /// screens taller than about twice their width. Example: dpi 480 gives density 3; a 1080-wide
    /// screen is 360 dp, so 50 dp becomes 150 px; at height 2400, 2405 &gt; 2160 gives 300. The
    /// setter only writes the adBannerHeight PlayerPrefs key, which the getter does not read.
    /// </summary>
    public float UIBannerAdHeight
    {
        get
        {
            float pixelHeight = bannerViewHeight * (Screen.dpi / 160f);
            float pixelHeight2 = Mathf.Max(pixelHeight, 150f);
            if (Screen.height + 5 > 2 * Screen.width)
            {
                pixelHeight2 = 2f * pixelHeight2;
            }
            return pixelHeight2;
        }
        set
        {
            PlayerPrefs.SetInt("adBannerHeight", (int)value);
        }
    }

    /// <summary>
    /// 90 dp when the screen is wider than 800 dp, otherwise 50. Example: 2048 px at dpi 320 is
    /// 1024 dp, giving 90.
    /// </summary>
    private int bannerViewHeight
    {
        get
        {
            float density = Screen.dpi / 160f;
            int widthDp = (int)(Screen.width / density);
            int result = 50;
            if (widthDp > 800)
            {
                result = 90;
            }
            return result;
        }
    }

    /// <summary>
    /// Same 800 dp threshold as bannerViewHeight, expressed as the size enum handed to the client
    /// in Awake.
    /// </summary>
    private ConfigUtility.BannerSize GetAndroidBannerSize()
    {
        float density = Screen.dpi / 160f;
        ConfigUtility.BannerSize result = ConfigUtility.BannerSize.Banner_Height_50;
        int widthDp = (int)(Screen.width / density);
        if (widthDp > 800)
        {
            result = ConfigUtility.BannerSize.Banner_Height_90;
        }
        return result;
    }
    public void Init()
    {
    }
    

    /// <summary>
    /// showInterstitialAd and isInterstitialADReady require this flag in addition to
    /// IsInterstitialLoaded(0).
    /// </summary>
    public void Full_HandleOnAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleFullAdLoaded event received");
        AdManager.admob_full_ok = true;
    }

    public void Full_HandleOnAdFailedToLoad(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleFullFailedToReceiveAd event received with message");
    }

    public void Full_HandleOnAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleFullAdOpened event received");
    }

    /// <summary>
    /// Only client interstitials reach this; Unity Ads interstitials end in HandleShowResultFull,
    /// which does not notify the GUI.
    /// </summary>
    public void Full_HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleFullAdClosed event received");
        SingleInstance<GUIEventHandler>.Instance.InterstitialCompleted();
    }

    public void Full_HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleFullAdLeavingApplication event received");
    }
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
        AdManager.admob_video_ok = true;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoFailedToLoad event received with message");
    }
    public IEnumerator ThisWillBeExecutedOnTheMainThread_RequestRewardBasedVideo()
    {
        Debug.Log("This is executed from the main thread");
        base.Invoke("RequestRewardBasedVideo", 5f);
        yield return null;
    }
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// didWatchRewardVideo is read only when the queued coroutine runs, so a reward callback
    /// arriving before then still counts as watched.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        this.Instance_OnAdRewarded(null, null);
    }

    /// <summary>
    /// The only place a client reward video is marked as watched.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, EventArgs args)
    {
        MonoBehaviour.print(string.Format("HandleRewardBasedVideoRewarded event received for"));
        AdManager.didWatchRewardVideo = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoLeftApplication event received");
    }
    private void Awake()
    {
        SingleInstance<AdManager>.Instance = this;

        videoBtn = GameObject.Find("VideoIcon");
        banner_id = SingleInstance<GameConfig>.Instance.online_banner_id;
        full_id = SingleInstance<GameConfig>.Instance.online_full_id;
        reward_id = SingleInstance<GameConfig>.Instance.online_reward_id;
        fb_banner_id = SingleInstance<GameConfig>.Instance.online_fb_banner_id;
        fb_full_id = SingleInstance<GameConfig>.Instance.online_fb_full_id;
        fb_reward_id = SingleInstance<GameConfig>.Instance.online_fb_reward_id;

        admob_banner_first = SingleInstance<GameConfig>.Instance.online_admob_banner_first;
        admob_full_first = SingleInstance<GameConfig>.Instance.online_admob_full_first;
        admob_reward_first = SingleInstance<GameConfig>.Instance.online_admob_reward_first;

        // The banner size is set on the concrete client before initialize() is called.
        configclient = new ConfigUtilityClient();
       
        ConfigUtilityClient client_ = configclient as ConfigUtilityClient;

        client_.SetPreferedBannerSize(GetAndroidBannerSize());

        configclient.initialize();

        // Handlers are attached before LoadInterstitial, so the load's result reaches them.
        configclient.interadListener.OnDismiss += Full_HandleOnAdClosed;
        configclient.interadListener.OnShow += Full_HandleOnAdOpened;
        configclient.interadListener.OnSuccess += Full_HandleOnAdLoaded;
        configclient.interadListener.OnFailure += Full_HandleOnAdFailedToLoad;
        configclient.interadListener.OnClick += Full_HandleOnAdLeavingApplication;

        configclient.LoadInterstitial();


        // Same pattern for rewarded video: subscribe first, then start the load.
        configclient.rewardListener.OnFinishWithReward += HandleRewardBasedVideoRewarded;
        configclient.rewardListener.OnDismiss += HandleRewardBasedVideoClosed;
        configclient.rewardListener.OnSuccess += HandleRewardBasedVideoLoaded;
        configclient.rewardListener.OnClick += HandleRewardBasedVideoLeftApplication;
        configclient.rewardListener.OnFailure += HandleRewardBasedVideoFailedToLoad;
        configclient.rewardListener.OnShow += HandleRewardBasedVideoOpened;

        configclient.LoadRewardVideo();

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        checkVideo();
    }
    /// <summary>
    /// Shows the button only while a reward ad is ready and ApplicationSceneManager.inGameFlag is
    /// set, then re-invokes itself, so readiness is rechecked every two seconds.
    /// </summary>
    void checkVideo()
    {
        if (isRewardADReady() && ApplicationSceneManager.inGameFlag)
        {
            videoBtn.SetActive(true);

        }
        else
        {
            videoBtn.SetActive(false);

        }
        Invoke("checkVideo", 2);
    }
    public void hideVideoBtn()
    {
        videoBtn.SetActive(false);
    }
  
    //UNITY SHOW VIDEO
    //UNITY SHOW VIDEO
    //UNITY SHOW VIDEO






    private void HandleShowResult(ShowResult result)
    {
        // Only Finished marks the video as watched; Skipped and Failed still go through
        // Instance_OnAdRewarded, so the GUI receives RewardVideoInterrupted.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            didWatchRewardVideo = true;
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
        Instance_OnAdRewarded(null, null);
        // Loadbanner, called by name, still applies its AdController checks.
        Invoke("Loadbanner", 2);
    }

    /// <summary>
    /// Unlike HandleShowResult, this sets no reward flag and makes no GUIEventHandler call.
    /// </summary>
    private void HandleShowResultFull(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");

        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
        Invoke("Loadbanner", 2);
    }

    public void showUnityReward()
    {

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        Advertisement.Show(placementId, options);
    }
    public void showUnityFull()
    {

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResultFull;

        Advertisement.Show(options);
    }

    public void Instance_OnAdRewarded(object sender, EventArgs e)
    {
        // The coroutine touches Unity objects and Invoke, so it is queued to run on Unity's main
        // thread.
        UnityMainThreadDispatcher.Instance().Enqueue(ThisWillBeExecutedOnTheMainThread());
    }
    public IEnumerator ThisWillBeExecutedOnTheMainThread()
    {
        // onRewardVideoFinish fires on every outcome; the GUI result follows 0.5 s later, called
        // by method name.
        if (this.onRewardVideoFinish != null)
        {
            this.onRewardVideoFinish();
        }

        if (AdManager.didWatchRewardVideo)
        {

            SingleInstance<GUIEventHandler>.Instance.Invoke("RewardVideoCompleted", 0.5f);

        }
        else
        {
            SingleInstance<GUIEventHandler>.Instance.Invoke("RewardVideoInterrupted", 0.5f);
        }
        yield return null;
    }
    public void Loadbanner()
    {
        // Nothing is shown when AdController says never show ads again or banners are currently
        // off.
        if (SingleInstance<AdController>.Instance.DontShowADEveryAgain) return;
        if (!SingleInstance<AdController>.Instance.ShouldShowBannerAD)
        {
            return;
        }
        configclient.ShowBanner(0, ConfigUtility.BannerPosition.Bottom);
    }
    public void TryDisplayBannerAd()
    {
        Debug.Log("Ads: " + banner_id);
        if (SingleInstance<AdController>.Instance.DontShowADEveryAgain) return;
        Loadbanner();
    }

    public void RemoveBannerAd()
    {
        configclient.SetBannerVisibility(false);
    }

    public void showInterstitialAd()
    {
        // Any in-app purchase (IAPCount > 0) turns interstitials off entirely.
        if (SingleInstance<GameData>.Instance.IAPCount > 0) return;

        // applicationPauseByAd is set before the show on both paths; the counter is bumped only
        // when something is shown.
        if (configclient.IsInterstitialLoaded(0) && admob_full_ok)
        {
            SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;
            configclient.ShowInterstitial(0);
            GameData.AddFulladCnt(1);
            admob_full_ok = false;
        }
        else if (Advertisement.IsReady())
        {
            SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;

            showUnityFull();
            GameData.AddFulladCnt(1);

        }
    }

    public void showRewardAd()
    {
        if (configclient.IsRewardLoaded() && admob_video_ok)
        {
            SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;
            configclient.ShowRewardAd();
            GameData.AddVideoadCnt(1);
            // Cleared before the reward callback can set it, so a true left from an earlier video
            // is not reused.
            AdManager.didWatchRewardVideo = false;
            admob_video_ok = false;
        }
        else if (Advertisement.IsReady(placementId))
        {
            SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;

            showUnityReward();
            GameData.AddVideoadCnt(1);
            AdManager.didWatchRewardVideo = false;
        }
    }

    public bool isInterstitialADReady()
    {
        // Same condition as showInterstitialAd, without the IAPCount check.
        if ((configclient.IsInterstitialLoaded(0) && admob_full_ok) || Advertisement.IsReady())
            return true;
        return false;
    }

    public bool isRewardADReady()
    {
        // Same condition as showRewardAd; checkVideo uses it to toggle the video button.
        if ((configclient.IsRewardLoaded() && admob_video_ok) || Advertisement.IsReady(placementId))
            return true;
        return false;
    }

    /// <summary>
    /// Unlike Loadbanner, this path skips the AdController checks.
    /// </summary>
    public void TryResetBannerPosition()
    {
        StartCoroutine(DelayResetBannerPosition(1));
    }

    IEnumerator DelayResetBannerPosition(float delay)
    {
        yield return new WaitForSeconds(delay);
        configclient.ShowBanner(0, ConfigUtility.BannerPosition.Bottom);
    }
}
