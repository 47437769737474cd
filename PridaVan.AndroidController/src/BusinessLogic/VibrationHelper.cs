/*
 * Gives a 20 millisecond haptic pulse on a background task when the Vibrations option is on. The
 * first failure sets a flag that turns every later call into an already completed task. From then
 * on the vibrator is no longer tried.
 */
using System;
namespace PridaVan.AndroidController.BusinessLogic
{
    using System;
    using System.Threading.Tasks;

    using PridaVan.AndroidController.Abstractions;
    using PridaVan.AndroidController.Fragments.Other;
    using PridaVan.Common;

    using Plugin.CurrentActivity;

    using Xamarin.Essentials;

    internal class VibrationHelper : IVibrationHelper
    {
        private readonly IOptions _options;
        private readonly IAppCenterManager _appCenterManager;
        private readonly ILogger _logger;
        private readonly TimeSpan _duration = TimeSpan.FromMilliseconds(20);
        private bool _errorWhileVibration;

        public VibrationHelper(
            IOptions options,
            IAppCenterManager appCenterManager,
            ILogger logger)
        {
            this._options = options;
            this._appCenterManager = appCenterManager;
            this._logger = logger;
        }

        public Task VibrateAsync()
        {
            // The flag is checked before the task is queued. The Vibrations option is read inside
            // the task, so a disabled option still costs one task run.
            if (this._errorWhileVibration)
            {
                return Task.CompletedTask;
            }

            return Task.Run(() =>
            {
                if (!this._options.Vibrations)
                {
                    return;
                }

                try
                {
                    Vibration.Vibrate(this._duration);
                }
                catch (FeatureNotSupportedException fnes)
                {
                    this._errorWhileVibration = true;
                    this._logger.Info("Vibration is not supported", fnes);
                }
                catch (Exception ex)
                {
                    this._errorWhileVibration = true;

                    this._appCenterManager.TrackVibrationError(ex);
                    this._logger.Error("Vibration error", ex);
                }
            });
        }
    }
}
