/*
 * Receives interstitial callbacks from Java by implementing the Java listener interface through
 * AndroidJavaProxy, and re-raises each callback as a C# event. ConfigUtilityClient passes an
 * instance to the interstitial's load call. Each handler raises its event only when the event has
 * subscribers.
 */
using UnityEngine;
using System;

namespace ConfigUtility
{
    public class InterstitialAdListener : AndroidJavaProxy, IInterstitialAdListener
    {
        public InterstitialAdListener() : base("com.utility.ad.interstitial.InterstitialAdListener")
        {

        }
        public event EventHandler<EventArgs> OnSuccess;
        public event EventHandler<EventArgs> OnFailure;
        public event EventHandler<EventArgs> OnShow ;
        public event EventHandler<EventArgs> OnClick ;
        public event EventHandler<EventArgs> OnDismiss ;
        public void onSuccess(AndroidJavaObject interstitialAd)
        {
            Debug.Log("inter ad loaded");
            if (OnSuccess != null)
            {
                OnSuccess(this, EventArgs.Empty);
            }
        }
        public void onFailure(AndroidJavaObject interstitialAd)
        {
            Debug.Log("inter ad failed to load");
            if (OnFailure != null)
            {
                OnFailure(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Unlike the other events, which pass EventArgs.Empty, this one passes AdLoadedEventArgs
        /// carrying the source and id. A subscriber must cast the args to read those values.
        /// </summary>
        public void onShow(AndroidJavaObject interstitialAd, string source, string id)
        {
            if (OnShow != null)
            {
                AdLoadedEventArgs e = new AdLoadedEventArgs();
                e.Source = source;
                e.Id = id;
                OnShow(this, e);
            }
        }
        void onClick(AndroidJavaObject interstitialAd)
        {
            if (OnClick != null)
            {
                OnClick(this, EventArgs.Empty);
            }
        }
        public void onDismiss(AndroidJavaObject interstitialAd)
        {
            if (OnDismiss != null)
            {
                OnDismiss(this, EventArgs.Empty);
            }
        }
    }
}
