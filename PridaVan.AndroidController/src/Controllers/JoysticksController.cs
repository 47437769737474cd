/*
 * Wires both analog sticks and their click buttons to the base controller. Each of the four views
 * is looked up separately and subscribed only if present, so a layout missing any of them still
 * initializes and Init returns true. Stick movement goes through OnJoystickEvent with a left or
 * right flag. Stick clicks go through one handler that maps the sender's id to LeftStick or
 * RightStick.
 */
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.CustomControls;
using PridaVan.AndroidController.CustomControls.CustomEventArgs;
using PridaVan.Common;
using PridaVan.Ipc.Messages;
using PridaVan.Ipc.Messages.Enums;

namespace PridaVan.AndroidController.Controllers
{
    internal class JoysticksController : BaseButtonController
    {
        private JoystickControl _rightJoystickControl;
        private JoystickControl _leftJoystickControl;
        private CustomButton _rightJoystickButton;
        private CustomButton _leftJoystickButton;

        public JoysticksController(AppStateModel appStateModel, IVibrationHelper vibrationHelper, IMainDialogsFragmentSwitcher mainDialogsFragmentSwitcher, ILogger logger) : base(appStateModel, vibrationHelper, mainDialogsFragmentSwitcher, logger)
        {

        }

        public override bool Init(View view)
        {
            _rightJoystickControl = view.FindViewById<JoystickControl>(Resource.Id.joystickRightControl);
            
            if (_rightJoystickControl != null)
            {
                // true marks the right stick in the joystick request.
                _rightJoystickControl.JoystickPositionEvent += (sender, e) =>  OnJoystickEvent(true, e);
            }

            _rightJoystickButton = view.FindViewById<CustomButton>(Resource.Id.buttonRightStickCustomButton);
           
            if (_rightJoystickButton != null)
            {
                _rightJoystickButton.ButtonPressedChanged += OnButtonPressedChanged;
            }

            _leftJoystickControl = view.FindViewById<JoystickControl>(Resource.Id.joystickLeftControl);
            
            if (_leftJoystickControl != null)
            {
                // false marks the left stick.
                _leftJoystickControl.JoystickPositionEvent += (sender, e) => OnJoystickEvent(false, e);
            }

            _leftJoystickButton = view.FindViewById<CustomButton>(Resource.Id.buttonLeftStickCustomButton);
            
            if (_leftJoystickButton != null)
            {
                _leftJoystickButton.ButtonPressedChanged += OnButtonPressedChanged;
            }

            // Returns true even when no joystick view was found.
            return true;
        }

        /// <summary>
        /// Both click buttons share this handler; ids other than the two stick buttons are ignored.
        /// </summary>
        private void OnButtonPressedChanged(object sender, ButtonPressedEventArgs e)
        {
            ButtonType buttonType;

            switch ((sender as Button).Id)
            {
                case Resource.Id.buttonLeftStickCustomButton:
                    buttonType = ButtonType.JoystickLeft;
                    break;
                case Resource.Id.buttonRightStickCustomButton:
                    buttonType = ButtonType.JoystickRight;
                    break;
                default:
                    return;
            }

            // Example: pressing the left stick button gives LeftStick with ButtonPress, so the
            // base vibrates and pushes LeftStick as pressed.
            OnButtonEvent(buttonType, e.Pressed ? MotionEventActions.ButtonPress : MotionEventActions.ButtonRelease);
        }
    }
}
