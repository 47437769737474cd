/*
 * Adapts the ad SDK's abstract rewarded-ad display callback to four delegates, calling each only
 * if it is not null. The SDK's show-failure callback is routed to the delegate passed as the
 * failed-to-load action. RewardedVideoAdManager therefore handles a failed show with the same
 * method it uses for a failed load.
 */
using System;
using Android.Gms.Ads.Rewarded;

namespace PridaVan.AndroidController.BusinessLogic.Ads
{
    internal class RewardedAdCallbackWrapper : RewardedAdCallback
    {
        private readonly Action _onRewardedAdOpen;
        private readonly Action _onRewardedAdClose;
        private readonly Action<int> _onRewardedAdFailedToLoad;
        private readonly Action<IRewardItem> _onUserEarnedReward;

        public RewardedAdCallbackWrapper(Action onRewardedAdOpen, Action onRewardedAdClose, Action<int> onRewardedAdFailedToLoad, Action<IRewardItem> onUserEarnedReward)
        {
            _onRewardedAdOpen = onRewardedAdOpen;
            _onRewardedAdClose = onRewardedAdClose;
            _onRewardedAdFailedToLoad = onRewardedAdFailedToLoad;
            _onUserEarnedReward = onUserEarnedReward;
        }

        public override void OnRewardedAdOpened()
        {
            _onRewardedAdOpen?.Invoke();
        }

        public override void OnRewardedAdClosed()
        {
            _onRewardedAdClose?.Invoke();
        }

        /// <summary>
        /// The SDK's error code is passed through unchanged.
        /// </summary>
        public override void OnRewardedAdFailedToShow(int errorCode)
        {
            _onRewardedAdFailedToLoad?.Invoke(errorCode);
        }

        public override void OnUserEarnedReward(IRewardItem reward)
        {
            _onUserEarnedReward?.Invoke(reward);
        }
    }
}
