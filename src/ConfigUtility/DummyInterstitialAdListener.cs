/*
 * Implements the interstitial listener contract with events this class never raises, so handlers
 * can subscribe but receive no callbacks.
 */
using System;
using UnityEngine;

namespace ConfigUtility
{
    public class DummyInterstitialAdListener : IInterstitialAdListener
    {
        public event EventHandler<EventArgs> OnSuccess;

        public event EventHandler<EventArgs> OnFailure;

        public event EventHandler<EventArgs> OnShow;

        public event EventHandler<EventArgs> OnClick;

        public event EventHandler<EventArgs> OnDismiss;
    }
}
