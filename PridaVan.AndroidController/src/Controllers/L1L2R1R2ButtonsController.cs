/*
 * Sends the four shoulder buttons, L1, L2, R1 and R2, to the base controller as press and release
 * changes. The buttons are held only as locals in Init. After subscribing, each button holds a
 * reference to this controller's handler, and the handler tells the four apart by the sender's
 * view id.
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
    internal class L1L2R1R2ButtonsController : BaseButtonController
    {
        public L1L2R1R2ButtonsController(AppStateModel appStateModel, IVibrationHelper vibrationHelper, IMainDialogsFragmentSwitcher mainDialogsFragmentSwitcher, ILogger logger) : base(appStateModel, vibrationHelper, mainDialogsFragmentSwitcher, logger)
        {
        }

        /// <summary>
        /// Call with the inflated layout before the shoulder buttons are used; it always returns
        /// true.
        /// </summary>
        public override bool Init(View view)
        {
            var buttonL1 = view.FindViewById<CustomButton>(Resource.Id.buttonL1);
            buttonL1.ButtonPressedChanged += OnButtonPressedChanged;

            var buttonL2 = view.FindViewById<CustomButton>(Resource.Id.buttonL2);
            buttonL2.ButtonPressedChanged += OnButtonPressedChanged;

            var buttonR2 = view.FindViewById<CustomButton>(Resource.Id.buttonR2);
            buttonR2.ButtonPressedChanged += OnButtonPressedChanged;

            var buttonR1 = view.FindViewById<CustomButton>(Resource.Id.buttonR1);
            buttonR1.ButtonPressedChanged += OnButtonPressedChanged;
            return true;
        }

        /// <summary>
        /// Ids other than the four shoulder buttons return without sending anything.
        /// </summary>
        private void OnButtonPressedChanged(object sender, ButtonPressedEventArgs e)
        {
            ButtonType buttonType;

            switch ((sender as Button).Id)
            {
                case Resource.Id.buttonL1:
                    buttonType = ButtonType.L1;
                    break;
                case Resource.Id.buttonR1:
                    buttonType = ButtonType.R1;
                    break;
                case Resource.Id.buttonR2:
                    buttonType = ButtonType.R2;
                    break;
                case Resource.Id.buttonL2:
                    buttonType = ButtonType.L2;
                    break;
                default:
                    return;
            }

            // Pressed becomes ButtonPress, which vibrates and pushes pressed; otherwise it becomes
            // ButtonRelease, which pushes released. Both are dropped while a dialog is open.
            OnButtonEvent(buttonType, e.Pressed ? MotionEventActions.ButtonPress : MotionEventActions.ButtonRelease);
        }
    }
}
