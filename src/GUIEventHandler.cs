/*
 * Relays app-wide events such as ad, rating and purchase outcomes. Listeners attach to the public
 * Action fields, and any code raises an event by calling the matching method. Awake registers this
 * component as the shared instance, so subscribers and raisers reach the same object through
 * SingleInstance<GUIEventHandler>.Instance.
 */
using UnityEngine;

/// <summary>
/// This class handles the scene cross gui event.
/// </summary>
/// 
public class GUIEventHandler : SingleInstance<GUIEventHandler>
{
    /// <summary>
    /// These are plain public delegates, so subscribers must add with += and remove with -=;
    /// assigning with = replaces every other listener.
    /// </summary>
    public System.Action onFinishSeriesAtChapterSelectPage; //when everything in series is done and change to next serires
    public System.Action onEnterPlayGameView;
    public System.Action onFeedbackCompleted;
    public System.Action onRewardVideoCompleted;
    public System.Action onRewardVideoInterrupted;
    public System.Action onInterstitialCompleted;
    public System.Action onRateViewDisplay;
    public System.Action onRateCompleted;
    public System.Action onBannerADAboutToShow;
    public System.Action onUserBuyRemoveAd;

    public System.Action testOnAdHeightChange;

    private void Awake()
    {
        SingleInstance<GUIEventHandler>.Instance = this;
    }

    public void FinishSeriesAtChapterSelectPage()
    {
        // The null check is needed because invoking an Action with no subscribers throws
        // NullReferenceException. Listeners run synchronously, in the order they were added.
        if (onFinishSeriesAtChapterSelectPage != null)
        {
            onFinishSeriesAtChapterSelectPage();
        }
    }

    public void EnterPlayGameView()
    {
        if (onEnterPlayGameView != null)
        {
            onEnterPlayGameView();
        }

    }

    public void FeedbackCompleted()
    {
        if (onFeedbackCompleted != null)
        {
            onFeedbackCompleted();
        }
    }

    public void RewardVideoCompleted()
    {
        if (onRewardVideoCompleted != null)
        {
            onRewardVideoCompleted();
        }
    }

    public void RewardVideoInterrupted()
    {
        if (onRewardVideoInterrupted != null)
        {
            onRewardVideoInterrupted();
        }
    }

    public void InterstitialCompleted()
    {
        if (onInterstitialCompleted != null)
        {
            onInterstitialCompleted();
        }
    }

    public void DisplayRateView()
    {
        if (onRateViewDisplay != null)
        {
            onRateViewDisplay();
        }
    }

    public void RateCompleted()
    {
        if (onRateCompleted != null)
        {
            onRateCompleted();
        }
    }

    public void BannerADAboutToShow()
    {
        if (onBannerADAboutToShow != null)
        {
            onBannerADAboutToShow();
        }
    }

    public void UserBuyRemoveAd()
    {
        if (onUserBuyRemoveAd != null)
        {
            onUserBuyRemoveAd();
        }
    }

    public void TestAdHeightChange()
    {
        if (testOnAdHeightChange != null)
        {
            testOnAdHeightChange();
        }
    }
}
