/*
 * Keeps player progress and preferences in PlayerPrefs, reading each value straight from storage
 * on every get, so instance properties and the static Try* helpers see the same data. Instance
 * setters raise Action events after writing, while the static setters write silently. CoinBalance
 * also asks FacebookModel to synchronize on each change. UnlockLevel and LastPlayingLevelOrder
 * write both underlying keys together. Combo scoring reads GameConfig.BrillianceNumbers, and the
 * half-price hint card is resumed through a GUICountDown component one second after Start. The
 * device id and country code come from Android Java classes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class GameData : SingleInstance<GameData> {
    public static string LAST_DAY = "Common_LastDay";
    public static string DAYS_CNT = "Common_Days";
    /// <summary>
    /// Counts days of use by comparing DayOfYear with the last stored value: the first call ever
    /// returns 1 because the stored day defaults to 0. Calls on day 44 and then day 45 raise the
    /// count, while repeated calls on day 45 do not.
    /// </summary>
    public static int GetUserDays()
    {
        int cnt = PlayerPrefs.GetInt(DAYS_CNT, 0);
        int last_day = PlayerPrefs.GetInt(LAST_DAY, 0);
        int day_idx = System.DateTime.Now.DayOfYear;
        if (day_idx != last_day)
        {
            cnt = cnt + 1;
            PlayerPrefs.SetInt(DAYS_CNT, cnt);
            PlayerPrefs.SetInt(LAST_DAY, day_idx);
        }
        return cnt;
    }

    #region COUNTRY CODE
    /// <summary>
    /// Empty until GameConfig.TryDownloadCountryCode has stored a two-letter code.
    /// </summary>
    public string CountryCode
    {
        get {
            return PlayerPrefs.HasKey("countryCode") ? PlayerPrefs.GetString("countryCode", string.Empty) : string.Empty;
        }
    }

    public static string TryGetCountryCode()
    {
        return PlayerPrefs.GetString("countryCode", string.Empty);
    }
    #endregion

    #region Combo & Brilliance point
    private const string playingGameCombotKey = "playing_Game_Combo_Key";
    /// <summary>
    /// Writing a positive combo count also adds that step's points to PlayingGameBrilliancePoint;
    /// writing 0 only stores it.
    /// </summary>
    public int PlayingGameCombos
    {
        get { return PlayerPrefs.GetInt(playingGameCombotKey, 0); }
        set
        {
            PlayerPrefs.SetInt(playingGameCombotKey, value);
            if(value > 0)
            { 
                // Combo n scores BrillianceNumbers[n-1], and combos past the end reuse the last
                // entry. With [1,2,4], combo 2 adds 2 and combo 5 adds 4. GameConfig.Init must
                // have run, since the array is null before it.
                int pt = SingleInstance<GameConfig>.Instance.BrillianceNumbers.Length <= value - 1 ? SingleInstance<GameConfig>.Instance.BrillianceNumbers[SingleInstance<GameConfig>.Instance.BrillianceNumbers.Length - 1] : SingleInstance<GameConfig>.Instance.BrillianceNumbers[value - 1];
                PlayingGameBrilliancePoint += pt;
            }
        }
    }

    private const string playingGameBrilliancePointKey = "playing_Game_Brilliance_Point_Key";
    /// <summary>
    /// Points earned in the level in progress; UpdateBrilliancePointAfterPlayingANewLevel moves
    /// them into BrilliancePoint.
    /// </summary>
    public int PlayingGameBrilliancePoint {
        get { return PlayerPrefs.GetInt(playingGameBrilliancePointKey, 0); }
        set { PlayerPrefs.SetInt(playingGameBrilliancePointKey, value); }
    }
    #endregion



    #region Hint & Card
    public System.Action onHintCostMultiplyChange;
    public System.Action<long, long> onCountDownUpdateAction;

    [SerializeField]
    private float _hintCostMultiply = 1;
    public float HintCostMultiply
    {
        get
        {
            return _hintCostMultiply;
        }
        private set
        {
            _hintCostMultiply = value;
            if(onHintCostMultiplyChange != null)
            {
                onHintCostMultiplyChange();
            }
        }
    }
    /// <summary>
    /// CheckCountDown treats the presence of this key as a card still running; this class passes it
    /// to GUICountDown.GetSetGo and only ever deletes it itself.
    /// </summary>
    private const string HalfPriceCountDownKey = "count_down_for_half_price";
    void CountDownUpdateAction(long m, long s)
    {
        if(onCountDownUpdateAction != null)
        {
            onCountDownUpdateAction(m, s);
        } 
    }
    /// <summary>
    /// Holds the duration given to the last StartHalfPriceCountdown so the countdown can be
    /// restarted with it.
    /// </summary>
    private const string coundDownTimeKey = "cound_down_time";
    private GUICountDown _cardActiveCountDown;
    /// <summary>
    /// Created on first access as a component on this GameObject, with its tick and finish handlers
    /// hooked once at creation.
    /// </summary>
    public GUICountDown CardActiveCountDown
    {
        get
        {
            if(_cardActiveCountDown == null)
            {
                _cardActiveCountDown = base.gameObject.AddComponent<GUICountDown>();
                _cardActiveCountDown.UpdateAction += CountDownUpdateAction;
                _cardActiveCountDown.FinishCountDownAction += CardExpiredAction;
            }
            return _cardActiveCountDown;
        }
    }

    /// <summary>
    /// Restores full price and deletes both keys so CheckCountDown will not resume the card. It
    /// then destroys the component, so the next access to CardActiveCountDown builds a fresh one.
    /// </summary>
    private void CardExpiredAction()
    {
        HintCostMultiply = 1f;
        PlayerPrefs.DeleteKey(HalfPriceCountDownKey);
        PlayerPrefs.DeleteKey(coundDownTimeKey);
        Destroy(CardActiveCountDown);
    }

    /// <summary>
    /// Stores the duration, halves the hint cost, then starts the countdown under
    /// HalfPriceCountDownKey.
    /// </summary>
    public void StartHalfPriceCountdown(int duration)
    {
        PlayerPrefs.SetInt(coundDownTimeKey, duration);
        HintCostMultiply = 0.5f;
        CardActiveCountDown.GetSetGo(HalfPriceCountDownKey, duration);
    }

    /// <summary>
    /// Resumes a card from an earlier session by starting it again with the saved duration; 0 is
    /// passed if the duration key is missing.
    /// </summary>
    private void CheckCountDown()
    {
        if (PlayerPrefs.HasKey(HalfPriceCountDownKey))
        {
            int tmt = PlayerPrefs.GetInt(coundDownTimeKey, 0);
            StartHalfPriceCountdown(tmt);
        }
    }

    /// <summary>
    /// Base hint cost from the config; HintCostMultiply is not applied here.
    /// </summary>
    public static float priceForHint { get { return SingleInstance<GameConfig>.Instance.HintRequiredCoins; } }

    void Awake()
    {
        SingleInstance<GameData>.Instance = this;
    }

    /// <summary>
    /// CheckCountDown is delayed by one second rather than called directly.
    /// </summary>
    void Start()
    {
        SingleInstance<GUIEventHandler>.Instance.onRateCompleted += RateCompleted;
        Invoke("CheckCountDown", 1);
    }
    #endregion

    #region Play before
    /// <summary>
    /// True only while play_before is unset or 1 and the last played level is 1 or lower; assigning
    /// false records that play has started.
    /// </summary>
    public bool NeverPlayBefore
    {
        get
        {
            return PlayerPrefs.GetInt("play_before", 1) == 1 && LastPlayingLevelOrder <= 1;
        }
        set
        {
            PlayerPrefs.SetInt("play_before", value ? 1 : 0);
        }
    }
    #endregion

    #region Unlock leve & Last playing order
    public const string PassKey = "20202020";
    private const string currentUnlockLevelKey = "current_unlock_level";
    public System.Action onUnlockLevelChange;
    /// <summary>
    /// Writes are accepted only in 1..allLevelsData.Count; with 100 levels, 0 or 101 are ignored
    /// without error. A valid write also moves LastPlayingLevelOrder to the same value.
    /// </summary>
    public int UnlockLevel
    {
        get { return PlayerPrefs.GetInt(currentUnlockLevelKey, 1); }
        set
        {
            if (value > 0 && value <= SingleInstance<LevelData>.Instance.allLevelsData.Count)
            {
                PlayerPrefs.SetInt(currentUnlockLevelKey, value);
                PlayerPrefs.SetInt(lastPlayingLevelOrderKey, value);
                if(onUnlockLevelChange != null)
                {
                    onUnlockLevelChange();
                }
            }
        }
    }
    #endregion

    #region Brilliance
    public System.Action onBrilliancePointChange;
    private const string brilliancePointKey = "brilliance_point";
    /// <summary>
    /// Only UpdateBrilliancePoint writes through this setter; the static TrySetBrilliancePoint
    /// skips the change event.
    /// </summary>
    public int BrilliancePoint
    {
        get { return PlayerPrefs.GetInt(brilliancePointKey, 0); }
        private set
        {
            PlayerPrefs.SetInt(brilliancePointKey, value);
            if(onBrilliancePointChange != null)
            {
                onBrilliancePointChange();
            }
        }
    }

    public void UpdateBrilliancePoint(int increasement)
    {
        BrilliancePoint += increasement;
    }

    public static int TryGetBrilliancePoint() { return PlayerPrefs.GetInt(brilliancePointKey, 0); }

    public static void TrySetBrilliancePoint(int pt) { PlayerPrefs.SetInt(brilliancePointKey, pt); }

    /// <summary>
    /// The level's points are added before they are reset; reversing the order would add zero.
    /// Setting the combo to 0 adds nothing because only positive values score.
    /// </summary>
    public void UpdateBrilliancePointAfterPlayingANewLevel()
    {
        UpdateBrilliancePoint(PlayingGameBrilliancePoint);
        PlayingGameCombos = 0;
        PlayingGameBrilliancePoint = 0;
    }
    #endregion

    #region Coin & Money
    public System.Action onCoinBalanceChange;
    private const string playerCointKey = "player_own_coins";

    /// <summary>
    /// Reads 200 when the key has never been written. Each write raises onCoinBalanceChange and
    /// triggers a FacebookModel sync when that instance exists.
    /// </summary>
    public float CoinBalance
    {
        get { return PlayerPrefs.GetFloat(playerCointKey, 200f); }
        set
        {
            PlayerPrefs.SetFloat(playerCointKey, value);
            if(onCoinBalanceChange != null)
            {
                onCoinBalanceChange();
            }
            if(SingleInstance<FacebookModel>.Instance != null)
                SingleInstance<FacebookModel>.Instance.SynchronizeData();
        }
    }

    /// <summary>
    /// The cast truncates the stored float, so 12.7 coins reads as 12; the static setter skips both
    /// the event and the sync.
    /// </summary>
    public static int TryGetCoinBalance() { return (int)(PlayerPrefs.GetFloat(playerCointKey, 200f)); }

    public static void TrySetCoinBalance(int coinnum) { PlayerPrefs.SetFloat(playerCointKey, coinnum); }

    /// <summary>
    /// Subtracts without comparing against the balance, so any affordability check is up to the
    /// caller.
    /// </summary>
    public void SpendCoin(float cost)
    {
        CoinBalance -= cost;
    }

    public void GetCoin(float increase)
    {
        CoinBalance += increase;
    }

    public static string lastPlayingLevelOrderKey = "last_playing_order";
    /// <summary>
    /// Same range rule and same paired write as UnlockLevel, with the same change event.
    /// </summary>
    public int LastPlayingLevelOrder
    {
        get { return PlayerPrefs.GetInt(lastPlayingLevelOrderKey, 1); }
        set
        {
            if (value > 0 && value <= SingleInstance<LevelData>.Instance.allLevelsData.Count)
            {
                PlayerPrefs.SetInt(lastPlayingLevelOrderKey, value);
                PlayerPrefs.SetInt(currentUnlockLevelKey, value);
                if(onUnlockLevelChange != null)
                {
                    onUnlockLevelChange();
                }
            }
        }
    }

    public static int TryGetLastPlayingLevelOrder() { return PlayerPrefs.GetInt(lastPlayingLevelOrderKey, 1); }

    /// <summary>
    /// Writes both keys with no range check and no event.
    /// </summary>
    public static void TrySetLastPlayingLevelOrder(int level) {
        PlayerPrefs.SetInt(lastPlayingLevelOrderKey, level);
        PlayerPrefs.SetInt(currentUnlockLevelKey, level);
    }

    #endregion

    #region Words
    private const string unmatchLevelWordKey = "unmatched_level_word";
    public string UnMatchLevelWordString
    {
        get { return PlayerPrefs.GetString(unmatchLevelWordKey, string.Empty); }
        set { PlayerPrefs.SetString(unmatchLevelWordKey, value); }
    }

    private const string matchLevelWordKey = "matched_level_word";
    public string MatchLevelWordString
    {
        get { return PlayerPrefs.GetString(matchLevelWordKey, string.Empty); }
        set { PlayerPrefs.SetString(matchLevelWordKey, value); }
    }

    private const string bonusDictionaryWordKey = "bonus_Dictionary_Word";
    public string BonusDictionaryWordString
    {
        get { return PlayerPrefs.GetString(bonusDictionaryWordKey, string.Empty); }
        set { PlayerPrefs.SetString(bonusDictionaryWordKey, value); }
    }

    /// <summary>
    /// Joins with commas and no trailing comma: ["cat","dog"] gives "cat,dog", and an empty list
    /// gives an empty string. A word that contains a comma splits into two words when read back by
    /// stringToList.
    /// </summary>
    public static string arrayToString(List<string> list)
    {
        if (list.Count == 0)
            return string.Empty;

        StringBuilder result = new StringBuilder();
        for (int i = 0; i < list.Count - 1; i++)
        {
            result.Append(list[i]);
            result.Append(",");
        }
        result.Append(list[list.Count - 1]);
        return result.ToString();
    }

    /// <summary>
    /// Reverses arrayToString: "cat,dog" gives two items, "cat" gives one and an empty string gives
    /// none. Split keeps empty pieces, so "cat,,dog" gives three items; a null argument throws on
    /// Equals.
    /// </summary>
    public static List<string> stringToList(string str)
    {
        List<string> list = new List<string>();
        if (str.Equals(string.Empty) || str.Equals(""))
            return list;

        if (!str.Contains(","))
        {
            list.Add(str);
            return list;
        }

        string[] ss = str.Split(',');

        for (int i = 0; i < ss.Length; i++)
        {
            list.Add(ss[i]);
        }

        return list;
    }

    /// <summary>
    /// Clears matched words together with the saved hint word and index, so no hint carries into
    /// the next level; unmatched and bonus words are left alone.
    /// </summary>
    public void ResetMatchedWord()
    {
        PlayerPrefs.DeleteKey(matchLevelWordKey);
        PlayerPrefs.DeleteKey(HintWordSaveKey);
        PlayerPrefs.DeleteKey(HintWordIndexSaveKey);
    }

    public void ResetDictionaryBonus()
    {
        PlayerPrefs.DeleteKey(bonusDictionaryWordKey);
    }

    public static void TryResetMatchedWord()
    {
        PlayerPrefs.DeleteKey(matchLevelWordKey);
        PlayerPrefs.DeleteKey(HintWordSaveKey);
        PlayerPrefs.DeleteKey(HintWordIndexSaveKey);
    }

    public static void TryResetDictionaryBonus()
    {
        PlayerPrefs.DeleteKey(bonusDictionaryWordKey);
    }

    public const string HintWordSaveKey = "save_hint_word";
    public const string HintWordIndexSaveKey = "hint_word_index";
    #endregion

    #region Rate
    private const string rateFlagKey = "did_rate_flag";
    /// <summary>
    /// Stored as 1 or 0; only RateCompleted sets it, through the rate event hooked in Start.
    /// </summary>
    public bool isRated { get { return PlayerPrefs.GetInt(rateFlagKey, 0) == 1; } private set { PlayerPrefs.SetInt(rateFlagKey, value == true ? 1 : 0); } }

    public void RateCompleted()
    {
        isRated = true;
    }
    #endregion

    #region IAP Count
    /// <summary>
    /// IAPCount and RealIAPCount are separate keys with identical accessors; nothing here keeps
    /// them in step.
    /// </summary>
    public int IAPCount
    {
        get { return PlayerPrefs.GetInt("player_iap_count", 0); }
        set { PlayerPrefs.SetInt("player_iap_count", value); }
    }

    public static int TryGetIAPCount() { return PlayerPrefs.GetInt("player_iap_count", 0); }

    public static void TrySetIAPCount(int icnt) { PlayerPrefs.SetInt("player_iap_count", icnt); }

    public int RealIAPCount
    {
        get { return PlayerPrefs.GetInt("real_player_iap_count", 0); }
        set { PlayerPrefs.SetInt("real_player_iap_count", value); }
    }

    public static int TryGetRealIAPCount() { return PlayerPrefs.GetInt("real_player_iap_count", 0); }

    public static void TrySetRealIAPCount(int icnt) { PlayerPrefs.SetInt("real_player_iap_count", icnt); }
    #endregion

    #region Hint times
    public int HintTimes
    {
        get { return PlayerPrefs.GetInt("player_Hint_time", 0); }
        set { PlayerPrefs.SetInt("player_Hint_time", value); }
    }

    public void OnHintSuccess()
    {
        HintTimes ++;
    }
    #endregion

    #region fulladcnt
    public static string REPORT_FULLAD_CNT_KEY = "report_fullad_cnt";
    public static string REPORT_VIDEOAD_CNT_KEY = "report_videoad_cnt";
    public static int GetFulladCnt()
    {
        return PlayerPrefs.GetInt(REPORT_FULLAD_CNT_KEY, 0);        
    }

    /// <summary>
    /// Read, add, write, then Save, so the counter reaches disk at once instead of at the next
    /// automatic save.
    /// </summary>
    public static void AddFulladCnt(int addvalue)
    {
        var cnt = PlayerPrefs.GetInt(REPORT_FULLAD_CNT_KEY, 0);
        cnt += addvalue;
        PlayerPrefs.SetInt(REPORT_FULLAD_CNT_KEY, cnt);
        PlayerPrefs.Save();
    }

    public static int GetVideoadCnt()
    {
        return PlayerPrefs.GetInt(REPORT_VIDEOAD_CNT_KEY, 0);
    }

    public static void AddVideoadCnt(int addvalue)
    {
        var cnt = PlayerPrefs.GetInt(REPORT_VIDEOAD_CNT_KEY, 0);
        cnt += addvalue;
        PlayerPrefs.SetInt(REPORT_VIDEOAD_CNT_KEY, cnt);
        PlayerPrefs.Save();
    }
    #endregion

    #region Language


    /// <summary>
    /// Static text slots, null until assigned.
    /// </summary>
    public static string language_play;
    public static string language_level_x;
    public static string language_comming_soon;

    public static string language_daily_reward;
    public static string language_pick_your_gift;
    public static string language_congratulation;
    public static string language_collect;
    public static string language_brilliance;

    public static string language_settings;
    public static string language_music;
    public static string language_sound;
    public static string language_notifications;
    public static string language_privacy_policy;
    public static string language_contact_us;
    public static string language_support;
    public static string language_not_delete;

    public static string language_shop;
    public static string language_remove_ads;
    public static string language_more;
    public static string language_hot;
    public static string language_best;

    public static string language_video_coins;
    public static string language_watch;
    public static string language_first_word_1;
    public static string language_first_word_2;
    public static string language_next;

    public static string language_notification1;
    public static string language_notification2;
    public static string language_notification3;

    public static string language_chapter_complete;
    public static string language_collect_x;

    public static string language_bonus_words_title;
    public static string language_bonus_words_content;
    public static string language_wrong_word_length;
    public static string language_bonus_found_guide;
    public static string language_got_it;
    public static string language_bonus_word_already_found;

    public static string language_rate_content;
    public static string language_rate_us;
    public static string language_sale;
    public static string language_first_word;
    public static string language_second_word;
    public static string language_need_more_coins;
    #endregion

    #region Game openCnt
    static readonly string KEY_DEVICE_ID = "CommonUtils_deviceId";
    /// <summary>
    /// Returns the cached id when it is longer than ten characters. Otherwise it builds "Guest_"
    /// plus a UUID, caches it in PlayerPrefs and returns it.
    /// </summary>
    public static string GetDeviceId()
    {
        var deviceid = string.Empty;
        if(PlayerPrefs.HasKey(KEY_DEVICE_ID))
        {
            deviceid = PlayerPrefs.GetString(KEY_DEVICE_ID, string.Empty);
            if(deviceid.Length > 10)
            {
                return deviceid;
            }
        }
        var androidClazz = new AndroidJavaClass("android.os.Build");

        // A digit string of "35" followed by each Build field's length mod 10; a BOARD value of 12
        // characters adds the digit 2.
        var tmpPForUUID = "35"
          + androidClazz.GetStatic<string>("BOARD").Length % 10
          + androidClazz.GetStatic<string>("BRAND").Length % 10
          + androidClazz.GetStatic<string>("CPU_ABI").Length % 10
          + androidClazz.GetStatic<string>("DEVICE").Length % 10
          + androidClazz.GetStatic<string>("MANUFACTURER").Length % 10
          + androidClazz.GetStatic<string>("MODEL").Length % 10
          + androidClazz.GetStatic<string>("PRODUCT").Length % 10;

        string serial = string.Empty;

        // A failed SERIAL read leaves an empty serial, which sends the method to the random UUID
        // branch.
        try
        {
            serial = androidClazz.GetStatic<string>("SERIAL");
        }
        catch (System.Exception e)
        {
            serial = string.Empty;
        }

        // A serial shorter than ten characters is treated as unusable, the same as a missing one.
        bool useSerial = true;
        if (string.IsNullOrEmpty(serial))
        {
            useSerial = false;
        }
        else if (serial.Length < 10)
        {
            useSerial = false;
        }

        if (useSerial)
        {
            // The UUID's two longs are the hash codes of the digit string and of the serial.
            AndroidJavaObject uuid = new AndroidJavaObject("java.util.UUID", (long)tmpPForUUID.GetHashCode(), (long)serial.GetHashCode());
            deviceid = "Guest_" + uuid.Call<string>("toString");
        }
        else
        {
            // The random UUID stays fixed only through the PlayerPrefs cache written below.
            AndroidJavaClass uuidClass = new AndroidJavaClass("java.util.UUID");
            AndroidJavaObject uuid1 = uuidClass.CallStatic <AndroidJavaObject>("randomUUID");
            deviceid = "Guest_" + uuid1.Call<string>("toString");
        }
        PlayerPrefs.SetString(KEY_DEVICE_ID, deviceid);
        return deviceid;
    }

    static string GAME_OPEN_COUNT = "CommonDataManager_GameOpenCount";
    /// <summary>
    /// Starts at 0 and grows only through AddGameOpenCount; GameConfig treats a count of 1 or less
    /// as the first open.
    /// </summary>
    public static int GetGameOpenCount()
    {
        return PlayerPrefs.GetInt(GAME_OPEN_COUNT, 0);
    }

    public static void AddGameOpenCount()
    {
        PlayerPrefs.SetInt(GAME_OPEN_COUNT, GetGameOpenCount() + 1);
    }
    #endregion

    #region Country Code
    /// <summary>
    /// Asks the Android telephony service for the network country ISO code; the result may be null
    /// or empty, which GameConfig.TryDownloadCountryCode declines to store.
    /// </summary>
    public static string GetISOCountryCode()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass jcContext = new AndroidJavaClass("android.content.Context");
        AndroidJavaObject systemService = jo.Call<AndroidJavaObject>("getSystemService", jcContext.GetStatic<string>("TELEPHONY_SERVICE"));

        string countryCode = systemService.Call<string>("getNetworkCountryIso");
        return countryCode;
    }
    #endregion
}
