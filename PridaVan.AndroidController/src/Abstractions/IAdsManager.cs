/*
 * Contract for rewarded ads: RequestNewAd loads an ad, and ShowAd plays it, returning whether it
 * did. Events report loading, failure, opening, closing and the earned reward.
 */
using System;
using Android.Content;
using PridaVan.AndroidController.BusinessLogic.Events;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IAdsManager
    {
        void Init(Context context);

        bool ShowAd();

        void RequestNewAd();

        event EventHandler OnAdLoadedEvent;

        event EventHandler OnAdFailedToLoadEvent;

        event EventHandler OnAdOpenEvent;

        event EventHandler OnAdCloseEvent;

        event EventHandler<RewardEventArgs> OnAdRewardEvent;

        bool AdIsReady { get; }
    }
}
