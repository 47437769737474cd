/*
 * Adapts the ad SDK's rewarded-ad load callback to two delegates, one for a successful load and
 * one taking the SDK's error code on failure. A null delegate is skipped.
 */
using System;
using Android.Gms.Ads.Rewarded;

namespace PridaVan.AndroidController.BusinessLogic.Ads
{
    internal class RewardedAdListenerWrapper : RewardedAdLoadCallback
    {
        private readonly Action onRewardedAdLoaded;
        private readonly Action<int> onRewardedAdFailedToLoad;

        public RewardedAdListenerWrapper(Action onRewardedAdLoaded, Action<int> onRewardedAdFailedToLoad)
        {
            this.onRewardedAdLoaded = onRewardedAdLoaded;
            this.onRewardedAdFailedToLoad = onRewardedAdFailedToLoad;
        }

        public override void OnRewardedAdLoaded()
        {
            onRewardedAdLoaded?.Invoke();
        }

        public override void OnRewardedAdFailedToLoad(int errorCode)
        {
            onRewardedAdFailedToLoad?.Invoke(errorCode);
        }
    }
}
