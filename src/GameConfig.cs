/*
 * Loads the game's tunable settings (coin rewards, combo points, daily rewards, ad rules and ad
 * ids, notifications and special offers) from JSON into public fields. TryFetchConfigFileOnline
 * starts a download coroutine and a timed Invoke of StarTimeOutCountdown side by side. Whichever
 * finishes first reports through downloadFailed or downloadCompleted and runs the stored callback,
 * and both increment Loading.completeflag. A successful download is saved as config_online.json.
 * Init prefers that file over the bundled text asset, fills the fields, then sets Ready and raises
 * onInitCompleted, so readers such as GameData need Init to have run first.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;


public class GameConfig : SingleInstance<GameConfig>
{
    public static string privacy_policy_url = "https://privacy.puzzle-host.example/policy";
    public System.Action<float> downloadProgress;
    /// <summary>
    /// Raised when the response lacks a 200 status, when saving the file throws, or when the
    /// timeout fires before the request returns.
    /// </summary>
    public System.Action downloadFailed;
    /// <summary>
    /// Raised only after the downloaded bytes are on disk, and before the caller's callback runs.
    /// </summary>
    public System.Action downloadCompleted;
    public System.Action onInitCompleted;

    public List<int> ReviewLevels = new List<int>();
    /// <summary>
    /// Becomes true only at the end of Init; until then the arrays and config objects below are
    /// null.
    /// </summary>
    public bool Ready;
    public float InitCoins;
    public float HintRequiredCoins;
    public float BonusWordRewardCoins;
    public float StarWordLetterRewardCoins;
    public float VideoRewardCoins;
    public float ChapterRewardCoins;
    public int SyncEveryX;
    /// <summary>
    /// Points per combo step; GameData.PlayingGameCombos indexes it with the combo count minus one
    /// and clamps to the last entry.
    /// </summary>
    public int[] BrillianceNumbers;
    public DailyRewardItem[] DailyReward;
    public FullAdsConfig FullAds;
    public BannerAdsConfig BannerAds;
    public NotificationItem[] Notifications;
    public SpecialOfferInLaunchConfig[] PopupInLaunch;
    public SpecialOfferInGameConfig PopupInGame;

    public static bool TestMode = false;

    public static bool TimeOutFlag = false;
    public static int bgindex = -1;
    public static int LaunchHour;
    /// <summary>
    /// Collects every callback passed to TryFetchConfigFileOnline with +=, so the timeout path
    /// invokes all of them together.
    /// </summary>
    private Action callbaclAfterTimeOut;

    /// <summary>
    /// Defaults kept until Init overwrites them from the config's id keys.
    /// </summary>
    public string online_banner_id = "YOUR_ADMOB_BANNER_ID";
    public string online_full_id = "YOUR_ADMOB_INTERSTITIAL_ID";
    public string online_reward_id = "YOUR_ADMOB_REWARDED_ID";
    public string online_fb_banner_id = "YOUR_FB_BANNER_PLACEMENT_ID";
    public string online_fb_full_id = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
    public string online_fb_reward_id = "YOUR_FB_REWARDED_PLACEMENT_ID";
    /// <summary>
    /// Per-format ordering flags; Init resets all three to true unless all three admob_*_first keys
    /// are present.
    /// </summary>
    public bool online_admob_banner_first = true;
    public bool online_admob_full_first = true;
    public bool online_admob_reward_first = true;
    public static float grid_alpha  = 0.8f;

    float timeout = 3.0f;
    private Coroutine downloadCoroutine;
    /// <summary>
    /// Set as soon as the request returns, whatever its status, so a timeout call arriving
    /// afterwards only counts completion.
    /// </summary>
    private bool downloadComplete = false;
    private Coroutine pullDataCoroutine;

    void Awake()
    {
        SingleInstance<GameConfig>.Instance = this;
        LaunchHour = DateTime.Now.Hour;

        TryDownloadCountryCode();
        var fm = SingleInstance<FacebookModel>.Instance;
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Init runs as the download callback on success, failure and timeout alike, so it always
    /// parses either the last saved file or the bundled JSON.
    /// </summary>
    public void TryFetchConfigFileWithInit()
    {
        TryFetchConfigFileOnline(Init);
    }

    void Init()
    {
        var jsonnode = JSON.Parse(getJsonString());
        Debug.Log(jsonnode);
        //Data
        InitCoins = jsonnode["init_coins"].AsFloat;
        HintRequiredCoins = jsonnode["hint_coins"].AsFloat;
        BonusWordRewardCoins = jsonnode["bonus_coins"].AsFloat;
        StarWordLetterRewardCoins = jsonnode["star_coins"].AsFloat;
        VideoRewardCoins = jsonnode["video_reward_coins"].AsFloat;
        ChapterRewardCoins = jsonnode["chapter_reward_coins"].AsFloat;
        SyncEveryX = jsonnode["sync_every_x"].AsInt;

        // The array length follows the config: [1,2,4] gives three combo tiers.
        var tmpArray = jsonnode["brilliance_number"].AsArray;
        BrillianceNumbers = new int[tmpArray.Count];
        for (int i = 0; i < tmpArray.Count; i++)
            BrillianceNumbers[i] = tmpArray[i].AsInt;


        var rl = jsonnode["review_level"].AsArray;
        for (int i = 0; i < rl.Count; i++)
        {
            ReviewLevels.Add(rl[i].AsInt);
        }

        tmpArray = jsonnode["daily_reward"].AsArray;
        DailyReward = new DailyRewardItem[tmpArray.Count];
        for (int i = 0; i < tmpArray.Count; i++)
        {
            DailyReward[i] = new DailyRewardItem()
            {
                type = tmpArray[i]["type"],
                count = tmpArray[i]["count"].AsInt,
                prob = tmpArray[i]["prob"].AsFloat,
            };
        }

        //AD
        var node = jsonnode["full_ads"];
        FullAds = new FullAdsConfig();
        FullAds.afterLevel = node["after_level"].AsInt;
        FullAds.timeRestrict = node["time_restrict"].AsInt;
        FullAds.everyLevel = node["every_level"].AsInt;
        FullAds.afterleveleveryone = node["after_level_every_one"].AsInt;

        node = jsonnode["banner_ads"];
        BannerAds = new BannerAdsConfig();
        BannerAds.afterLevel = node["after_level"].AsInt;


        //Notification
        tmpArray = jsonnode["notification"].AsArray;
        Notifications = new NotificationItem[tmpArray.Count];
        for (int i = 0; i < tmpArray.Count; i++)
        {
            Notifications[i] = new NotificationItem()
            {
                AfterDay = tmpArray[i]["after_day"].AsInt,
                Content = tmpArray[i]["content"],
            };
        }

        //Special offer
        node = jsonnode["special_offer"];
        {
            // Each launch popup carries its own days and timespan lists, copied element by
            // element, plus a probability.
            var popup_in_launch = node["popup_in_launch"].AsArray;
            PopupInLaunch = new SpecialOfferInLaunchConfig[popup_in_launch.Count];
            for (int i = 0; i < popup_in_launch.Count; i++)
            {
                var tmp = popup_in_launch[i];
                SpecialOfferInLaunchConfig config = new SpecialOfferInLaunchConfig();
                config.days = new int[tmp["days"].Count];
                for (int j = 0; j < config.days.Length; j++)
                {
                    config.days[j] = tmp["days"][j].AsInt;
                }
                config.timespan = new int[tmp["timespan"].Count];
                for (int j = 0; j < config.timespan.Length; j++)
                {
                    config.timespan[j] = tmp["timespan"][j].AsInt;
                }
                config.prob = tmp["prob"].AsFloat;
                PopupInLaunch[i] = config;
            }
            var popup_in_game = node["popup_in_game"];
            PopupInGame = new SpecialOfferInGameConfig();
            PopupInGame.CoinsLessThan = popup_in_game["coins_less_than"].AsInt;
            var last_x_levels = popup_in_game["last_x_levels"].AsArray;
            PopupInGame.LastXLevels = new int[last_x_levels.Count];
            for (int i = 0; i < last_x_levels.Count; i++) { PopupInGame.LastXLevels[i] = last_x_levels[i].AsInt; }
        }

        // A missing key converts to null here, which is what the checks below test for.
        online_banner_id = jsonnode["banner_id"];
        online_full_id = jsonnode["full_id"];
        online_reward_id = jsonnode["reward_id"];
        online_fb_banner_id = jsonnode["fb_banner_id"];
        online_fb_full_id = jsonnode["fb_full_id"];
        online_fb_reward_id = jsonnode["fb_reward_id"];
        // If any one of the three secondary ids is absent, all three are cleared so they are used
        // together or not at all.
        if (online_fb_banner_id == null || online_fb_full_id == null || online_fb_reward_id == null)
        {
            online_fb_banner_id = string.Empty;
            online_fb_full_id = string.Empty;
            online_fb_reward_id = string.Empty;
        }
        // All-or-nothing as well: a missing key restores true for every format; otherwise any
        // positive integer means true and 0 or less means false.
        if (jsonnode["admob_banner_first"] == null || jsonnode["admob_full_first"] == null || jsonnode["admob_reward_first"] == null)
        {
            online_admob_banner_first = true;
            online_admob_full_first = true;
            online_admob_reward_first = true;
        }
        else
        {
            online_admob_banner_first = jsonnode["admob_banner_first"].AsInt > 0 ? true : false;
            online_admob_full_first = jsonnode["admob_full_first"].AsInt > 0 ? true : false;
            online_admob_reward_first = jsonnode["admob_reward_first"].AsInt > 0 ? true : false;
        }

        // Set only after every field above is filled, so code polling Ready never sees a
        // half-parsed config.
        Ready = true;

        if (onInitCompleted != null)
        {
            onInitCompleted();
        }
    }

    /// <summary>
    /// The callback goes both into the timeout list and to the coroutine, so it runs on whichever
    /// path ends first. PullData starts alongside and is told it is the first open when the stored
    /// open count is 0 or 1.
    /// </summary>
    public void TryFetchConfigFileOnline(System.Action callback = null)
    {
        if (callback != null)
        {
            callbaclAfterTimeOut += callback;
        }
        // Invoke by method name; renaming StarTimeOutCountdown without updating this string and
        // the CancelInvoke below stops the timeout from ever firing.
        Invoke("StarTimeOutCountdown", timeout);
        downloadCoroutine = StartCoroutine(downloadCor(callback));
        bool isFirstGameOpen = GameData.GetGameOpenCount() <= 1;
        pullDataCoroutine = StartCoroutine(SingleInstance<FacebookModel>.Instance.PullData(isFirstGameOpen));
    }
    IEnumerator downloadCor(System.Action callback = null)
    {
        var w = new WWW("https://www.puzzle-host.example/newword.json");
        yield return w;
        
        // Completion is marked and the timeout cancelled before the result is examined, so the two
        // paths do not both report the same download.
        downloadComplete = true;
        CancelInvoke("StarTimeOutCountdown");
        // Success is judged from the STATUS header containing 200; no headers at all, or any other
        // status, counts as failure.
        if (w.responseHeaders != null && w.responseHeaders.Count > 0 && w.responseHeaders.ContainsKey("STATUS") && w.responseHeaders["STATUS"].Contains("200"))
        {
            var bytes = w.bytes;
            // Non-Android platforms write under the project's Resources/Data folder and Android
            // writes to persistentDataPath; onlineFilePath must return the same two paths.
            FileInfo fInfo = new FileInfo(Application.dataPath + "/Resources/Data/config_online.json");
            if (Application.platform == RuntimePlatform.Android)
                fInfo = new FileInfo(Application.persistentDataPath + "/config_online.json");
            // Create() truncates any existing file, so the new download fully replaces the old
            // config. A folder that cannot be written counts as a failed download.
            try
            {
                var fStream = fInfo.Create();
                fStream.Write(bytes, 0, bytes.Length);
                fStream.Close(); fStream.Dispose();
                if (downloadCompleted != null)
                    downloadCompleted();
            }
            catch (SystemException)
            {
                if (downloadFailed != null)
                    downloadFailed();
            }
        }
        else if (downloadFailed != null)
            downloadFailed();
        // The callback runs after this short wait on success and failure alike, and completeflag
        // is incremented only after it returns.
        yield return new WaitForSeconds(0.1f);
        if (callback != null)
            callback();
        ++Loading.completeflag;
    }

    /// <summary>
    /// Timeout handler: if the download already returned it only counts completion; otherwise it
    /// stops the coroutine, reports failure and runs every stored callback.
    /// </summary>
    private void StarTimeOutCountdown()
    {
        if (downloadComplete)
        {
            ++Loading.completeflag;                
            return;
        }
        if (downloadCoroutine != null)
            StopCoroutine(downloadCoroutine);
        if (downloadFailed != null)
            downloadFailed();
        if (callbaclAfterTimeOut != null)
        {
            callbaclAfterTimeOut();
        }
        ++Loading.completeflag;
    }

    public bool isOnlineFileExist
    {
        get
        {
            return File.Exists(onlineFilePath);
        }
    }

    private string onlineFilePath
    {
        get
        {
            string path = Application.dataPath + "/Resources/Data/config_online.json";
            if (Application.platform == RuntimePlatform.Android)
                path = Application.persistentDataPath + "/config_online.json";
            return path;
        }
    }

    /// <summary>
    /// Prefers the last downloaded config; otherwise it reads the Data/newword text asset bundled
    /// in Resources.
    /// </summary>
    private string getJsonString()
    {
        if (isOnlineFileExist)
            return File.ReadAllText(onlineFilePath);
        else
        {
            var text = Resources.Load("Data/newword") as TextAsset;
            return text.text;
        }
    }

    /// <summary>
    /// Runs only while no code is stored. A null result or one that is not two characters is not
    /// saved, so the lookup is tried again on the next launch.
    /// </summary>
    public void TryDownloadCountryCode()
    {
        if (!PlayerPrefs.HasKey("countryCode"))
        {
            var tmpCC = GameData.GetISOCountryCode();
            if (tmpCC != null && tmpCC.Length == 2)
            {
                PlayerPrefs.SetString("countryCode", tmpCC);
            }
        }
    }
}
