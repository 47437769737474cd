/*
 * Calls event handlers so that an exception thrown by a subscriber is caught, logged and sent to
 * analytics with the event's name, and does not reach the code raising the event. Each of the
 * synchronous and asynchronous forms exists for plain and generic handlers. The asynchronous forms
 * run the handler in a Task.Run task and return that task. With no subscribers they return an
 * already completed task. The handler is read into a local once, so the null check and the call
 * use the same delegate.
 */
using System;
using System.Threading.Tasks;
using PridaVan.AndroidController.Abstractions;
using PridaVan.Common;

namespace PridaVan.AndroidController.BusinessLogic.Events
{
    internal class EventRaiser : IEventRaiser
    {
        private readonly IAppCenterManager _appCenterManager;
        private readonly ILogger _logger;

        public EventRaiser(IAppCenterManager appCenterManager, ILogger logger)
        {
            _appCenterManager = appCenterManager;
            _logger = logger;
        }

        public Task SafeRaiseEventsAsync<T>(EventHandler<T> handler, string eventName, object sender, T args = null) where T : class
        {
            var localCopy = handler;
            if (localCopy == null) return Task.CompletedTask;

            // Handler exceptions are caught inside the task and do not fault it, so callers such
            // as ConnectionTimer can leave the task unawaited.
            return Task.Run(() =>
            {
                try
                {
                    // With several subscribers, an exception from one stops the delegates after it
                    // in the invocation list.
                    localCopy(sender, args);
                }
                catch (Exception e)
                {
                    _logger.Error("Error while invoking timer event", e);
                    _appCenterManager.TrackEventError(e, eventName);
                }
            });
        }

        public Task SafeRaiseEventsAsync(EventHandler handler, string eventName, object sender, EventArgs args = null)
        {
            var localCopy = handler;
            if (localCopy == null) return Task.CompletedTask;

            return Task.Run(() =>
            {
                try
                {
                    localCopy(sender, args);
                }
                catch (Exception e)
                {
                    _logger.Error("Error while invoking timer event", e);
                    _appCenterManager.TrackEventError(e, eventName);
                }
            });
        }

        public void SafeRaiseEvents<T>(EventHandler<T> handler, string eventName, object sender, T args = null) where T : class
        {
            var localCopy = handler;
            if (localCopy == null) return;

            // Runs on the caller's thread, so the handlers finish before the method returns;
            // RewardedVideoAdManager uses this form from its SDK callbacks.
            try
            {
                localCopy(sender, args);
            }
            catch (Exception e)
            {
                _logger.Error("Error while invoking timer event", e);
                _appCenterManager.TrackEventError(e, eventName);
            }
        }

        public void SafeRaiseEvents(EventHandler handler, string eventName, object sender, EventArgs args = null)
        {
            var localCopy = handler;
            if (localCopy == null) return;

            try
            {
                localCopy(sender, args);
            }
            catch (Exception e)
            {
                _logger.Error("Error while invoking timer event", e);
                _appCenterManager.TrackEventError(e, eventName);
            }
        }
    }
}
