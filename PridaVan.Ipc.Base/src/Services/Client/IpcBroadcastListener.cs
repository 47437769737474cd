/*
 * Listens for UDP beacon broadcasts on a dedicated thread, turns each one into a TBroadcastDto
 * with the serializer, and raises OnBroadcastsReceive for it. StartListenningAsync creates the
 * thread. Its body makes the beacon and poller, stores them in fields, and blocks in Run.
 * StopListenning, called from another thread, waits until that poller runs or the thread has died,
 * stops the poller and joins the thread. Messages that fail to deserialize, or that deserialize to
 * null, are logged and dropped.
 */
using System;
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Common;
using System.Threading;
using NetMQ;

namespace PridaVan.Ipc.Base.Services.Client
{
    public class IpcBroadcastListener<TBroadcastDto> : IIpcBroadcastListener<TBroadcastDto>, IDisposable 
        where TBroadcastDto: class
    {
        /// <summary>
        /// _beacon and _poller are set by the receiver thread and read by StopListenning and
        /// OnBeaconReady. They still point at the disposed objects after that thread ends.
        /// </summary>
        private NetMQBeacon _beacon;
        private NetMQPoller _poller;
        private Thread _receiverThread;

        private readonly IIpcSerializer _serializer;
        private readonly ILogger _logger;
        private readonly int _broadcastPort;
        private readonly bool _isBackground;
        /// <summary>
        /// True only while a stop is in progress under the lock, so a repeated call returns at
        /// once.
        /// </summary>
        private bool _stopCalled;

        /// <summary>
        /// Subscribers added through the interface event go through the locked accessors below, but
        /// this public field can also be assigned directly.
        /// </summary>
        public EventHandler<BroadcastEventArg<TBroadcastDto>> OnBroadcastsReceive;

        private readonly object _locker = new object();
        private readonly object _eventLocker = new object();

        public IpcBroadcastListener(IIpcSerializer serializer, ILogger logger, int broadcastPort, bool isBackground = false)
        {
            _serializer = serializer;
            _logger = logger;
            _broadcastPort = broadcastPort;
            _isBackground = isBackground;
        }

        event EventHandler<BroadcastEventArg<TBroadcastDto>> IIpcBroadcastListener<TBroadcastDto>.OnBroadcastsReceive
        {
            add
            {
                lock (_eventLocker)
                {
                    OnBroadcastsReceive += value;
                }

            }

            remove
            {
                lock (_eventLocker)
                {
                    OnBroadcastsReceive -= value;
                }

            }
        }

        public void StartListenningAsync()
        {
            lock (_locker)
            {
                // A thread that is neither stopped nor unstarted makes the call throw. One that
                // has ended makes it return without restarting, because only StopListenning clears
                // the field.
                if (_receiverThread != null)
                {
                    if ((_receiverThread.ThreadState & ThreadState.Stopped) != ThreadState.Stopped
                        && (_receiverThread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
                    {
                        throw new Exception("Server is already running");
                    }
                    return;
                }


                _receiverThread = new Thread(ThreadBody) { IsBackground = _isBackground };
                _receiverThread.Start();
            }
        }

        public void StopListenning()
        {
            lock (_locker)
            {
                if (_stopCalled) return;
                if (_receiverThread == null) return;

                _stopCalled = true;
                // Right after a start the poller may not run yet; Stop must reach it, or Join waits for ever.
                SpinWait.SpinUntil(() => _poller != null && _poller.IsRunning || !_receiverThread.IsAlive);
                if (_poller != null && _poller.IsRunning)
                {
                    _poller.Stop();
                }

                if ((_receiverThread.ThreadState & ThreadState.Running) == 0)
                {
                    // Waits for ThreadBody to leave Run and dispose the beacon and poller before
                    // the field is cleared for the next start.
                    _receiverThread.Join();
                }

                _receiverThread = null;
                _stopCalled = false;
            }
        }
        

        private void ThreadBody()
        {
            try
            {
                // The using blocks dispose both objects once Run returns after Stop. They are also
                // put in fields so other threads can reach them.
                using (var beacon = _beacon = new NetMQBeacon())
                using (var poller = _poller = new NetMQPoller())
                {
                    _beacon.Configure(_broadcastPort, "*");
                    // An empty prefix filter accepts beacons of any content.
                    _beacon.Subscribe(String.Empty);

                    _beacon.ReceiveReady += OnBeaconReady;
                    _poller.Add(_beacon);

                    _poller.Run();
                }
            }
            catch (Exception ex)
            {
                // A failure in setup or in the poll loop is logged and ends the thread.
                // StopListenning must then run before a new start can begin.
                _logger.Error("Error in BroadcastListener", ex);
            }
           
        }

        private void OnBeaconReady(object sender, NetMQBeaconEventArgs e)
        {
            // Runs on the receiver thread, so handlers are invoked there, one message at a time.
            BeaconMessage msg = _beacon.Receive();

            TBroadcastDto broadcastMessage;
            try
            {
                broadcastMessage = _serializer.BytesToMessage<TBroadcastDto>(msg.Bytes);
            }
            catch (Exception ex)
            {
                _logger.Error("Error while deserializing broadcast message", ex);
                return;
            }

            if (broadcastMessage == null)
            {
                _logger.Error("Error while deserializing broadcast message");
                return;
            }

            OnBroadcastsReceive?.Invoke(this, new BroadcastEventArg<TBroadcastDto>() { Dto = broadcastMessage });

        }

        #region IDisposable Support
        private bool disposedValue = false; 

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    StopListenning();
                }

                disposedValue = true;
            }
        }


        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

    }
}
