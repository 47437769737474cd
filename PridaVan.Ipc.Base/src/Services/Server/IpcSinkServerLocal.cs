/*
 * Receives topic-prefixed messages over a NetMQ subscriber socket and dispatches each one to the
 * handler registered with Handle for its one-byte type id. By default the socket connects to the
 * in-process address the sink proxy publishes on. Only messages whose first frame starts with the
 * given topic are delivered, and the expected layout is topic, type id, body. The server thread
 * checks a volatile cancel flag between 3-second receive waits; StopServer sets it and joins.
 * Unlike the other servers, StartServerAsync replaces a thread that has ended.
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
    public class IpcSinkServerLocal: IIpcSinkServer, IDisposable
    {

        private readonly IIpcSerializer _serializer;
        private readonly Dictionary<byte, Delegate> _responseMap = new Dictionary<byte, Delegate>();
        private readonly Dictionary<byte, Type> _requestTypeMap = new Dictionary<byte, Type>();
        private readonly object _locker = new object();

        private Thread _serverThread;
        private volatile bool _cancelationFlag;
        private readonly string _address;
        /// <summary>
        /// Subscription prefix, matched against the first frame of each published message.
        /// </summary>
        private readonly byte[] _topic;
        private readonly bool _isBackground;
        private bool _disposed;

        public IpcSinkServerLocal(IIpcSerializer serializer, byte[] topic,
            string address = IpcConstants.InternalSinkAddress, 
            bool isBackground = false)
        {
            _serializer = serializer;
            _topic = topic;
            _address = address;
            _isBackground = isBackground;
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
            // A duplicate id throws from Add before either map changes.
            _responseMap.Add(id, action);
            _requestTypeMap.Add(id, requestType);
        }

        private void ServerThreadBody()
        {
            using (var socket = new SubscriberSocket())
            {
                // Connects rather than binds, because the publishing side is bound by the proxy at
                // the same default address, IpcConstants.InternalSinkAddress.
                socket.Connect(_address);
                socket.Options.ReceiveHighWatermark = 1000;
                socket.Subscribe(_topic);
                while (true)
                {
                    if (_cancelationFlag)
                    {
                        return;
                    }

                    // Three frames are needed; 4 is only the initial capacity of the message.
                    const Int32 partsCount = 3;
                    NetMQMessage msg = new NetMQMessage(4);
                    if (socket.TryReceiveMultipartMessage(new TimeSpan(0, 0, 0, 3), ref msg, partsCount))
                    {
                        if (msg.FrameCount < partsCount)
                        {
                            continue;
                        }

                        // msg[0] is the topic frame already matched by the subscription, and any
                        // frames past the third are ignored.
                        byte[] type = msg[1].Buffer;
                        byte[] data = msg[2].Buffer;


                        // Ids of any other length, or with no registered handler, are dropped.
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
        public bool StartServerAsync()
        {
            lock (_locker)
            {
                // An ended thread reads as not running here, so it is replaced by a fresh one. A
                // live thread leaves the call returning true.
                if (IsRunning) return true;
                StartServer();
                return true;
            }
        }

        /// <summary>
        /// Called only from StartServerAsync while _locker is held.
        /// </summary>
        private void StartServer()
        {
            _serverThread = new Thread(ServerThreadBody) { IsBackground = _isBackground };
            _serverThread.Start();
        }

        public void StopServer()
        {
            lock (_locker)
            {
                if (_serverThread == null) return;

                // Join can wait up to one 3-second receive wait plus any handler call in progress.
                _cancelationFlag = true;
                if ((_serverThread.ThreadState & ThreadState.Running) == 0)
                {
                    _serverThread.Join();
                }
                _serverThread = null;
                // Reset after the join so the next thread's loop runs.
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
