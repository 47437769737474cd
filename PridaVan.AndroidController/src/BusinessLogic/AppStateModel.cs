/*
 * Keeps the controller's single connection to a game server and forwards input to it. Connect
 * resolves a REST client from the container, asks the server for its info, checks the version,
 * registers the controller, then builds a push client on the same host at the server's sink port,
 * marks itself connected and starts the heartbeat. Each failure path goes through SetDisconnected,
 * which disposes both clients and tells ConnectionStateChanged listeners. TryConnect runs the same
 * checks with a throwaway client and changes no state. A heartbeat failure reaches SetDisconnected
 * under the same lock that Disconnect uses.
 */
using Android.App;
using Autofac;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic.Errors;
using PridaVan.AndroidController.BusinessLogic.Events;
using PridaVan.AndroidController.Enums;
using PridaVan.Common;
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Messages;
using System;
using System.Threading.Tasks;

namespace PridaVan.AndroidController.BusinessLogic
{
	public class AppStateModel
	{
		#region Private properties

		/// <summary>
		/// Set to true only by SetConnected and to false only by SetDisconnected; it gates
		/// Reconnect, Disconnect and the Push methods.
		/// </summary>
		private bool _isConnectedToServer;
		private string _restServerAddress = string.Empty;
		private string _sinkServerAddress = string.Empty;
		private byte _controllerId;
		/// <summary>
		/// Set by Reconnect, cleared by SetConnected, and reported with the connection date when
		/// the connection ends.
		/// </summary>
		private bool _reconnectionDone = false;
		/// <summary>
		/// One-byte topic array reused for every push: SetConnected writes the controller id into
		/// it and SetDisconnected resets it to 0xFF.
		/// </summary>
		private byte[] _pushTopic = new byte[1];
		/// <summary>
		/// Stamped by SetConnected and handed to TrackConnectionTime on each disconnect.
		/// </summary>
		private DateTime _connectionDate = DateTime.Now;

		private readonly IOptions _options;
		private readonly IDeviceInfo _deviceHelper;
		private readonly IConnectionTimeManager _connectionTimeManager;
		private readonly AppInfo _appInfo;
		private readonly IHeartBeatController _heartBeatController;
		private readonly NativeLib _nativeLib;
		private readonly IConnectionTimer _connectionTimer;
		private readonly IAppCenterManager _appCenterManager;
		private readonly IServerCompatibility _serverCompatibility;
		private readonly IErrorFormatter _errorFormatter;
		private readonly IEventRaiser _eventRaiser;
		private readonly ILogger _logger;
		/// <summary>
		/// Serializes Disconnect and the heartbeat's Disconnected handler so that two teardowns
		/// cannot interleave.
		/// </summary>
		private readonly object _locker = new object();

		/// <summary>
		/// Both clients are replaced on each Connect and are disposed and set to null by
		/// SetDisconnected, so they are null while disconnected.
		/// </summary>
		private IIpcPushClient _pushClient;
		private IIpcRestClient _restClient;

		#endregion Private properties

		#region Constructor

		public AppStateModel(IOptions options,
			IDeviceInfo deviceHelper,
			IConnectionTimeManager connectionTimeManager,
			AppInfo appInfo,
			IHeartBeatController heartBeatController,
			NativeLib nativeLib,
			IConnectionTimer connectionTimer,
			IAppCenterManager appCenterManager,
			IServerCompatibility serverCompatibility,
			IErrorFormatter errorFormatter,
			IEventRaiser eventRaiser,
			ILogger logger)
		{
			_options = options;
			_deviceHelper = deviceHelper;
			_connectionTimeManager = connectionTimeManager;
			_appInfo = appInfo;
			_heartBeatController = heartBeatController;
			_nativeLib = nativeLib;
			_connectionTimer = connectionTimer;
			_appCenterManager = appCenterManager;
			_serverCompatibility = serverCompatibility;
			_errorFormatter = errorFormatter;
			_eventRaiser = eventRaiser;
			_logger = logger;

			// A heartbeat failure ends up in SetDisconnected with listeners notified.
			_heartBeatController.Disconnected += HeartBeatController_Disconnected;
		}
		#endregion Constructor

