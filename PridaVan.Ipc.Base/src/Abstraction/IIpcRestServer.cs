/*
 * Contract for a request/response server that registers handlers per request type, then starts and
 * stops.
 */
using System;

namespace PridaVan.Ipc.Base.Abstraction
{
    public interface IIpcRestServer : IDisposable
    {
        /// <summary>
        /// The handler's return value is the reply sent back.
        /// </summary>
        void Respond<TRequest, TResponse>(Func<TRequest, TResponse> action) where TRequest : class where TResponse : class;

        void Respond<TRequest>(Action<TRequest> action) where TRequest : class;

        void StartServerAsync();

        void StopServer();

        bool IsRunning { get; }
    }
}
