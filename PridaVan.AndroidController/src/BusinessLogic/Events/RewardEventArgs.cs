/*
 * Carries the reward amount the ad SDK reports when a user earns a rewarded-ad reward.
 */
using System;

namespace PridaVan.AndroidController.BusinessLogic.Events
{
    public class RewardEventArgs : EventArgs
    {
        public RewardEventArgs(int timeAmount)
        {
            TimeAmount = timeAmount;
        }

        public int TimeAmount { get; }
    }
}