		#region Public properties

		public bool IsConnectedToServer => _isConnectedToServer;

		#endregion Public properties

		#region Connection

		public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

		/// <summary>
		/// Blocks the calling thread for up to 3 s per request (two requests), and returns a
		/// failure Result rather than throwing.
		/// </summary>
		public Result<ConnectionError> Connect(string restServerAddress, bool isManualConnection)
		{
			try
			{
				// The address is passed as the client's string constructor argument and stored in
				// the field first, so the SetDisconnected calls on the failure paths dispose it.
				_restClient = App.Container.Resolve<IIpcRestClient>(new TypedParameter(typeof(string), restServerAddress));

				// check serverinfo availability and version compatibility
				if (!_restClient.TryRequest<ServerInfoRequest, ServerInfoResponse>(new ServerInfoRequest(), out ServerInfoResponse serverInfoResponse, TimeSpan.FromSeconds(3)))
				{
					// Listeners get a disconnected event even if no connection existed before this
					// call.
					SetDisconnected(updateListeners: true);
					_appCenterManager.TrackConnectionProblem(ConnectionErrorEnum.CantFindServer, isManualConnection);
					return Result<ConnectionError>.CreateFailure(new ConnectionError(string.Format(_errorFormatter.FormatError(100), restServerAddress), ConnectionErrorEnum.CantFindServer));
				}
				if (!_serverCompatibility.CheckServerCompatibility(serverInfoResponse.Version))
				{
					SetDisconnected(updateListeners: true);
					_appCenterManager.TrackConnectionProblem(ConnectionErrorEnum.ServerNotCompatible, isManualConnection);
					return Result<ConnectionError>.CreateFailure(new ConnectionError(string.Format(_errorFormatter.FormatError(104), restServerAddress), ConnectionErrorEnum.ServerNotCompatible));
				}

				// Registration sends the player name, the user id, the client type and the app
				// version code; a timeout or a transport failure counts as not responding.
				if (!_restClient.TryRequest<ControllerRegisterRequest, ControllerRegisterResponse>(
					new ControllerRegisterRequest(_options.PlayerName, _deviceHelper.GetUserId(), _deviceHelper.GetClientType(), _appInfo.AppVersionCode),
					out ControllerRegisterResponse response,
					TimeSpan.FromSeconds(3)))
				{
					SetDisconnected(updateListeners: true);
					_appCenterManager.TrackConnectionProblem(ConnectionErrorEnum.ServerIsNotresponding, isManualConnection);
					return Result<ConnectionError>.CreateFailure(new ConnectionError(_errorFormatter.FormatError(101), ConnectionErrorEnum.ServerIsNotresponding));
				}

				// The request got through but the server refused the controller, so the server's
				// own message is formatted for the user.
				if (!response.IsConnected)
				{
					SetDisconnected(updateListeners: true);
					_appCenterManager.TrackConnectionProblem(ConnectionErrorEnum.ServerSideError, isManualConnection);
					return Result<ConnectionError>.CreateFailure(new ConnectionError(_errorFormatter.FormatServerError(response.ErrorMessage), ConnectionErrorEnum.ServerSideError));
				}

				byte controllerId = response.ControllerId;
				string sinkServerAddress = $"{restServerAddress.Substring(0, restServerAddress.IndexOf(":"))}:{serverInfoResponse.SinkPort}";

				_pushClient = App.Container.Resolve<IIpcPushClient>(new TypedParameter(typeof(string), sinkServerAddress));

				// The state is marked connected and listeners are told before heartbeats begin, so
				// a heartbeat failure always finds a connected state to tear down.
				SetConnected(restServerAddress, sinkServerAddress, controllerId, isExternalChange: false, isManualConnection);
				_heartBeatController.Start(restServerAddress, controllerId);

				return Result<ConnectionError>.CreateSuccess();
			}
			catch (Exception ex)
			{
				// Any exception, including one thrown while resolving a client or building the
				// sink address, leaves the model disconnected and is reported as
				// UnhandledAppError.
				SetDisconnected(updateListeners: true);
				_heartBeatController.Stop();
				_appCenterManager.TrackAppStateError(ex);
				_logger.Error(_errorFormatter.FormatError(102), ex);
				return Result<ConnectionError>.CreateFailure(new ConnectionError(_errorFormatter.FormatError(102), ConnectionErrorEnum.UnhandledAppError));
			}
		}

