/*
 * Decides when banner, interstitial and rewarded ads may appear, and hands the actual display to
 * AdManager. A stored opt-out flag blocks banners and interstitials. Banners also wait for the
 * unlocked level to pass a configured threshold. Interstitials are further gated by level spacing
 * and a minimum time gap, both kept in PlayerPrefs. Each interstitial that is shown records the
 * current time and level, and the next ShouldShowInterstitalAD check compares against them.
 */
using UnityEngine; 
using GUI.DevPackage;
using System;

public class AdController : SingleInstance<AdController>
{
    /// <summary>
    /// Limits the banner request to once per component lifetime, even though TryShowBannerAd runs
    /// on a timer and on every unlock-level change.
    /// </summary>
    bool didShowBannerAd;

	public bool DontShowADEveryAgain
	{
		get { return PlayerPrefs.GetInt ("DontShowADEveryAgain", 0) == 1;}
		// Only true is acted on, so assigning false leaves the stored flag untouched. Setting true
		// also notifies the GUI and removes any banner already on screen.
		set {
			if (value) {
				PlayerPrefs.SetInt ("DontShowADEveryAgain", 1);
				SingleInstance<GUIEventHandler>.Instance.UserBuyRemoveAd ();
				SingleInstance<AdManager>.Instance.RemoveBannerAd ();
			}
		}
	}

    /// <summary>
    /// Writes the same opt-out key as the property setter but skips the GUI notification and the
    /// banner removal; false is ignored.
    /// </summary>
    public static void TrySetDontShowADEveryAgain(bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt("DontShowADEveryAgain", 1);
        }
    }

	void Awake()
	{
		Instance = this;
	}
	void Start()
    {
        // Tries the banner 3 seconds after start and again on each unlock-level change, so a
        // player who crosses the threshold mid-session still gets it.
        Invoke("TryShowBannerAd", 3f);
		SingleInstance<GameData>.Instance.onUnlockLevelChange += TryShowBannerAd;
	}
    
	public bool ShouldShowBannerAD
	{
		get{
            if (DontShowADEveryAgain)
            {
                return false;
            }
			// The comparison is strictly greater: with afterLevel 3 the banner appears from unlock
			// level 4.
			return SingleInstance<GameData>.Instance.UnlockLevel > SingleInstance<GameConfig>.Instance.BannerAds.afterLevel;
		}
	}

	public void ResetBannerPosition ()
	{
		if (ShouldShowBannerAD) 
		{
			SingleInstance<AdManager>.Instance.TryResetBannerPosition();
		}
	}

    public void TryShowBannerAd()
    {
        if (ShouldShowBannerAD)
        {
            if (didShowBannerAd)
            {
                return;
            }
            didShowBannerAd = true;
            SingleInstance<GUIEventHandler>.Instance.BannerADAboutToShow();
            SingleInstance<AdManager>.Instance.TryDisplayBannerAd();
        }
    }

	DateTime lastShowInterstitalTime{
        get{
            // Falls back to the current time when nothing is stored; ShouldShowInterstitalAD
            // checks HasKey before it relies on this value.
            return GUIPlayerPrefs.GetDate(lastShowInterstitalTimeKey, DateTime.Now);
        }
        set{
            GUIPlayerPrefs.SetDate(lastShowInterstitalTimeKey, value);
        }
	}

    const string lastShowInterstitalTimeKey = "last_Show_Interstital_Time_Key";

    int lastShowInterstitalLevel
    {
        get
        {
            // Defaults to 1 when no interstitial has been recorded.
            return PlayerPrefs.GetInt(lastShowInterstitalLevelKey, 1);
        }
        set
        {
            PlayerPrefs.SetInt(lastShowInterstitalLevelKey, value);
        }
    }

    const string lastShowInterstitalLevelKey = "last_Show_Interstital_level_Key";

    public bool ShouldShowInterstitalAD
	{
		get{
            if (DontShowADEveryAgain)
            {
                Debug.Log("ShouldShowInterstitalAD:DontShowADEveryAgain");
                return false;
            }
            if (SingleInstance<GameData>.Instance.UnlockLevel < SingleInstance<GameConfig>.Instance.FullAds.afterLevel)
            {
                Debug.Log("ShouldShowInterstitalAD:afterLevel");
                return false;
            }

            // Level spacing applies only while the last played level is below afterleveleveryone.
            // Example: with everyLevel 2 and the last ad at level 5, level 6 gives a gap of 1 and
            // is blocked, while level 7 gives a gap of 2 and passes.
            if (SingleInstance<GameData>.Instance.LastPlayingLevelOrder < SingleInstance<GameConfig>.Instance.FullAds.afterleveleveryone && SingleInstance<GameData>.Instance.LastPlayingLevelOrder - lastShowInterstitalLevel < SingleInstance<GameConfig>.Instance.FullAds.everyLevel)
            {
                Debug.Log("ShouldShowInterstitalAD:every2");
                return false;
            }

            // With no stored time the time gate is skipped and the ad is allowed. Otherwise, with
            // timeRestrict 60, an ad shown 45 seconds ago blocks this one.
            if (PlayerPrefs.HasKey(lastShowInterstitalTimeKey))
            {
                var p = DateTime.Now - lastShowInterstitalTime;
                if (p.TotalSeconds < SingleInstance<GameConfig>.Instance.FullAds.timeRestrict)
                {
                    Debug.Log("ShouldShowInterstitalAD:time-" + p.TotalSeconds + "-" + SingleInstance<GameConfig>.Instance.FullAds.timeRestrict);
                    return false;
                }
            }
            else
            {
                return true;
            }
            return true;
		}
	}

	public void TryShowPauseAD()
	{
        // Skips the level and time gates of ShouldShowInterstitalAD but still records time and
        // level, so a pause ad also resets the spacing for the next regular interstitial.
        if (this.DontShowADEveryAgain)
        {
            return;
        }
        if (SingleInstance<AdManager>.Instance.isInterstitialADReady())
        {
            this.lastShowInterstitalTime = DateTime.Now;
            this.lastShowInterstitalLevel = SingleInstance<GameData>.Instance.LastPlayingLevelOrder;
            SingleInstance<AdManager>.Instance.showInterstitialAd();
        }
    }

    public void TryShowInterstitalAD()
    {
        if (!this.ShouldShowInterstitalAD)
        {
            return;
        }

        Debug.Log("TryShowInterstitalAD:before");
		if (SingleInstance<AdManager>.Instance.isInterstitialADReady()) 
		{
            Debug.Log("TryShowInterstitalAD:ready");

			// Time and level are stored only when an ad is actually ready, so an attempt with
			// nothing loaded does not push back the next one.
			this.lastShowInterstitalTime = DateTime.Now;
            this.lastShowInterstitalLevel = SingleInstance<GameData>.Instance.LastPlayingLevelOrder;
			SingleInstance<AdManager>.Instance.showInterstitialAd();
		}
	}

    public bool rewardVideoReady
    {
        get
        {
            return SingleInstance<AdManager>.Instance.isRewardADReady();
        }
    }

	public void TryShowRewardVideo()
	{
		// Does nothing when no rewarded ad is loaded.
		if (rewardVideoReady) 
		{
			SingleInstance<AdManager>.Instance.showRewardAd ();
		}
	}
}
