/*
 * Contract for receiving discovery broadcasts of type T, raised through an event after listening
 * starts.
 */
using System;

namespace PridaVan.Ipc.Base.Abstraction
{
    public interface IIpcBroadcastListener<T> : IDisposable where T : class
    {
        void StartListenningAsync();

        void StopListenning();

        event EventHandler<BroadcastEventArg<T>> OnBroadcastsReceive;
    }
}
