/*
 * Shared base for the controllers that turn on-screen input into requests pushed to the app state
 * model. Subclasses wire their views in Init and call the protected methods. Each of these methods
 * first returns without sending anything while a dialog is shown, so input under an open dialog is
 * dropped.
 */
using Android.Views;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.CustomControls.CustomEventArgs;
using PridaVan.Common;
using PridaVan.Ipc.Messages;
using PridaVan.Ipc.Messages.Enums;

namespace PridaVan.AndroidController.Controllers
{
    internal abstract class BaseButtonController
    {
        private readonly AppStateModel _appStateModel;
        private readonly IVibrationHelper _vibrationHelper;
        private readonly IMainDialogsFragmentSwitcher _mainDialogsFragmentSwitcher;
        private readonly ILogger _logger;

        public BaseButtonController(AppStateModel appStateModel, IVibrationHelper vibrationHelper, IMainDialogsFragmentSwitcher mainDialogsFragmentSwitcher, ILogger logger)
        {
            _appStateModel = appStateModel;
            _vibrationHelper = vibrationHelper;
            _mainDialogsFragmentSwitcher = mainDialogsFragmentSwitcher;
            _logger = logger;
        }

        /// <summary>
        /// Returns whether the needed views were found; JoystickArrowsController returns false when
        /// its control is missing.
        /// </summary>
        public abstract bool Init(View view);

        protected void OnJoystickEvent(bool isRight, JoystickPositionEventArgs e)
        {
            if (_mainDialogsFragmentSwitcher.AnyDialogIsShown) return;

            // isRight picks the stick, true for right and false for left; X and Y are passed
            // through as the control reports them.
            _appStateModel.Push(new JoystickStateChangedRequest(isRight, e.X, e.Y));
        }

        protected void OnButtonEvent(ButtonType buttonType, MotionEventActions action)
        {
            if (_mainDialogsFragmentSwitcher.AnyDialogIsShown) return;

            _logger.Info($"{buttonType} - {action}");

            // Up, Cancel and ButtonRelease all mean released; Down and ButtonPress mean pressed
            // and also vibrate. Any other action is logged but not pushed.
            switch (action)
            {
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                case MotionEventActions.ButtonRelease:
                    _appStateModel.Push(new ButtonStateChangedRequest(buttonType, false));
                    break;
                case MotionEventActions.Down:
                case MotionEventActions.ButtonPress:
                    _vibrationHelper.VibrateAsync();
                    _appStateModel.Push(new ButtonStateChangedRequest(buttonType, true));
                    break;
            }
        }

        protected void OnJoystickArrowEvent(ArrowEventArgs args)
        {
            if (_mainDialogsFragmentSwitcher.AnyDialogIsShown) return;

            _appStateModel.Push(new JoystickArrowStateChangedRequest(args.ArrowType));
        }
    }
}
