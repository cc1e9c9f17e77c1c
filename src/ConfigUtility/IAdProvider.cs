/*
 * Declares the event contracts for reward video, banner and interstitial ad listeners, plus an
 * event-args type that carries an ad's source and id.
 */
using System;

namespace ConfigUtility
{
    /// <summary>
    /// RewardVideoAdListener.onShow raises its event with this type typed as EventArgs, so handlers
    /// must cast it to read Source and Id.
    /// </summary>
    public class AdLoadedEventArgs : EventArgs
    {
        public string Source { get; set; }
        public string Id { get; set; }
    }

    public interface IRewardVideoAdListener {
        event EventHandler<EventArgs> OnSuccess;
        event EventHandler<EventArgs> OnFailure;
        event EventHandler<EventArgs> OnShow;
        event EventHandler<EventArgs> OnFinishWithReward;
        event EventHandler<EventArgs> OnClick;
        event EventHandler<EventArgs> OnDismiss;
    }

    /// <summary>
    /// Banner listeners expose only load success, load failure and click events.
    /// </summary>
    public interface IBannerAdListener {
        event EventHandler<EventArgs> OnSuccess;
        event EventHandler<EventArgs> OnFailure;
        event EventHandler<EventArgs> OnClick;
    }

    public interface IInterstitialAdListener {
        event EventHandler<EventArgs> OnSuccess;
        event EventHandler<EventArgs> OnFailure;
        event EventHandler<EventArgs> OnShow;
        event EventHandler<EventArgs> OnClick;
        event EventHandler<EventArgs> OnDismiss;
    }
}
