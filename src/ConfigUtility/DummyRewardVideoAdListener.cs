/*
 * Implements the reward-video listener contract, including OnFinishWithReward, with events this
 * class never raises, so handlers can subscribe but are never called.
 */
using System;
using UnityEngine;

namespace ConfigUtility
{
    public class DummyRewardVideoAdListener : IRewardVideoAdListener
    {
        public event EventHandler<EventArgs> OnSuccess;

        public event EventHandler<EventArgs> OnFailure;

        public event EventHandler<EventArgs> OnShow;

        public event EventHandler<EventArgs> OnFinishWithReward;

        public event EventHandler<EventArgs> OnClick;

        public event EventHandler<EventArgs> OnDismiss;
    }
}
