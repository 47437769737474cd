/*
 * Maps the four arrow buttons of the layout onto the gamepad's D-pad. Init finds each arrow by its
 * resource id and attaches one shared handler. The handler picks DpadUp, DpadDown, DpadLeft or
 * DpadRight from the sender's id and passes it with the press state to the base controller, which
 * drops it while a dialog is open and otherwise pushes it to the app state model.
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
    internal class ArrowsController : BaseButtonController
    {
        private CustomButton _buttonUp;
        private CustomButton _buttonDown;
        private CustomButton _buttonLeft;
        private CustomButton _buttonRight;

        public ArrowsController(AppStateModel appStateModel, IVibrationHelper vibrationHelper, IMainDialogsFragmentSwitcher mainDialogsFragmentSwitcher, ILogger logger) : base(appStateModel, vibrationHelper, mainDialogsFragmentSwitcher, logger)
        {

        }

        /// <summary>
        /// Call with the inflated layout before the arrows are pressed; it always returns true.
        /// </summary>
        public override bool Init(View view)
        {
            _buttonUp = view.FindViewById<CustomButton>(Resource.Id.buttonUpCustomButton);
            _buttonUp.ButtonPressedChanged += OnButtonPressedChanged;

            _buttonDown = view.FindViewById<CustomButton>(Resource.Id.buttonDownCustomButton);
            _buttonDown.ButtonPressedChanged += OnButtonPressedChanged;

            _buttonLeft = view.FindViewById<CustomButton>(Resource.Id.buttonLeftCustomButton);
            _buttonLeft.ButtonPressedChanged += OnButtonPressedChanged;

            _buttonRight = view.FindViewById<CustomButton>(Resource.Id.buttonRightCustomButton);
            _buttonRight.ButtonPressedChanged += OnButtonPressedChanged;

            return true;
        }

        /// <summary>
        /// Example: releasing the left arrow arrives with view id buttonLeftCustomButton and
        /// Pressed false, giving DpadLeft with ButtonRelease; unknown ids return early.
        /// </summary>
        private void OnButtonPressedChanged(object sender, ButtonPressedEventArgs e)
        {
            ButtonType buttonType;

            switch ((sender as Button).Id)
            {
                case Resource.Id.buttonUpCustomButton:
                    buttonType = ButtonType.Up;
                    break;
                case Resource.Id.buttonDownCustomButton:
                    buttonType = ButtonType.Down;
                    break;
                case Resource.Id.buttonLeftCustomButton:
                    buttonType = ButtonType.Left;
                    break;
                case Resource.Id.buttonRightCustomButton:
                    buttonType = ButtonType.Right;
                    break;
                default:
                    return;
            }

            // ButtonPress vibrates the phone before the pressed state is pushed; ButtonRelease
            // pushes the released state without vibrating.
            OnButtonEvent(buttonType, e.Pressed ? MotionEventActions.ButtonPress : MotionEventActions.ButtonRelease);
        }
    }
}
