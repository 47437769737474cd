/*
 * Forwards presses and releases of the A, X and Y face buttons to the shared button-event path of
 * BaseButtonController. Init attaches a single handler to all three buttons. That handler maps the
 * sender's view id to a ButtonType and passes the press state on.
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
    internal class XBoxMenuButtonsController : BaseButtonController
    {
        public XBoxMenuButtonsController(
            AppStateModel appStateModel,
            IVibrationHelper vibrationHelper,
            IMainDialogsFragmentSwitcher mainDialogsFragmentSwitcher,
            ILogger logger)
            : base(appStateModel, vibrationHelper, mainDialogsFragmentSwitcher, logger)
        {
        }

        public override bool Init(View view)
        {
            return TryInitFromButtons(view);
        }

        /// <summary>
        /// All three buttons share OnButtonPressedChanged, so adding a button needs both a
        /// subscription here and a matching case in its switch.
        /// </summary>
        private bool TryInitFromButtons(View view)
        {
            var buttonY = view.FindViewById<CustomButton>(Resource.Id.buttonY);
            buttonY.ButtonPressedChanged += OnButtonPressedChanged;

            var buttonA = view.FindViewById<CustomButton>(Resource.Id.buttonA);
            buttonA.ButtonPressedChanged += OnButtonPressedChanged;

            var buttonX = view.FindViewById<CustomButton>(Resource.Id.buttonX);
            buttonX.ButtonPressedChanged += OnButtonPressedChanged;

            return true;
        }

        private void OnButtonPressedChanged(object sender, ButtonPressedEventArgs e)
        {
            ButtonType button;
            // The view id, not a tag, decides which button it is; any other id returns without
            // sending anything.
            switch ((sender as Button).Id)
            {
                case Resource.Id.buttonA:
                    button = ButtonType.A;
                    break;
                case Resource.Id.buttonX:
                    button = ButtonType.X;
                    break;
                case Resource.Id.buttonY:
                    button = ButtonType.Y;
                    break;
                default:
                    return;
            }
            // Pressed true maps to ButtonPress and false to ButtonRelease, both going through the
            // base class.
            OnButtonEvent(buttonType: button, e.Pressed ? MotionEventActions.ButtonPress : MotionEventActions.ButtonRelease);
        }
    }
}
