/*
 * Keeps a list of game servers found through network broadcasts and prunes servers that stop
 * answering. A broadcast listener resolved from the Autofac container feeds OnBroadcastsReceive,
 * which asks each new host for server info before adding it. ValidateGamesListAsync drops servers
 * that fail a heartbeat, and RemoveGameServerFromList drops one by REST address. All three change
 * the shared list under one lock and report each change through GameServersListChanged with a
 * copied list. StartListenning must run before discovery begins, and StopListenning detaches and
 * disposes the listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using PridaVan.AndroidController.Abstractions;
using PridaVan.Common;
using PridaVan.AndroidController.BusinessLogic.GameServerList;
using PridaVan.Ipc.Base;
using PridaVan.Ipc.Base.Abstraction;
using PridaVan.Ipc.Messages;

namespace PridaVan.AndroidController.BusinessLogic
{
    public class SerwerListener
    {
        private bool _isListenning;
        private IIpcBroadcastListener<ServerBroadcastDto> _listener;
        private readonly IEventRaiser _eventRaiser;
        private readonly IErrorFormatter _errorFormatter;
        private readonly ILogger _logger;
        private readonly object _locker = new object();
        public event EventHandler<ServerListChangedEventArgs> GameServersListChanged;

        private List<GameServerItem> _gameServers = new List<GameServerItem>();

        public SerwerListener(IEventRaiser eventRaiser, IErrorFormatter errorFormatter, ILogger logger)
        {
            _eventRaiser = eventRaiser;
            _errorFormatter = errorFormatter;
            _logger = logger;
        }

        public List<GameServerItem> GameServers => _gameServers.ToList();

        /// <summary>
        /// Calling this again while already listening returns true without creating a second
        /// listener. StartListenningAsync is not awaited, so only exceptions thrown before it
        /// yields are caught and turned into false.
        /// </summary>
        public bool StartListenning()
        {
            try
            {
                if (_isListenning)
                {
                    return true;
                }

                _listener = App.Container.Resolve<IIpcBroadcastListener<ServerBroadcastDto>>();
                _listener.OnBroadcastsReceive += OnBroadcastsReceive;
                _listener.StartListenningAsync();
                _isListenning = true;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public void StopListenning()
        {
            if (!_isListenning)
            {
                return;
            }
            // Unsubscribing before Dispose stops further callbacks into the list. Resetting the
            // flag lets a later StartListenning resolve a fresh listener.
            _listener.OnBroadcastsReceive -= OnBroadcastsReceive;
            _listener.Dispose();
            _listener = null;
            _isListenning = false;
        }

        public Task ValidateGamesListAsync()
        {
            return Task.Run(() =>
            {
                // The lock is held through every heartbeat, and each heartbeat may wait one
                // second. With three silent servers, other list operations therefore wait about
                // three seconds. Walking from the end means RemoveAt(i) only shifts entries that
                // were already checked.
                lock (_locker)
                {
                    //// for loop because serwer can be removed from list while loop
                    for (var i = _gameServers.Count - 1; i >= 0; i--)
                    {
                        using (var lifetimeScope = App.Container.BeginLifetimeScope())
                        {
                            // Each server gets its own lifetime scope, so the REST client built
                            // for its address is released after one heartbeat.
                            var client = lifetimeScope.Resolve<IIpcRestClient>(new TypedParameter(typeof(string), _gameServers[i].RestAddress));
                            var isRequestSuccessful = client.TryRequest<HeartbeatRequest, HeartbeatResponse>(new HeartbeatRequest(), out _, TimeSpan.FromSeconds(1));

                            if (!isRequestSuccessful)
                            {
                                _gameServers.RemoveAt(i);
                                _eventRaiser.SafeRaiseEvents(GameServersListChanged, nameof(GameServersListChanged), this, new ServerListChangedEventArgs(_gameServers));
                            }
                        }
                    }
                }
            });
        }

        public void RemoveGameServerFromList(string restAddress)
        {
            lock (_locker)
            {
                // If no server has this address, Remove receives null and leaves the list
                // unchanged, but the event is still raised.
                var serverToRemove = _gameServers.FirstOrDefault(g => g.RestAddress == restAddress);
                _gameServers.Remove(serverToRemove);
            _eventRaiser.SafeRaiseEvents(GameServersListChanged, nameof(GameServersListChanged), this, new ServerListChangedEventArgs(_gameServers));
            }
        }

        private void OnBroadcastsReceive(object sender, BroadcastEventArg<ServerBroadcastDto> broadcastEventArg)
        {
            lock (_locker)
            {
                // Servers are deduplicated by IP address, so repeated broadcasts from a known host
                // stop at this check.
                if (!_gameServers.Any(e => e.IpAddress == broadcastEventArg.Dto.IpAddress))
                {
                    try
                    {
                        using (var lifetimeScope = App.Container.BeginLifetimeScope())
                        {
                            var client = lifetimeScope.Resolve<IIpcRestClient>(new TypedParameter(typeof(string), broadcastEventArg.Dto.RestAddress));
                            // Waits up to three seconds for server info while holding the lock. A
                            // failure logs code 301 and returns without adding a server or raising
                            // the event.
                            var isRequestSuccessful = client.TryRequest(new ServerInfoRequest(), out ServerInfoResponse response, TimeSpan.FromSeconds(3));


                            if (!isRequestSuccessful)
                            {
                                _logger.Error(_errorFormatter.FormatError(301));
                                return;
                            }

                            var gameServer = new GameServerItem(response, broadcastEventArg.Dto);
                            _gameServers.Add(gameServer);
                        }
                        // The event is invoked directly rather than through the event raiser. A
                        // throwing handler therefore lands in the catch below and is logged as
                        // code 302, after the server was already added.
                        GameServersListChanged?.Invoke(this, new ServerListChangedEventArgs(_gameServers));
                    }
                    catch (Exception e)
                    {
                        _logger.Error(_errorFormatter.FormatError(302), e);
                    }
                }
            }
        }

        public class ServerListChangedEventArgs : EventArgs
        {
            public ServerListChangedEventArgs(List<GameServerItem> gameServers)
            {
                // Copies the list so handlers get a snapshot that later additions or removals do
                // not change.
                GameServers = gameServers.ToList();
            }

            public List<GameServerItem> GameServers { get; set; }
        }
    }
}
