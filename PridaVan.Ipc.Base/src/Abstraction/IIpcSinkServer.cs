/*
 * Contract for a server that takes incoming messages and hands each to a handler registered for
 * its type.
 */
using System;

namespace PridaVan.Ipc.Base.Abstraction
{
    public interface IIpcSinkServer : IDisposable
    {
        void Handle<TMessage>(Action<TMessage> action) where TMessage : class;

        bool StartServerAsync();

        void StopServer();

        bool IsRunning { get; }
    }
}
