/*
 * Contract for raising events in one place, in synchronous and asynchronous forms for plain and
 * generic handlers. Each call takes the event's name for error reporting; args default to null.
 */
using System;
using System.Threading.Tasks;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IEventRaiser
    {
        void SafeRaiseEvents(EventHandler handler, string eventName, object sender, EventArgs args = null);
        void SafeRaiseEvents<T>(EventHandler<T> handler, string eventName, object sender, T args = null) where T : class;

        Task SafeRaiseEventsAsync(EventHandler handler, string eventName, object sender, EventArgs args = null);
        Task SafeRaiseEventsAsync<T>(EventHandler<T> handler, string eventName, object sender, T args = null) where T : class;
    }
}
