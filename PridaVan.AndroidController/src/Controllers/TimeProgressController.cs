/*
 * Keeps a two-bar countdown display in step with a connection timer and the app's connection
 * state. Init binds the views and has to run before Start, because the handlers write to those
 * views. Start subscribes to four events and Stop detaches the same four. Timer ticks drain both
 * bars together and update the remaining-time label, and the warning event swaps the blue bar for
 * the red one. A connection change resets both bars, and the end event asks the app state model to
 * disconnect. View updates are posted through MainThread.BeginInvokeOnMainThread so they run on
 * the UI thread.
 */
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.BusinessLogic.Events;
using System;
using Xamarin.Essentials;

namespace PridaVan.AndroidController.Controllers
{
    internal class TimeProgressController
    {
        private readonly AppStateModel _appStateModel;
        private readonly IVibrationHelper _vibrationHelper;
        private readonly IConnectionTimer _connectionTimer;

        private ProgressBar _progressBarBlue;
        private ProgressBar _progressBarRed;
        private TextView _progressText;
        /// <summary>
        /// Set by Init, but only the time-changed handler checks it: ticks that arrive before Init
        /// are dropped, while the other handlers assume the views already exist.
        /// </summary>
        private bool _inited = false;

        public TimeProgressController(AppStateModel appStateModel, IVibrationHelper vibrationHelper, IConnectionTimer connectionTimer)
        {
            _appStateModel = appStateModel;
            _vibrationHelper = vibrationHelper;
            _connectionTimer = connectionTimer;

        }

        public bool Init(View view)
        {
            _progressBarBlue = view.FindViewById<ProgressBar>(Resource.Id.progressBarBlue);
            _progressBarRed = view.FindViewById<ProgressBar>(Resource.Id.progressBarRed);
            // Both bars always get the same value, so swapping their visibility never changes the
            // shown fill: full when already connected, empty otherwise.
            _progressBarBlue.Progress = _progressBarRed.Progress = _appStateModel.IsConnectedToServer ? 100 : 0;
            _progressBarRed.Visibility = ViewStates.Gone;
            _progressBarBlue.Visibility = ViewStates.Visible;
            _progressText = view.FindViewById<TextView>(Resource.Id.progressText);
            _inited = true;
            return true;
        }

        public void Start()
        {
            // Each call adds one more subscription per event, so a second Start without a Stop in
            // between makes every handler run twice.
            _appStateModel.ConnectionStateChanged += AppStateModel_ConnectionStateChanged;
            _connectionTimer.ConnectionTimeChangedEvent += ConnectionTimer_ConnectionTimeChangedEvent;
            _connectionTimer.ConnectionTimeWillEndUpSoonEvent += ConnectionTimer_ConnectionTimeWillEndUpSoonEvent;
            _connectionTimer.ConnectionTimeEndedEvent += ConnectionTimer_ConnectionTimeEndedEvent;
        }

        public void Stop()
        {
            _appStateModel.ConnectionStateChanged -= AppStateModel_ConnectionStateChanged;
            _connectionTimer.ConnectionTimeChangedEvent -= ConnectionTimer_ConnectionTimeChangedEvent;
            _connectionTimer.ConnectionTimeWillEndUpSoonEvent -= ConnectionTimer_ConnectionTimeWillEndUpSoonEvent;
            _connectionTimer.ConnectionTimeEndedEvent -= ConnectionTimer_ConnectionTimeEndedEvent;
        }

        private void AppStateModel_ConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (e.IsConnected)
                {
                    _progressBarBlue.Progress = _progressBarRed.Progress = 100;
                }
                else
                {
                    _progressBarBlue.Progress = _progressBarRed.Progress = 0;
                }
                // The label is reset on both connect and disconnect, and red is hidden so that a
                // new connection starts on the blue bar.
                _progressText.Text = "00:00:00";
                _progressBarRed.Visibility = ViewStates.Gone;
                _progressBarBlue.Visibility = ViewStates.Visible;
            });
        }

        private void ConnectionTimer_ConnectionTimeEndedEvent(object sender, EventArgs e)
        {
            // Not posted to the main thread, unlike the other handlers; the model call runs on
            // whichever thread raised the event.
            _appStateModel.Disconnect(true);
        }

        private void ConnectionTimer_ConnectionTimeChangedEvent(object sender, ConnectionTimeEventArgs e)
        {
            if (_inited == false)
            {
                return;
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Progress counts up as time is used, so the bars show what remains: e.Progress 25
                // fills them to 75.
                _progressBarBlue.Progress = _progressBarRed.Progress = 100 - e.Progress;
                // From one hour on the hours field is shown: 1 h 30 min prints 01:30:00, while
                // 45 min prints 45:00.
                if (e.RemaningTime >= TimeSpan.FromMinutes(60))
                {
                    _progressText.Text = e.RemaningTime.ToString("hh\\:mm\\:ss");
                }
                else
                {
                    _progressText.Text = e.RemaningTime.ToString("mm\\:ss");
                }
            });
        }

        private void ConnectionTimer_ConnectionTimeWillEndUpSoonEvent(object sender, EventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _progressBarRed.Visibility = ViewStates.Visible;
                _progressBarBlue.Visibility = ViewStates.Gone;
            });
        }
    }
}
