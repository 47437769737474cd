using PridaVan.Ipc.Base.Abstraction;
using NetMQ;
using NetMQ.Sockets;
using System;
using System.Threading;

namespace PridaVan.Ipc.Base.Services.Server
{
    public class IpcSinkServerProxy : IDisposable, IIpcSinkServerProxy
    {
        private readonly object _locker = new object();

        private Thread _serverThread;
        /// <summary>
        /// Set by the server thread once the sockets are bound and read by StopServer. It is
        /// cleared after the join so a later stop does not reach an old proxy.
        /// </summary>
        private Proxy _proxy;
        private readonly string _frontSocketAddress;
        private readonly string _backSocketAddress;
        private readonly bool _isBackground;

        public IpcSinkServerProxy(string frontSocketAddress = "tcp://*:5556",
            string backSocketAddress = IpcConstants.InternalSinkAddress, 
            bool isBackground = false)
        {
            _frontSocketAddress = frontSocketAddress;
            _backSocketAddress = backSocketAddress;
            _isBackground = isBackground;
        }

        public bool IsRunning
        {
            get { 
                var thread = _serverThread;
                return thread != null && (thread.ThreadState & ThreadState.Stopped) != ThreadState.Stopped
                && (thread.ThreadState & ThreadState.Unstarted) != ThreadState.Unstarted;
            }
        }

        private void ServerThreadBody()
        {
            using (var pub = new XPublisherSocket())
            {
                using (var sub = new XSubscriberSocket())
                {
                    // The back address is bound here, so subscribers such as IpcSinkServerLocal
                    // connect to it. The inproc transport only reaches sockets in the same
                    // process.
                    pub.Bind(_backSocketAddress);
                    sub.Bind(_frontSocketAddress);

                    _proxy = new Proxy(sub, pub);
                    // Start blocks on this thread until StopServer calls Stop; the using blocks
                    // then dispose both sockets.
                    _proxy.Start();
                }
            }
        }

        public void StartServerAsync()
        {
            lock (_locker)
            {
                if (_serverThread != null)
                {
                    // A live thread throws. An ended one returns without restarting until
                    // StopServer clears it.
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

                // Right after a start the proxy may not be made or started yet (its Stop then throws); Stop must
                // reach it, or Join waits for ever.
                SpinWait.SpinUntil(() =>
                {
                    var proxy = _proxy;
                    // With no proxy yet, the wait ends only once the thread has died.
                    if (proxy == null) return !_serverThread.IsAlive;
                    try { proxy.Stop(); return true; }
                    catch (InvalidOperationException) { return false; }
                });
                if ((_serverThread.ThreadState & ThreadState.Running) == 0)
                {
                    _serverThread.Join();
                }
                _serverThread = null;
                _proxy = null;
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
                    this.StopServer();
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
