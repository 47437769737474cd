/*
 * Joysticks-only gamepad screen. The base class inflates the joysticks layout under the controller
 * theme, and this fragment hands the resulting view to four controllers: shoulder buttons, face
 * buttons, joysticks and menu buttons. The controllers come from App.Container in the
 * parameterless constructor or from the caller in the other one. Both paths fill the same four
 * fields, so OnViewCreated works either way.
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
    /// JoysticksGamePad
    /// </summary>
    class JoysticksGamePadFragment : BaseGamePadFragment
    {
        // Controllers
        private readonly JoysticksController _joysticksController;
        private readonly ABXYButtonsController _rightButtonsController;
        private readonly XBoxMenuButtonsController _xBoxMenuButtonsController;
        private readonly L1L2R1R2ButtonsController _leftButtonsController;


        // Ctr
        public JoysticksGamePadFragment() : base(Resource.Layout.HpgJoysticksControllerFragment, Resource.Style.AppThemeAndroidController)
        {
            // This parameterless constructor is the one Android uses when it recreates a fragment,
            // so it takes no arguments and resolves every controller from the container instead.
            _joysticksController = App.Container.Resolve<JoysticksController>();
            _xBoxMenuButtonsController = App.Container.Resolve<XBoxMenuButtonsController>();
            _rightButtonsController = App.Container.Resolve<ABXYButtonsController>();
            _leftButtonsController = App.Container.Resolve<L1L2R1R2ButtonsController>();
        }

        public JoysticksGamePadFragment(
            MainController mainController,
            JoysticksController joysticksController,
            ABXYButtonsController aBXYButtonsController,
            L1L2R1R2ButtonsController l1L2R1R2ButtonsController,
            XBoxMenuButtonsController xBoxMenuButtonsController
        ) : base(mainController, Resource.Layout.HpgJoysticksControllerFragment, Resource.Style.AppThemeAndroidController)
        {
            _joysticksController = joysticksController;
            _rightButtonsController = aBXYButtonsController;
            _leftButtonsController = l1L2R1R2ButtonsController;
            _xBoxMenuButtonsController = xBoxMenuButtonsController;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // The base call runs first so that the main controller and the root layout's touch
            // handling are set up before the per-area controllers attach to the view.
            base.OnViewCreated(view, savedInstanceState);

            // View here is the root returned by OnCreateView, the same object as the view
            // argument.
            _leftButtonsController.Init(View);
            _rightButtonsController.Init(View);
            _joysticksController.Init(View);
            _xBoxMenuButtonsController.Init(View);
        }
    }
}
