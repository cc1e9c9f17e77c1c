/*
 * Abstract contract for an ad client: subclasses implement setup, orientation updates, and loading
 * and showing of banner, interstitial and reward-video ads. The three listener fields hold the
 * objects whose events report ad outcomes. Each boolean query has a coroutine counterpart
 * returning IEnumerator that hands its answer to a callback instead of returning it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ConfigUtility;

namespace ConfigUtility
{

    public abstract class IConfigUtilityClient
    {

        /// <summary>
        /// These public fields are null until a subclass or caller assigns them, so subscribing to
        /// their events first needs an assigned listener.
        /// </summary>
        public IBannerAdListener bannerListener;
        public IInterstitialAdListener interadListener;
        public IRewardVideoAdListener rewardListener;

        public abstract void initialize();

        public abstract void UpdateOrientation(int targetOri);

        // banner
        public abstract void ShowBanner(int placeid,BannerPosition pos);

        public abstract void SetBannerVisibility(bool show);

        public abstract void SetBannerVisibility(bool show, bool autopause);

        public abstract void SetPreferedBannerSize(BannerSize size);

        public abstract void ForceUpdateBannerPosition(BannerPosition pos);

		public abstract bool IsBannerLoaded();

        /// <summary>
        /// Run as a Unity coroutine; the result reaches the caller only through the callback.
        /// </summary>
        public abstract IEnumerator IsBannerLoadedCo(System.Action<bool> callback);

        // interstitial
        public abstract void LoadInterstitial();

        public abstract bool IsInterstitialLoaded(int placeid);

        public abstract IEnumerator IsInterstitialLoadedCo(int placeid,System.Action<bool> callback);

        public abstract bool ShowInterstitial(int plaiceid);

        public abstract IEnumerator ShowInterstitialCo(int plaiceid,System.Action<bool> callback);

        // reward 
        public abstract void LoadRewardVideo();

        public abstract bool IsRewardLoaded();

        public abstract IEnumerator IsRewardLoadedCo(System.Action<bool> callback);
        
        public abstract bool ShowRewardAd();

		public abstract IEnumerator ShowRewardAdCo(System.Action<bool> callback);

        public abstract void CleanUp();
    }

}
