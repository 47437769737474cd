/*
 * Light gamepad variant with a time limit. It inflates the free layout under the free-controller
 * theme and, besides the six controllers of the standard pads, drives a TimeProgressController.
 * Controllers are resolved from App.Container in the parameterless constructor, the one Android
 * uses to recreate fragments, or passed in by the caller. OnViewCreated runs the base setup and
 * then initialises every controller against the root view. The time controller starts in OnResume
 * and stops in OnPause, so it only runs while the fragment is in the foreground.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Autofac;
using PridaVan.AndroidController.Controllers;

namespace PridaVan.AndroidController.Fragments.GamePads
{
    /// <summary>
    /// Mivavik Light with free space
    /// </summary>
    class MivavikLightFreeGamePadFragment : BaseGamePadFragment
    {
        // Controllers
        private readonly L1L2R1R2ButtonsController _upperButtonsController;
        private readonly XBoxMenuButtonsController _xBoxMenuButtonsController;
        private readonly ABXYButtonsController _rightButtonsController;
        private readonly ArrowsController _leftArrowsController;
        private readonly JoystickArrowsController _joystickArrowsController;
        private readonly JoysticksController _joysticksController;
        /// <summary>
        /// TimeProgressController is the only controller here with lifecycle calls beyond Init.
        /// </summary>
        private readonly TimeProgressController _timeProgressController;

        // Ctr
        public MivavikLightFreeGamePadFragment() : base(Resource.Layout.HpgLightFreeControllerFragment, Resource.Style.AppThemeAndroidFreeController)
        {
            _upperButtonsController = App.Container.Resolve<L1L2R1R2ButtonsController>();
            _xBoxMenuButtonsController = App.Container.Resolve<XBoxMenuButtonsController>();
            _rightButtonsController = App.Container.Resolve<ABXYButtonsController>();
            _leftArrowsController = App.Container.Resolve<ArrowsController>();
            _joystickArrowsController = App.Container.Resolve<JoystickArrowsController>();
            _joysticksController = App.Container.Resolve<JoysticksController>();
            _timeProgressController = App.Container.Resolve<TimeProgressController>();
        }

        public MivavikLightFreeGamePadFragment(MainController mainController,
            L1L2R1R2ButtonsController upperButtonsController,
            XBoxMenuButtonsController xBoxMenuButtonsController,
            ABXYButtonsController rightButtonsController,
            ArrowsController arrowsController,
            JoystickArrowsController joystickArrowsController,
            JoysticksController joysticksController,
            TimeProgressController timeProgressController
        )
            : base(mainController, Resource.Layout.HpgLightFreeControllerFragment, Resource.Style.AppThemeAndroidFreeController)
        {
            _upperButtonsController = upperButtonsController;
            _xBoxMenuButtonsController = xBoxMenuButtonsController;
            _rightButtonsController = rightButtonsController;
            _leftArrowsController = arrowsController;
            _joystickArrowsController = joystickArrowsController;
            _joysticksController = joysticksController;
            _timeProgressController = timeProgressController;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _upperButtonsController.Init(View);
            _xBoxMenuButtonsController.Init(View);
            _rightButtonsController.Init(View);
            _leftArrowsController.Init(View);
            _joystickArrowsController.Init(View);
            _joysticksController.Init(View);
            // Init runs before OnResume in the fragment lifecycle, so this controller is set up
            // before Start is first called.
            _timeProgressController.Init(View);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Each return to the foreground calls Start again after the Stop from OnPause; whether
            // progress carries over between those calls is up to TimeProgressController.
            _timeProgressController.Start();
        }

        public override void OnPause()
        {
            base.OnPause();
            _timeProgressController.Stop();
        }
    }
}
