/*
 * Turns presses of the four face buttons on the controller layout into X, Y, A and B gamepad
 * button states. Init looks up each button by resource id and hooks all four to one handler. The
 * handler tells them apart by the sender's id and hands the button type and press state to the
 * base controller, which pushes the change to the app state model.
 */
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.CustomControls;
using PridaVan.AndroidController.CustomControls.CustomEventArgs;
using PridaVan.Common;
using PridaVan.Ipc.Messages.Enums;

namespace PridaVan.AndroidController.Controllers
{
    internal class ABXYButtonsController : BaseButtonController
    {
        private CustomButton _buttonX;
        private CustomButton _buttonY;
        private CustomButton _buttonA;
        private CustomButton _buttonB;

        public ABXYButtonsController(AppStateModel appStateModel, IVibrationHelper vibrationHelper, IMainDialogsFragmentSwitcher mainDialogsFragmentSwitcher, ILogger logger) : base(appStateModel, vibrationHelper, mainDialogsFragmentSwitcher, logger)
        {

        }

        /// <summary>
        /// Must be called with the inflated layout before presses are reported; it always returns
        /// true.
        /// </summary>
        public override bool Init(View view)
        {
            _buttonX = view.FindViewById<CustomButton>(Resource.Id.buttonXCustomButton);
            _buttonX.ButtonPressedChanged += OnButtonPressedChanged;

            _buttonY = view.FindViewById<CustomButton>(Resource.Id.buttonYCustomButton);
            _buttonY.ButtonPressedChanged += OnButtonPressedChanged;

            _buttonA = view.FindViewById<CustomButton>(Resource.Id.buttonACustomButton);
            _buttonA.ButtonPressedChanged += OnButtonPressedChanged;

            _buttonB = view.FindViewById<CustomButton>(Resource.Id.buttonBCustomButton);
            _buttonB.ButtonPressedChanged += OnButtonPressedChanged;

            return true;
        }

        /// <summary>
        /// Events from a view whose id is not one of the four are ignored.
        /// </summary>
        private void OnButtonPressedChanged(object sender, ButtonPressedEventArgs e)
        {
            ButtonType buttonType;

            switch ((sender as Button).Id)
            {
                case Resource.Id.buttonXCustomButton:
                    buttonType = ButtonType.X;
                    break;
                case Resource.Id.buttonYCustomButton:
                    buttonType = ButtonType.Y;
                    break;
                case Resource.Id.buttonACustomButton:
                    buttonType = ButtonType.A;
                    break;
                case Resource.Id.buttonBCustomButton:
                    buttonType = ButtonType.B;
                    break;
                default:
                    return;
            }

            // A pressed change becomes ButtonPress, which the base treats like Down: it vibrates
            // and pushes a pressed state. A released change becomes ButtonRelease and pushes an
            // unpressed state.
            OnButtonEvent(buttonType, e.Pressed ? MotionEventActions.ButtonPress : MotionEventActions.ButtonRelease);
        }
    }
}
