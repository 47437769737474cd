/*
 * Contract for request/response calls, with or without a typed reply.
 */
using System;

namespace PridaVan.Ipc.Base.Abstraction
{
    public interface IIpcRestClient : IDisposable
    {
        TResponse Request<TRequest, TResponse>(TRequest request) where TRequest : class where TResponse : class;
        void Request<TRequest>(TRequest request) where TRequest : class;
        /// <summary>
        /// The Try forms take a timeout and report the outcome as a bool, with any reply in the out
        /// parameter.
        /// </summary>
        bool TryRequest<TRequest, TResponse>(TRequest request, out TResponse response, TimeSpan timeout) where TRequest : class where TResponse : class;
        bool TryRequest<TRequest>(TRequest request, TimeSpan timeout) where TRequest : class;
    }
}
