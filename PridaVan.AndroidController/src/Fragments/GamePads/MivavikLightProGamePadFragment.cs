/*
 * Game pad screen for the MIVAVIK light layout, whose input is handled by six controllers: shoulder
 * buttons, menu buttons, ABXY face buttons, arrow keys, joystick arrows and joysticks. Each
 * controller is either resolved from App.Container or passed in. Each is bound to the fragment's
 * root view once the base class has finished OnViewCreated.
 */
using Android.OS;
using Android.Views;
using Autofac;
using PridaVan.AndroidController.Controllers;

namespace PridaVan.AndroidController.Fragments.GamePads
{
    internal class MivavikLightProGamePadFragment : BaseGamePadFragment
    {
        private readonly L1L2R1R2ButtonsController _upperButtonsController;
        private readonly XBoxMenuButtonsController _xBoxMenuButtonsController;
        private readonly ABXYButtonsController _rightButtonsController;
        private readonly ArrowsController _leftArrowsController;
        private readonly JoystickArrowsController _joystickArrowsController;
        private readonly JoysticksController _joysticksController;
        
        /// <summary>
        /// Android recreates fragments through a parameterless constructor. This one resolves each
        /// controller from App.Container and passes only the layout and the controller theme to the
        /// base.
        /// </summary>
        public MivavikLightProGamePadFragment() 
            : base(Resource.Layout.fragment_game_pad_mivavik_light, Resource.Style.AppThemeAndroidController)
        {
            _upperButtonsController = App.Container.Resolve<L1L2R1R2ButtonsController>();
            _xBoxMenuButtonsController = App.Container.Resolve<XBoxMenuButtonsController>();
            _rightButtonsController = App.Container.Resolve<ABXYButtonsController>();
            _leftArrowsController = App.Container.Resolve<ArrowsController>();
            _joystickArrowsController = App.Container.Resolve<JoystickArrowsController>();
            _joysticksController = App.Container.Resolve<JoysticksController>();
        }

        /// <summary>
        /// Injection constructor: the caller supplies the same controllers, and a MainController is
        /// also passed to the base.
        /// </summary>
        public MivavikLightProGamePadFragment(
            MainController mainController,
            L1L2R1R2ButtonsController upperButtonsController,
            XBoxMenuButtonsController xBoxMenuButtonsController,
            ABXYButtonsController rightButtonsController,
            ArrowsController arrowsController,
            JoystickArrowsController joystickArrowsController,
            JoysticksController joysticksController)
            : base(
                  mainController, 
                  Resource.Layout.fragment_game_pad_mivavik_light, 
                  Resource.Style.AppThemeAndroidController)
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
            base.OnViewCreated(view, savedInstanceState);
            // Init runs after base.OnViewCreated and uses the View property, the root view
            // returned by OnCreateView, so each controller receives the inflated layout.
            _upperButtonsController.Init(View);
            _xBoxMenuButtonsController.Init(View);
            _rightButtonsController.Init(View);
            _leftArrowsController.Init(View);
            _joystickArrowsController.Init(View);
            _joysticksController.Init(View);
        }
    }
}
