/*
 * Loads and shows one rewarded video ad at a time and turns SDK callbacks into its own events.
 * RequestNewAd builds and loads a new ad unless one is already loaded or being shown, and a
 * successful load sets AdIsReady. ShowAd sets the running flag and clears AdIsReady. Closing the
 * ad, or its failure to show, clears the running flag, after which a new request can go ahead.
 * Rewards are forwarded with the SDK's amount, and ConnectionTimeManager counts each one as a
 * watched ad.
 */
using System;
using Android.Content;
using Android.Gms.Ads;
using Android.Gms.Ads.Rewarded;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic.Events;
using PridaVan.AndroidController.Constants;
using PridaVan.Common;
using Plugin.CurrentActivity;

namespace PridaVan.AndroidController.BusinessLogic.Ads
{
    internal class RewardedVideoAdManager : IAdsManager
    {
        private readonly IEventRaiser _eventRaiser;
        private readonly ILogger _logger;
        private RewardedAd _ad;
        /// <summary>
        /// Set from ShowAd until the closed or failed-to-show callback; while set, it blocks both new
        /// requests and a second show.
        /// </summary>
        private bool _currentAddIsRunning;

        public bool AdIsReady { get; private set; }

        public event EventHandler OnAdLoadedEvent;
        public event EventHandler OnAdFailedToLoadEvent;
        public event EventHandler OnAdOpenEvent;
        public event EventHandler OnAdCloseEvent;
        public event EventHandler<RewardEventArgs> OnAdRewardEvent;
        
        public RewardedVideoAdManager(IEventRaiser eventRaiser, ILogger logger)
        {
            _eventRaiser = eventRaiser;
            _logger = logger;
        }

        public void Init(Context context)
        {
            MobileAds.Initialize(context);
        }

        public void RequestNewAd()
        {
            // AdIsReady turns false only in ShowAd, so an ad that is loaded but not yet shown is
            // kept and not replaced.
            if (AdIsReady || _currentAddIsRunning) return;
            
            _ad = new RewardedAd(CrossCurrentActivity.Current.Activity, AdsConstants.Mivavik10minRewardAdd);

            var adRequest = new AdRequest.Builder().Build();

            _ad.LoadAd(adRequest, new RewardedAdListenerWrapper(OnAddLoaded, OnAddFailedToLoad));
        }

        public bool ShowAd()
        {
            if (!_ad.IsLoaded || _currentAddIsRunning) return false;

            _currentAddIsRunning = true;

            _ad.Show(CrossCurrentActivity.Current.Activity, new RewardedAdCallbackWrapper(
                () => OnAdOpenEvent?.Invoke(this, null),
                OnAddClosed,
                OnAddFailedToLoad, 
                OnUserEarnedReward));

            // Cleared as soon as Show is called, not when the ad closes; until it closes,
            // _currentAddIsRunning still blocks RequestNewAd.
            AdIsReady = false;

            return true;
        }

        private void OnAddLoaded()
        {
            AdIsReady = true;
            _eventRaiser.SafeRaiseEvents(OnAdLoadedEvent, nameof(OnAdLoadedEvent), this);
        }
        
       private void OnAddFailedToLoad(int errorCode)
        {
            // Used for both load and show failures. A show failure ends the running ad as a close
            // does (RequestNewAd starts no load while an ad runs); then the code is logged and the
            // event raised.
            _currentAddIsRunning = false;
            _logger.Warning($"Can't load add, err {errorCode}");
            _eventRaiser.SafeRaiseEvents(OnAdFailedToLoadEvent, nameof(OnAdFailedToLoadEvent), this);
        }

       private void OnAddClosed()
       {
           _currentAddIsRunning = false;
            _eventRaiser.SafeRaiseEvents(OnAdCloseEvent, nameof(OnAdCloseEvent), this);
       }

       private void OnUserEarnedReward(IRewardItem reward)
       {
           _eventRaiser.SafeRaiseEvents(OnAdRewardEvent, nameof(OnAdRewardEvent), this, new RewardEventArgs(reward.Amount));
       }
    }
}
