/*
 * Announces a server over UDP beacons. A background thread makes one NetMQ beacon per given IP
 * address, plus a poller with a timer. Every 5 seconds the timer publishes, on each beacon, a
 * serialized ServerBroadcastDto carrying that beacon's address and the given restPort.
 * StartBroadcastingAsync starts the thread, and StopBroadcasting stops the poller that the thread
 * stored in _poller and joins it. The thread disposes its beacons on the way out, and Dispose
 * stops a broadcaster that is still running.
 */
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Messages;
using NetMQ;
using NetMQ.Sockets;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PridaVan.Ipc.Base.Services.Server
{
    public class IpcBroadcaster : IIpcBroadcaster, IDisposable
    {
        /// <summary>
        /// Set by the broadcast thread and read by StopBroadcasting. After the thread ends it still
        /// holds the disposed poller.
        /// </summary>
        private NetMQPoller _poller;
        private Thread _beaconThread;
        private readonly object _locker = new object();
        private readonly IIpcSerializer _serializer;
        private readonly bool _isBackground;
        private readonly int _broadcastPort;

        /// <summary>
        /// True from the thread's start until its body returns. An ended thread reads as not
        /// running even before StopBroadcasting clears the field.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                var thread = _beaconThread;
                return thread != null && (thread.ThreadState & ThreadState.Stopped) != ThreadState.Stopped
                    && (thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted;
            }
        }

        public IpcBroadcaster(IIpcSerializer serializer, int broadcastPort, bool isBackground)
        {
            _serializer = serializer;
            _isBackground = isBackground;
            _broadcastPort = broadcastPort;
        }

        public void StartBroadcastingAsync(IEnumerable<string> ipAddresses, string restPort)
        {
            lock (_locker)
            {
                // A live thread makes this throw. An ended one makes it return without starting,
                // so StopBroadcasting must clear it before a restart.
                if (_beaconThread != null)
                {
                    if ((_beaconThread.ThreadState & ThreadState.Stopped) != ThreadState.Stopped
                        && (_beaconThread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted)
                    {
                        throw new Exception("Server is already running");
                    }
                    return;
                }

                // The address sequence is captured and enumerated later on the new thread, not
                // during this call.
                _beaconThread = new Thread(() => ThreadBody(ipAddresses, restPort)) { IsBackground = _isBackground };
                _beaconThread.Start();
            }
        }

        private void ThreadBody(IEnumerable<string> ipAddresses, string restPort)
        {
            // Declared outside the try so the finally can dispose every beacon made so far, even
            // if configuring a later one throws.
            Dictionary<string, NetMQBeacon> beacons = new Dictionary<string, NetMQBeacon>();
            try
            {
                using (var poller = _poller = new NetMQPoller())
                {
                    foreach (var ipAddress in ipAddresses)
                    {
                        var beacon = new NetMQBeacon();
                        // NetMQ finds no interface for 127.0.0.1 (it skips loopback) unless named "loopback".
                        beacon.Configure(_broadcastPort, ipAddress == "127.0.0.1" ? "loopback" : ipAddress);
                        // Each address may appear only once, since Dictionary.Add rejects a
                        // duplicate key.
                        beacons.Add(ipAddress, beacon);

                    }

                    NetMQTimer timer = new NetMQTimer(TimeSpan.FromSeconds(5));

                    timer.Elapsed += (sender, args) =>
                    {
                        // A failure while serializing or publishing silently skips the rest of
                        // that tick, and the timer keeps firing.
                        try
                        {
                            foreach (var kvp in beacons)
                            {
                                var bytes = _serializer.MessageToBytes(new ServerBroadcastDto(kvp.Key, restPort));
                                kvp.Value.Publish(bytes);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    };
                    
                    _poller.Add(timer);
                    // Blocks until StopBroadcasting stops the poller.
                    _poller.Run();
                }
            }
            finally
            {
                foreach (var beacon in beacons.Values)
                {
                    beacon.Dispose();
                }
                beacons.Clear();
            }
        }

        public void StopBroadcasting()
        {
            lock (_locker)
            {
                if (_beaconThread == null) return;

                // Right after a start the poller may be unset or an earlier one; Stop must reach the running one, or
                // Join waits for ever.
                SpinWait.SpinUntil(() => _poller != null && _poller.IsRunning || !_beaconThread.IsAlive);
                if (_poller != null && _poller.IsRunning)
                {
                    _poller.Stop();
                }

                if ((_beaconThread.ThreadState & ThreadState.Running) == 0)
                    _beaconThread.Join();

                _beaconThread = null;

            }
        }

        #region IDisposable Support
        private bool disposedValue = false; 

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (IsRunning)
                    {
                        StopBroadcasting();
                    }
                }
                disposedValue = true;
            }
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
