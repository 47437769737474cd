/*
 * Carries one connection-timer tick: the percentage of allowed time already used and the time
 * left.
 */
using System;

namespace PridaVan.AndroidController.BusinessLogic.Events
{
    public class ConnectionTimeEventArgs : EventArgs
    {
        public int Progress { get; set; }

        public TimeSpan RemaningTime { get; set; }
    }
}
