/*
 * Dark gamepad screen. It inflates HpgDarkControllerFragment under the controller theme through
 * the base class and attaches six controllers to that view: shoulder buttons, menu buttons, face
 * buttons, the arrow pad, the joystick arrows and the joysticks. The parameterless constructor
 * resolves every controller from App.Container, which lets Android recreate the fragment; the
 * other constructor takes them from the caller. OnViewCreated runs the base setup first, then
 * initialises each controller against the fragment's root view.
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
    /// MivavikDarkGamePad
    /// </summary>
    class MivavikDarkGamePadFragment : BaseGamePadFragment
    {
        // Controllers
        private readonly L1L2R1R2ButtonsController _upperButtonsController;
        private readonly XBoxMenuButtonsController _xBoxMenuButtonsController;
        private readonly ABXYButtonsController _rightButtonsController;
        private readonly ArrowsController _leftArrowsController;
        private readonly JoystickArrowsController _joystickArrowsController;
        private readonly JoysticksController _joysticksController;

        // Ctr
        public MivavikDarkGamePadFragment() : base(Resource.Layout.HpgDarkControllerFragment, Resource.Style.AppThemeAndroidController)
        {
            _upperButtonsController = App.Container.Resolve<L1L2R1R2ButtonsController>();
            _xBoxMenuButtonsController = App.Container.Resolve<XBoxMenuButtonsController>();
            _rightButtonsController = App.Container.Resolve<ABXYButtonsController>();
            _leftArrowsController = App.Container.Resolve<ArrowsController>();
            _joystickArrowsController = App.Container.Resolve<JoystickArrowsController>();
            _joysticksController = App.Container.Resolve<JoysticksController>();
        }

        public MivavikDarkGamePadFragment(MainController mainController,
            L1L2R1R2ButtonsController upperButtonsController,
            XBoxMenuButtonsController xBoxMenuButtonsController,
            ABXYButtonsController rightButtonsController,
            ArrowsController arrowsController,
            JoystickArrowsController joystickArrowsController,
            JoysticksController joysticksController
        )
            : base(mainController, Resource.Layout.HpgDarkControllerFragment, Resource.Style.AppThemeAndroidController)
        {
            _upperButtonsController = upperButtonsController;
            _xBoxMenuButtonsController = xBoxMenuButtonsController;
            _rightButtonsController = rightButtonsController;
            _leftArrowsController = arrowsController;
            _joystickArrowsController = joystickArrowsController;
            _joysticksController = joysticksController;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // Base setup comes first so that MainController.Init and the root layout's touch
            // handling exist before the area controllers are attached.
            base.OnViewCreated(view, savedInstanceState);

            // All six controllers receive the same root view, and View equals the view argument at
            // this point.
            _upperButtonsController.Init(View);
            _xBoxMenuButtonsController.Init(View);
            _rightButtonsController.Init(View);
            _leftArrowsController.Init(View);
            _joystickArrowsController.Init(View);
            _joysticksController.Init(View);
        }
    }
}
