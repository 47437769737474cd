// Stand-in for Android.Gms.Ads and Android.Gms.Ads.Rewarded (Google Mobile Ads): the ad service is not reached;
// a rewarded ad loads after a short delay (or fails when it has no ad unit id), shows itself as a window the
// host can see, and reports opened, reward and closed when the host closes it.
using System;
using System.Threading.Tasks;
using Android.Content;

namespace Android.Gms.Ads
{
    public static partial class MobileAds
    {
        public static bool Initialized { get; private set; }
        public static void Initialize(Context context) => Initialized = true;
    }

    public partial class AdRequest : Java.Lang.Object
    {
        public partial class Builder : Java.Lang.Object
        {
            public AdRequest Build() => new AdRequest();
        }
    }
}

namespace Android.Gms.Ads.Rewarded
{
    public partial interface IRewardItem : Android.Runtime.IJavaObject
    {
        int Amount { get; }
        string Type { get; }
    }

    public abstract partial class RewardedAdLoadCallback : Java.Lang.Object
    {
        public virtual void OnRewardedAdLoaded() { }
        public virtual void OnRewardedAdFailedToLoad(int errorCode) { }
    }

    public abstract partial class RewardedAdCallback : Java.Lang.Object
    {
        public virtual void OnRewardedAdOpened() { }
        public virtual void OnRewardedAdClosed() { }
        public virtual void OnRewardedAdFailedToShow(int errorCode) { }
        public virtual void OnUserEarnedReward(IRewardItem reward) { }
    }

    public partial class RewardedAd : Java.Lang.Object
    {
        /// <summary>The reward that the ad unit grants, as set up on the ad service (amount and type).</summary>
        public static int RewardAmount { get; set; } = 10;
        public const string RewardType = "minutes";
        /// <summary>The ad being shown, until the viewer closes it (the host's "ad close" command).</summary>
        public static RewardedAd Showing { get; private set; }

        readonly string _adUnitId;
        RewardedAdCallback _callback;
        bool _rewarded;

        public RewardedAd(Context context, string adUnitId) { _adUnitId = adUnitId; }

        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request, RewardedAdLoadCallback callback)
        {
            Task.Delay(100).ContinueWith(_ =>
            {
                if (string.IsNullOrEmpty(_adUnitId))
                {
                    callback.OnRewardedAdFailedToLoad(1);
                    return;
                }
                IsLoaded = true;
                callback.OnRewardedAdLoaded();
            });
        }

        public void Show(Android.App.Activity activity, RewardedAdCallback callback)
        {
            if (!IsLoaded || Showing != null)
            {
                callback.OnRewardedAdFailedToShow(Showing != null ? 3 : 1);
                return;
            }
            IsLoaded = false;
            _callback = callback;
            Showing = this;
            callback.OnRewardedAdOpened();
        }

        /// <summary>The viewer watched to the end: the reward is reported once.</summary>
        public void WatchToEnd()
        {
            if (!_rewarded)
            {
                _rewarded = true;
                _callback.OnUserEarnedReward(new RewardItem(RewardAmount, RewardType));
            }
        }

        public void Close()
        {
            Showing = null;
            _callback.OnRewardedAdClosed();
        }

        sealed class RewardItem : Java.Lang.Object, IRewardItem
        {
            public RewardItem(int amount, string type) { Amount = amount; Type = type; }
            public int Amount { get; }
            public string Type { get; }
        }
    }
}