		/// <summary>
		/// Runs the blocking Connect on the thread pool so that the caller's thread is not held for
		/// the request timeouts.
		/// </summary>
		public Task<Result<ConnectionError>> ConnectAsync(string restServerAddress, bool isManualConnection)
		{
			return Task.Run(() =>
			{
				return Connect(restServerAddress, isManualConnection);
			});
		}

		/// <summary>
		/// Probe only: the client is disposed by the using block, no connection field changes, no
		/// event is raised, and the try-register response is discarded, so only transport success
		/// counts.
		/// </summary>
		public Result<ConnectionError> TryConnect(string restServerAddress, bool isManualConnection)
		{
			try
			{
				using (IIpcRestClient localRestClient = App.Container.Resolve<IIpcRestClient>(new TypedParameter(typeof(string), restServerAddress)))
				{
					if (!localRestClient.TryRequest<ServerInfoRequest, ServerInfoResponse>(new ServerInfoRequest(), out ServerInfoResponse serverInfoResponse, TimeSpan.FromSeconds(3)))
					{
						_appCenterManager.TrackConnectionProblem(ConnectionErrorEnum.CantFindServer, isManualConnection);
						return Result<ConnectionError>.CreateFailure(new ConnectionError(string.Format(_errorFormatter.FormatError(100), restServerAddress), ConnectionErrorEnum.CantFindServer));
					}
					if (!_serverCompatibility.CheckServerCompatibility(serverInfoResponse.Version))
					{
						_appCenterManager.TrackConnectionProblem(ConnectionErrorEnum.ServerNotCompatible, isManualConnection);
						return Result<ConnectionError>.CreateFailure(new ConnectionError(string.Format(_errorFormatter.FormatError(104), restServerAddress), ConnectionErrorEnum.ServerNotCompatible));
					}

					if (!localRestClient.TryRequest<ControllerTryRegisterRequest, ControllerTryRegisterResponse>(
						new ControllerTryRegisterRequest(_options.PlayerName, _deviceHelper.GetUserId(), _deviceHelper.GetClientType(), _appInfo.AppVersionCode),
						out _,
						TimeSpan.FromSeconds(3)))
					{
						_appCenterManager.TrackConnectionProblem(ConnectionErrorEnum.ServerIsNotresponding, isManualConnection);
						return Result<ConnectionError>.CreateFailure(new ConnectionError(_errorFormatter.FormatError(101), ConnectionErrorEnum.ServerIsNotresponding));
					}

					return Result<ConnectionError>.CreateSuccess();
				}
			}
			catch (Exception ex)
			{
				_appCenterManager.TrackAppStateError(ex);
				_logger.Error(_errorFormatter.FormatError(105), ex);
				return Result<ConnectionError>.CreateFailure(new ConnectionError(_errorFormatter.FormatError(105), ConnectionErrorEnum.UnhandledAppError));
			}
		}

		public Task<Result<ConnectionError>> TryConnectAsync(string restServerAddress, bool isManualConnection)
		{
			return Task.Run(() =>
			{
				return TryConnect(restServerAddress, isManualConnection);
			});
		}

		/// <summary>
		/// Re-sends the registration on the current client with a 5 s timeout and marks a
		/// reconnection whether or not it succeeds; when not connected it does nothing and returns
		/// true.
		/// </summary>
		public bool Reconnect()
		{
			if (_isConnectedToServer)
			{
				bool result = _restClient.TryRequest<ControllerRegisterRequest, ControllerRegisterResponse>(
					new ControllerRegisterRequest(_options.PlayerName, _deviceHelper.GetUserId(), _deviceHelper.GetClientType(), _appInfo.AppVersionCode),
					out ControllerRegisterResponse _,
					TimeSpan.FromSeconds(5));
				_reconnectionDone = true;
				return result;
			}

			return true;
		}

