/*
 * Polls the server every 5 s with a heartbeat request on its own REST client, and raises
 * Disconnected once a request fails or the server reports the controller as not connected. The
 * timer is created disarmed; Start arms it and creates the client, while Stop disarms it and
 * disposes the client. An AutoResetEvent works as a non-blocking gate, so a tick that fires while
 * the previous request is still running is skipped instead of queued.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.Common;
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Base.Services.Client;
using System;
using System.Threading;

namespace PridaVan.AndroidController.BusinessLogic
{
	internal class HeartBeatControllerV2 : IHeartBeatController, IDisposable
	{
		public event EventHandler Disconnected;

		private IIpcRestClient _restClient;
		private byte _controllerId;
		/// <summary>
		/// Starts signaled so that the first tick passes; WaitOne(0) takes the signal and Heartbeat
		/// gives it back at the end.
		/// </summary>
		private AutoResetEvent _autoResetEvent = new AutoResetEvent(initialState: true);
		private CancellationTokenSource _cancellationTokenSource;
		private bool _isRunning;

		private readonly IErrorFormatter _errorFormatter;
		private readonly IAppCenterManager _appCenterManager;
		private readonly ILogger _logger;
		private readonly IIpcSerializer _serializer;
		private readonly IEventRaiser _eventRaiser;
		private readonly Timer _timer;
		private readonly object _locker = new object();

		public bool IsRunning => _isRunning;

		public HeartBeatControllerV2(IErrorFormatter errorFormatter, IAppCenterManager appCenterManager, ILogger logger, IIpcSerializer serializer, IEventRaiser eventRaiser)
		{
			_errorFormatter = errorFormatter;
			_appCenterManager = appCenterManager;
			_logger = logger;
			_serializer = serializer;
			_eventRaiser = eventRaiser;

			_cancellationTokenSource = new CancellationTokenSource();
			_isRunning = false;

			// An infinite due time and period leave the timer disarmed until Start.
			_timer = new Timer(Heartbeat, null, Timeout.Infinite, Timeout.Infinite);
		}

		#region Public methods

		public void Start(string restServerAddress, byte controllerId)
		{
			lock (_locker)
			{
				_controllerId = controllerId;
				// Separate from the client AppStateModel uses, so heartbeats do not share its
				// connection.
				_restClient = new IpcRestClient(_serializer, _logger, restServerAddress);

				// First beat 5 s after Start, then every 5 s.
				_timer.Change(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5));
				_isRunning = true;
			}
		}

		public void Stop()
		{
			lock (_locker)
			{
				StopInternal();
			}
		}

		#endregion Public methods

		#region Private methods

		private void Heartbeat(object state)
		{
			// A zero timeout returns at once when another tick holds the gate.
			if (!_autoResetEvent.WaitOne(0))
			{
				return;
			}

			// The request has a 3 s timeout; failing to get an answer and getting IsConnected
			// false are treated alike. It runs under the lock, so Stop or Start cannot dispose or
			// replace the client meanwhile, and a tick that comes after a Stop sends nothing.
			bool lost;
			lock (_locker)
			{
				lost = _isRunning && (!_restClient.TryRequest(new Ipc.Messages.HeartbeatRequest(_controllerId), out Ipc.Messages.HeartbeatResponse response, new TimeSpan(0, 0, 3))
					|| !response.IsConnected);
				if (lost)
				{
					StopInternal();
				}
			}
			if (lost)
			{
				// Raises Disconnected with null arguments outside the lock, as AppStateModel's
				// handler, which does the rest of the teardown, may wait on a Disconnect that is
				// stopping this controller.
				_eventRaiser.SafeRaiseEvents(Disconnected, nameof(Disconnected), this, null);
			}

			// The gate is released even after a stop, so a later Start can beat again.
			_autoResetEvent.Set();
		}

		private void StopInternal()
		{
			// Disarming stops future ticks, but a callback that is already running still finishes.
			_timer.Change(Timeout.Infinite, Timeout.Infinite);
			_restClient?.Dispose();
			_isRunning = false;
		}

		#endregion Private methods

		#region IDisposable Support

		private bool disposedValue = false;

		/// <summary>
		/// Stops only if running, then disposes the timer and the cancellation source;
		/// disposedValue makes repeated calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					if (IsRunning)
					{
						Stop();
					}
					// The gate is kept: a tick that began before the stop may still use it.
					_timer.Dispose();
					_cancellationTokenSource.Dispose();
				}
				disposedValue = true;
			}
		}

		/// <summary>
		/// An explicit interface implementation, callable only through an IDisposable reference.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose(true);
		}
		#endregion IDisposable Support
	}
}
