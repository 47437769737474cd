/*
 * Contract for a per-session timer: Start and Stop, percentage used, and events for each change,
 * the approaching end and the end itself.
 */
using System;
using PridaVan.AndroidController.BusinessLogic.Events;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IConnectionTimer
    {
        event EventHandler<ConnectionTimeEventArgs> ConnectionTimeChangedEvent;
        event EventHandler ConnectionTimeWillEndUpSoonEvent;
        event EventHandler ConnectionTimeEndedEvent;
        void Start();
        void Stop();

        int Progress { get; }
    }
}