		/// <summary>
		/// Stops heartbeats before sending the disconnect request; local state is cleared even if
		/// the server does not answer within 2 s, and the return value only says whether it
		/// answered.
		/// </summary>
		public bool Disconnect(bool updateListeners)
		{
			try
			{
				lock (_locker)
				{
					if (_isConnectedToServer)
					{
						_heartBeatController.Stop();
						bool success = _restClient.TryRequest(new ControllerDisconnectRequest(_controllerId), TimeSpan.FromSeconds(2));
						SetDisconnected(updateListeners);
						return success;
					}
					// Nothing to tear down counts as success.
					return true;
				}
			}
			catch (Exception ex)
			{
				_appCenterManager.TrackAppStateError(ex);
				_logger.Error("Error in Disconnect", ex);
				return false;
			}
		}

		public Task<bool> DisconnectAsync(bool updateListeners)
		{
			return Task.Run(() =>
			{
				return Disconnect(updateListeners);
			});
		}

		#endregion Connection

		#region pushes

		/// <summary>
		/// Input is dropped silently while disconnected; the topic byte carries the controller id.
		/// </summary>
		public void Push(ButtonStateChangedRequest message)
		{
			if (_isConnectedToServer)
			{
				_pushClient.PushWithTopic(_pushTopic, message);
			}
		}

		public void Push(JoystickStateChangedRequest message)
		{
			if (_isConnectedToServer)
			{
				_pushClient.PushWithTopic(_pushTopic, message);
			}
		}

		public void Push(JoystickArrowStateChangedRequest message)
		{
			if (_isConnectedToServer)
			{
				_pushClient.PushWithTopic(_pushTopic, message);
			}
		}

		#endregion pushes

		#region Private methods

		/// <summary>
		/// Records the addresses and the id, restarts the date and the reconnection flag, saves the
		/// REST address as the last connected server, starts the connection timer and resets the
		/// time manager before raising the connected event.
		/// </summary>
		private void SetConnected(string restAddress, string sinkAddress, byte controllerId, bool isExternalChange, bool isManualConnection)
		{
			_isConnectedToServer = true;
			_restServerAddress = restAddress;
			_sinkServerAddress = sinkAddress;
			_controllerId = controllerId;
			_connectionDate = DateTime.Now;
			_reconnectionDone = false;
			_pushTopic[0] = controllerId;
			_options.LastConnectedServerAddress = restAddress;
			_connectionTimer.Start();
			_connectionTimeManager.Reset();
			_appCenterManager.TrackUserManualConnection(isManualConnection);
			_eventRaiser.SafeRaiseEvents(ConnectionStateChanged, nameof(ConnectionStateChanged), this, new ConnectionStateEventArgs(isConnected: true, isExternalChange));
		}

		/// <summary>
		/// When isExternalChange is true the heartbeat and the connection timer are left running;
		/// every call reports _connectionDate and _reconnectionDone, including calls from failed
		/// Connect attempts.
		/// </summary>
		private void SetDisconnected(bool updateListeners, bool isExternalChange = false)
		{
			_isConnectedToServer = false;
			_restServerAddress = string.Empty;
			_sinkServerAddress = string.Empty;
			_controllerId = 0;
			_pushTopic[0] = 0xFF;

			_restClient?.Dispose();
			_pushClient?.Dispose();

			_restClient = null;
			_pushClient = null;

			if (!isExternalChange)
			{
				_heartBeatController.Stop();
				_connectionTimer.Stop();
			}

			_appCenterManager.TrackConnectionTime(_connectionDate, _reconnectionDone);

			if (updateListeners)
			{
				_eventRaiser.SafeRaiseEvents(ConnectionStateChanged, nameof(ConnectionStateChanged), this, new ConnectionStateEventArgs(isConnected: false, isExternalChange));
			}
		}

		/// <summary>
		/// The heartbeat has already stopped itself; the lock keeps this teardown from overlapping
		/// a concurrent Disconnect.
		/// </summary>
		private void HeartBeatController_Disconnected(object sender, System.EventArgs e)
		{
			lock (_locker)
			{
				SetDisconnected(updateListeners: true);
			}
		}

		#endregion Private methods
	}
}
