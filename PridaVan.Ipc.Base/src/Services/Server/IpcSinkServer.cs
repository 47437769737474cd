/*
 * Receives one-way messages on a bound NetMQ pull socket and hands each one to the handler
 * registered with Handle for its one-byte type id. A server thread reads messages of two or more
 * frames and takes the last two as type id and body. It deserializes the body to the registered
 * type and invokes the handler; nothing is sent back. StopServer sets a volatile flag that the
 * thread checks between 5-second receive waits, then joins the thread.
 */
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Messages.Attributes;
using NetMQ;
using NetMQ.Sockets;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PridaVan.Ipc.Base.Services.Server
{
    public class IpcSinkServer: IIpcSinkServer, IDisposable
    {
        private readonly IIpcSerializer _serializer;
        /// <summary>
        /// Both maps are keyed by the same type id and filled together by Handle.
        /// </summary>
        private readonly Dictionary<byte, Delegate> _responseMap = new Dictionary<byte, Delegate>();
        private readonly Dictionary<byte, Type> _requestTypeMap = new Dictionary<byte, Type>();
        private readonly object _locker = new object();

        private Thread _serverThread;
        private volatile bool _cancelationFlag;
        private readonly string _address;
        private readonly bool _isBackground;
        private bool _disposed;

        /// <summary>
        /// The default address binds port 5556 on every interface.
        /// </summary>
        public IpcSinkServer(IIpcSerializer serializer, string address = "*:5556", bool isBackground = false)
        {
            _address = address;
            _isBackground = isBackground;
            _serializer = serializer;
        }

        public bool IsRunning
        {
            get
            {
                var thread = _serverThread;
                return thread != null && (thread.ThreadState & ThreadState.Stopped) != ThreadState.Stopped
                    && (thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted;
            }
        }

        public void Handle<TMessage>(Action<TMessage> action)
         where TMessage : class
        {
            Type requestType = typeof(TMessage);

            byte id = requestType.GetIdAttributeValue();
            // A second handler for an id that is already registered throws from Add, leaving both
            // maps unchanged.
            _responseMap.Add(id, action);
            _requestTypeMap.Add(id, requestType);
        }

        private void ServerThreadBody()
        {
            // The socket is bound on the server thread and disposed when the loop returns.
            using (var socket = new PullSocket())
            {
                socket.Bind($"tcp://{_address}");
                while (true)
                {
                    if (_cancelationFlag)
                    {
                        return;
                    }

                    const Int32 partsCount = 4;
                    NetMQMessage msg = new NetMQMessage(partsCount);
                    if (socket.TryReceiveMultipartMessage(new TimeSpan(0, 0, 0, 5), ref msg, partsCount))
                    {
                        // Example: an id and body pushed without a topic arrive as two frames, so
                        // msg[0] is the type and msg[1] the body.
                        if (msg.FrameCount < 2)
                        {
                            continue;
                        }

                        // A push with a topic has it as the first of three frames; type and data are the last two.
                        byte[] type = msg[msg.FrameCount - 2].Buffer;
                        byte[] data = msg[msg.FrameCount - 1].Buffer;


                        // Type frames of any other length, and unregistered ids, are ignored.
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

                                        // The handler runs on the server thread, so messages are
                                        // handled one at a time in arrival order.
                                        action.DynamicInvoke(request);
                                    }
                                    catch (Exception)
                                    {
                                        // A message that does not deserialize or whose handler throws is dropped; later ones go on.
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true on every path that does not throw. A live thread throws, an ended one is
        /// left in place, and otherwise a new thread starts.
        /// </summary>
        public bool StartServerAsync()
        {
            lock (_locker)
            {
                if (_serverThread != null)
                {
                    if ((_serverThread.ThreadState & ThreadState.Stopped) != ThreadState.Stopped
                        && (_serverThread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
                    {
                        throw new Exception("Server is already running");
                    }
                    return true;
                }

                _serverThread = new Thread(ServerThreadBody) { IsBackground = _isBackground };
                _serverThread.Start();
                return true;
            }
        }

        public void StopServer()
        {
            lock (_locker)
            {
                if (_serverThread == null) return;

                // The stop can take up to one 5-second receive wait, plus any handler call in
                // progress.
                _cancelationFlag = true;
                if ((_serverThread.ThreadState & ThreadState.Running) == 0)
                {
                    _serverThread.Join();
                }
                _serverThread = null;
                // Reset after the join so that a later start runs its loop.
                _cancelationFlag = false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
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
