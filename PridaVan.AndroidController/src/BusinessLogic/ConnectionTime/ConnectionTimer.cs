/*
 * Counts up the length of a time-limited connection once a second on a System.Threading timer and
 * reports it through three events. Start resets the counters and reads the allowed time from the
 * connection time manager once. Ads rewarded during a session therefore change the limit only at
 * the next Start. Each tick raises a progress event, raises the warning once when two minutes or
 * less remain, and at the limit stops the timer and raises the end event. Events go through the
 * event raiser's asynchronous form, so handlers run off the timer thread.
 */
using System;
using System.Threading;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic.Events;
using PridaVan.Common;

namespace PridaVan.AndroidController.BusinessLogic.ConnectionTime
{
    internal class ConnectionTimer : IConnectionTimer
    {
        private readonly Timer _timer;
        private readonly IConnectionTimeManager _connectionTimeManager;
        private readonly IEventRaiser _eventRaiser;
        private readonly ILogger _logger;
        private readonly TimeSpan _changeTime = TimeSpan.FromSeconds(1);
        private readonly TimeSpan _timesWillEndUpSoonWarningTime = TimeSpan.FromMinutes(2);

        public ConnectionTimer(IConnectionTimeManager connectionTimeManager, IEventRaiser eventRaiser, ILogger logger)
        {
            _connectionTimeManager = connectionTimeManager;
            _eventRaiser = eventRaiser;
            _logger = logger;
            _timer = new Timer(Ticker);
        }

        private bool _connectionTimeWillEndUpSoonEventRaised;
        private int _currentProgress;

        private TimeSpan _allowedConnectionTime;
        private TimeSpan _currentConnectionTime;

        public int Progress => _currentProgress;

        public event EventHandler<ConnectionTimeEventArgs> ConnectionTimeChangedEvent;

        public event EventHandler ConnectionTimeWillEndUpSoonEvent;

        public event EventHandler ConnectionTimeEndedEvent;
        
        public void Start()
        {
            _connectionTimeWillEndUpSoonEventRaised = false;
            _currentConnectionTime = new TimeSpan(0);
            _currentProgress = 0;
            _allowedConnectionTime = _connectionTimeManager.GetAllowedConnectionTime();

            // Due time zero makes the first tick fire at once; that tick already adds one second,
            // so the first reported elapsed time is one second.
            _timer.Change(new TimeSpan(0), _changeTime);
        }

        public void Stop()
        {
            // A due time and period of -1 disable the timer without disposing it, so Start can run
            // it again.
            _timer.Change(-1, -1);
        }

        private void Ticker(object state)
        {
            _currentConnectionTime = _currentConnectionTime.Add(_changeTime);
            var remaningTime = _allowedConnectionTime - _currentConnectionTime;
            // For example, 600 s allowed and 150 s elapsed gives 100*150/600 = 25; the cast drops
            // any fraction.
            var progress = (int) (100d * _currentConnectionTime.TotalSeconds / _allowedConnectionTime.TotalSeconds);
            _currentProgress = progress;
            _eventRaiser.SafeRaiseEventsAsync(ConnectionTimeChangedEvent, nameof(ConnectionTimeChangedEvent), this, new ConnectionTimeEventArgs
            {
                Progress = progress,
                RemaningTime = remaningTime
            });

            // The flag is reset only in Start, so there is one warning per session. With 10
            // minutes allowed, it fires on the tick where 120 s remain.
            if (!_connectionTimeWillEndUpSoonEventRaised && remaningTime <= _timesWillEndUpSoonWarningTime)
            {
                _connectionTimeWillEndUpSoonEventRaised = true;
                _eventRaiser.SafeRaiseEventsAsync(ConnectionTimeWillEndUpSoonEvent, nameof(ConnectionTimeWillEndUpSoonEvent), this);
            }

            // At the limit the timer is stopped before the end event is raised, so the end event
            // is raised once for that tick.
            if (_currentConnectionTime >= _allowedConnectionTime)
            {
                Stop();
                _eventRaiser.SafeRaiseEventsAsync(ConnectionTimeEndedEvent, nameof(ConnectionTimeEndedEvent), this);
            }


        }
    }
}
