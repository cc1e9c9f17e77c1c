/*
 * Turns callbacks from an Android Java listener interface into C# events: Unity's AndroidJavaProxy
 * sends calls on the Java interface to the same-named methods here, and each method raises its
 * matching event when it has subscribers.
 */
using System;
using UnityEngine;

namespace ConfigUtility {
    public class RewardVideoAdListener : AndroidJavaProxy, IRewardVideoAdListener {

        public event EventHandler<EventArgs> OnSuccess;
        public event EventHandler<EventArgs> OnFailure;
        public event EventHandler<EventArgs> OnShow;
        public event EventHandler<EventArgs> OnFinishWithReward;
        public event EventHandler<EventArgs> OnClick;
        public event EventHandler<EventArgs> OnDismiss;

        /// <summary>
        /// The string names the Java interface this proxy implements, and Java-side calls are
        /// matched to methods here by name.
        /// </summary>
        public RewardVideoAdListener() : base("com.utility.ad.rewarded.RewardedAdListener") { }

        public void onSuccess(AndroidJavaObject interstitialAd) {
            Debug.Log("reward ad loaded");
            // An event is null until a handler subscribes, so this check avoids a
            // NullReferenceException when Java reports before anyone listens.
            if (OnSuccess != null) {
                OnSuccess(this, EventArgs.Empty);
            }
        }

        public void onFailure(AndroidJavaObject interstitialAd) {
            Debug.Log("reward ad failed to load");
            if (OnFailure != null) {
                OnFailure(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only onShow passes data: an AdLoadedEventArgs with the source and id strings, typed as
        /// EventArgs, so handlers must cast it to read them.
        /// </summary>
        public void onShow(AndroidJavaObject interstitialAd, string source, string id) {

            if (OnShow != null) {

                OnShow(this, new AdLoadedEventArgs {
                    Source = source,
                    Id = id
                });
            }
        }

        void onFinishWithReward(AndroidJavaObject interstitialAd) {
            if (OnFinishWithReward != null) {
                OnFinishWithReward(this, EventArgs.Empty);
            }
        }

        void onClick(AndroidJavaObject interstitialAd) {
            if (OnClick != null) {
                OnClick(this, EventArgs.Empty);
            }
        }

        public void onDismiss(AndroidJavaObject interstitialAd) {
            if (OnDismiss != null) {
                OnDismiss(this, EventArgs.Empty);
            }
        }
    }
}
