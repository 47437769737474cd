/*
 * Sends typed requests over a NetMQ request socket and reads the reply. Each request is a one-byte
 * type id frame followed by the serialized body. The reply is either one serialized response frame
 * or an OK/error signal. Request blocks until the reply arrives. TryRequest waits up to a timeout
 * and, when the timeout runs out, replaces the socket so the next call can send. All calls share
 * one socket, which carries one request at a time.
 */
using PridaVan.Common;
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Messages;
using PridaVan.Ipc.Messages.Attributes;
using NetMQ;
using NetMQ.Sockets;
using System;

namespace PridaVan.Ipc.Base.Services.Client
{
    public class IpcRestClient : IIpcRestClient, IDisposable
    {
        private RequestSocket _requestSocket;
        private readonly IIpcSerializer _serializer;
        private readonly ILogger _logger;
        private readonly string _address;

        public IpcRestClient(IIpcSerializer serializer, ILogger logger, string address = "localhost:5555")
        {
            _serializer = serializer;
            _logger = logger;
            _address = address;
            _requestSocket = new RequestSocket(">tcp://" + address);
        }
        public TResponse Request<TRequest, TResponse>(TRequest request)
            where TRequest : class
            where TResponse : class
        {
            byte[] id = new byte[1] { typeof(TRequest).GetIdAttributeValue() };
            var bytes = _serializer.MessageToBytes<TRequest>(request);
            _requestSocket
              .SendMoreFrame(id, 1)
              .SendFrame(bytes);

            // Blocks with no time limit until the reply frame arrives.
            byte[] responseBytes = _requestSocket.ReceiveFrameBytes();
            return _serializer.BytesToMessage<TResponse>(responseBytes);
        }

        public void Request<TRequest>(TRequest request)
            where TRequest : class
        {
            byte[] id = new byte[1] { typeof(TRequest).GetIdAttributeValue() };
            var bytes = _serializer.MessageToBytes<TRequest>(request);
            _requestSocket
              .SendMoreFrame(id, 1)
              .SendFrame(bytes);
            // ReceiveSignal reports false when the server sends its error signal, and this turns
            // that into an exception.
            if (!_requestSocket.ReceiveSignal())
                throw new Exception("IPC server errors");
        }

        public bool TryRequest<TRequest, TResponse>(TRequest request, out TResponse response, TimeSpan timeout)
            where TRequest : class
            where TResponse : class
        {
            // response stays null whenever the method returns false.
            response = null;
            byte[] id = new byte[1] { typeof(TRequest).GetIdAttributeValue() };
            var bytes = _serializer.MessageToBytes<TRequest>(request);
            _requestSocket
              .SendMoreFrame(id, 1)
              .TrySendFrame(bytes);

            // Example: with a 2-second timeout and no reply, the call returns false after about 2
            // seconds and the socket is replaced.
            if (_requestSocket.TryReceiveFrameBytes(timeout, out byte[] responseBytes))
            {
                response = _serializer.BytesToMessage<TResponse>(responseBytes);
                return true;
            }
            ReopenSocket();
            return false;
        }

        public bool TryRequest<TRequest>(TRequest request, TimeSpan timeout)
            where TRequest : class
        {
            byte[] id = new byte[1] { typeof(TRequest).GetIdAttributeValue() };
            var bytes = _serializer.MessageToBytes<TRequest>(request);
            try
            {
                _requestSocket
              .SendMoreFrame(id, 1)
              .SendFrame(bytes);
            }
            catch (Exception)
            {
                // A send failure returns false without replacing the socket.
                return false;
            }
            
            // A timeout gives false, an error signal throws, and an OK signal gives true.
            if (_requestSocket.TryReceiveSignal(timeout, out bool signal))
            {
                if (!signal)
                    throw new Exception("IPC server errors");
                return true;
            }
            ReopenSocket();
            return false;
        }

        // A request socket sends again only after the reply, so one whose reply timed out is replaced.
        private void ReopenSocket()
        {
            _requestSocket.Dispose();
            _requestSocket = new RequestSocket(">tcp://" + _address);
        }

        #region IDisposable Support
        private bool _disposed;

        /// <summary>
        /// The finalizer only marks the object disposed; the socket is released only through
        /// Dispose.
        /// </summary>
        ~IpcRestClient()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _requestSocket.Dispose();
            }            

            _disposed = true;
        }
        #endregion
    }
}
