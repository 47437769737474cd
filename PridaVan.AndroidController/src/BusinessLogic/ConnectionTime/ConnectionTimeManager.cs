/*
 * Computes how long a free connection may last: a base of 10 minutes plus 20 minutes for each
 * rewarded ad. Ads are counted from the ads manager's reward event, and Reset clears the count.
 * The reward amount in the event is ignored, so each event counts as one ad.
 */
using System;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic.Events;

namespace PridaVan.AndroidController.BusinessLogic.ConnectionTime
{
    internal class ConnectionTimeManager : IConnectionTimeManager
    {
        public ConnectionTimeManager(IAdsManager adsManager)
        {
            adsManager.OnAdRewardEvent += AdsManager_OnAdRewardEvent;
        }

        private void AdsManager_OnAdRewardEvent(object sender, RewardEventArgs e)
        {
            NumberOfWatchedAds += 1;
        }

        public int NumberOfWatchedAds { get; private set; }
        public TimeSpan GetAllowedConnectionTime()
        {
            return GetAdditionalConnectionTime() + TimeSpan.FromMinutes(10);
        }

        public TimeSpan GetAdditionalConnectionTime()
        {
            // Value in milliseconds. For example, two ads give 20*2*60*1000 = 2,400,000 ms, which
            // is 40 minutes, so GetAllowedConnectionTime returns 50 minutes.
            var time = 20 * NumberOfWatchedAds * 60 * 1000;
            return new TimeSpan(0, 0, 0, 0, time);
        }

        public void Reset()
        {
            NumberOfWatchedAds = 0;
        }
    }
}
