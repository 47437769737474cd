/*
 * Connects the joystick-arrows control to the base controller, which sends each arrow event as a
 * joystick-arrow request unless a dialog is shown.
 */
using Android.Views;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.CustomControls;
using PridaVan.AndroidController.CustomControls.CustomEventArgs;
using PridaVan.Common;
using PridaVan.Ipc.Messages;
using PridaVan.Ipc.Messages.Enums;

namespace PridaVan.AndroidController.Controllers
{
    internal class JoystickArrowsController : BaseButtonController
    {
        private JoystickArrowsControl _joystickArrowsControl;

        public JoystickArrowsController(AppStateModel appStateModel, IVibrationHelper vibrationHelper, IMainDialogsFragmentSwitcher mainDialogsFragmentSwitcher, ILogger logger) : base(appStateModel, vibrationHelper, mainDialogsFragmentSwitcher, logger)
        {

        }

        public override bool Init(View view)
        {
            _joystickArrowsControl = view.FindViewById<JoystickArrowsControl>(Resource.Id.joystickArrowsControl);

            // Returns false when the layout has no such control, leaving nothing subscribed.
            if (_joystickArrowsControl == null) return false;

            // Only the event args are forwarded; the sender is dropped.
            _joystickArrowsControl.JoystickArrowEvent += (sender, e) => OnJoystickArrowEvent(e);

            return true;
        }

        /// <summary>
        /// Relies on Init having found the control, since it sets the stored control's visibility
        /// directly.
        /// </summary>
        public void ChangeVisibility(ViewStates viewStates)
        {
            _joystickArrowsControl.Visibility = viewStates;
        }
    }
}
