/*
 * Serves typed requests on a bound NetMQ router socket. Handlers registered with Respond are
 * stored under the byte id of their request type. A server thread receives each request,
 * deserializes it to the registered type, invokes the handler and answers the sender. Handlers
 * that return void are answered with an OK or error signal, and the others with their serialized
 * response. The thread checks a volatile cancel flag between 5-second receive waits, so StopServer
 * returns after at most one wait plus any handler still running.
 */
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Messages;
using PridaVan.Ipc.Messages.Attributes;
using NetMQ;
using NetMQ.Sockets;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace PridaVan.Ipc.Base.Services.Server
{
    public class IpcRestServer: IIpcRestServer, IDisposable
    {
        private readonly IIpcSerializer _serializer;
        /// <summary>
        /// Maps a request id to its handler, an Action or a Func. _requestTypeMap maps the same id
        /// to the type its bytes deserialize into.
        /// </summary>
        private readonly Dictionary<byte, Delegate> _responseMap = new Dictionary<byte, Delegate>();
        private readonly Dictionary<byte, Type> _requestTypeMap = new Dictionary<byte, Type>();
        private readonly object _locker = new object();

        private Thread _serverThread;
        private volatile bool _cancelationFlag;
        private bool _disposed;
        private readonly string _address;
        private readonly bool _isBackground;
        private readonly string _messagesAssemblyName;

        public bool IsRunning
        {
            get
            {
                var thread = _serverThread;
                return thread != null && (thread.ThreadState & ThreadState.Stopped) != ThreadState.Stopped
                    && (thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted;
            }
        }

        /// <summary>
        /// messagesAssembly must not be null, because its FullName is read here. The default
        /// address binds port 5555 on every interface.
        /// </summary>
        public IpcRestServer(IIpcSerializer serializer, Assembly messagesAssembly, string address = "*:5555", bool isBackground = false)
        {
            _address = address;
            _isBackground = isBackground;
            _serializer = serializer;
            _messagesAssemblyName = messagesAssembly.FullName;
        }

        

        public void Respond<TRequest, TResponse>(Func<TRequest, TResponse> action)
            where TRequest : class
            where TResponse : class
        {
            Type requestType = typeof(TRequest);

            byte id = requestType.GetIdAttributeValue();
            // Add throws on an id that is already registered before either map changes, so the two
            // maps stay in step.
            _responseMap.Add(id, action);
            _requestTypeMap.Add(id, requestType);
        }

        public void Respond<TRequest>(Action<TRequest> action)
            where TRequest : class
        {
            Type requestType = typeof(TRequest);

            byte id = requestType.GetIdAttributeValue();
            _responseMap.Add(id, action);
            _requestTypeMap.Add(id, requestType);

        }

        public void StartServerAsync()
        {
            lock (_locker)
            {
                if (_serverThread != null)
                {
                    // A live thread throws. An ended one returns without restarting until
                    // StopServer clears the field.
                    if ((_serverThread.ThreadState & ThreadState.Stopped) != ThreadState.Stopped
                        && (_serverThread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
                    {
                        throw new Exception("Server is already running");
                    }
                    return;
                }

                _serverThread = new Thread(ServerThreadBody) { IsBackground = _isBackground };
                _serverThread.Start();
            }
        }

        public void StopServer()
        {
            lock (_locker)
            {
                if (_serverThread == null) return;

                // The flag is read once per loop, after a receive wait of up to 5 seconds, so Join
                // can wait that long.
                _cancelationFlag = true;
                if ((_serverThread.ThreadState & ThreadState.Running) == 0)
                {
                    _serverThread.Join();
                }
                _serverThread = null;
                // Cleared only after the join, so the next start does not see the old stop
                // request.
                _cancelationFlag = false;
            }
        }

        private void ServerThreadBody()
        {
            using (var socket = new RouterSocket())
            {
                socket.Bind($"tcp://{_address}");
                while (true)
                {
                    if (_cancelationFlag)
                    {
                        return;
                    }

                    // A request socket's message reaches the router as identity, empty delimiter,
                    // type id and body. The count passed to the receive is only a capacity hint.
                    const Int32 partsCount = 4;
                    NetMQMessage msg = new NetMQMessage(partsCount);
                    if (socket.TryReceiveMultipartMessage(new TimeSpan(0, 0, 0, 5), ref msg, partsCount))
                    {
                        // Shorter messages are skipped and get no reply.
                        if (msg.FrameCount < partsCount)
                        {
                            continue;
                        }

                        // msg[1] is the empty delimiter and is not read. The reply repeats the
                        // identity and an empty frame before the payload so the router routes it
                        // back to the sender.
                        NetMQFrame id = msg[0];
                        byte[] type = msg[2].Buffer;
                        byte[] data = msg[3].Buffer;


                        // Only a one-byte type frame with a registered id is handled; anything
                        // else is dropped without a reply.
                        if (type.Length == 1)
                        {
                            if (_responseMap.ContainsKey(type[0]))
                            {
                                if (_requestTypeMap.ContainsKey(type[0]))
                                {
                                    try
                                    {
                                        var request = _serializer.BytesToMessage(_requestTypeMap[type[0]], data);
                                        var action = _responseMap[type[0]];

                                        // An Action's method returns void, which separates
                                        // signal-answered handlers from response-returning ones.
                                        if (action.Method.ReturnType == typeof(void))
                                        {
                                            // DynamicInvoke wraps a handler's exception in
                                            // TargetInvocationException, which the catch below
                                            // also takes.
                                            action.DynamicInvoke(request);
                                            socket.SendMoreFrame(id.Buffer)
                                            .SendMoreFrameEmpty()
                                            .SignalOK();
                                        }
                                        else
                                        {
                                            var response = action.DynamicInvoke(request);
                                            // The runtime type of the response is serialized,
                                            // which may be a subtype of TResponse.
                                            var bytes = _serializer.MessageToBytes(response.GetType(), response);
                                            socket.SendMoreFrame(id.Buffer)
                                            .SendMoreFrameEmpty()
                                            .SendFrame(bytes);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // A request that does not deserialize, or whose handler throws or returns no response, gets
                                        // the error signal where its client waits for a signal; a response has no error form.
                                        if (_responseMap[type[0]].Method.ReturnType == typeof(void))
                                        {
                                            socket.SendMoreFrame(id.Buffer)
                                            .SendMoreFrameEmpty()
                                            .SignalError();
                                        }
                                    }


                                }
                            }
                        }
                    }
                }
            }
        }

        ~IpcRestServer()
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
                if (IsRunning)
                {
                    StopServer();
                }
            }            

            _disposed = true;
        }
    }
}
