/*
 * PlayStation-style gamepad screen. It inflates the Ps layout under the controller theme through
 * the base class and wires four controllers: shoulder buttons, face buttons, the arrow pad and the
 * joysticks, with no menu-button controller. Controllers are resolved from App.Container in the
 * parameterless constructor, which Android uses when recreating the fragment, or supplied through
 * the other constructor. OnViewCreated calls the base first, so the main controller and root touch
 * handling are ready before these controllers are initialised.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Autofac;
using PridaVan.AndroidController.Controllers;
using PridaVan.AndroidController.Extensions;

namespace PridaVan.AndroidController.Fragments.GamePads
{
    /// <summary>
    /// PsGamePad
    /// </summary>
    class PsGamePadFragment : BaseGamePadFragment
    {
        // Controllers
        private readonly L1L2R1R2ButtonsController _upperButtonsController;
        private readonly ABXYButtonsController _rightButtonsController;
        private readonly ArrowsController _leftArrowsController;
        private readonly JoysticksController _joysticksController;

        //Ctr
        public PsGamePadFragment() : base(Resource.Layout.HpgPsControllerFragment, Resource.Style.AppThemeAndroidController)
        {
            _upperButtonsController = App.Container.Resolve<L1L2R1R2ButtonsController>();
            _rightButtonsController = App.Container.Resolve<ABXYButtonsController>();
            _leftArrowsController = App.Container.Resolve<ArrowsController>();
            _joysticksController = App.Container.Resolve<JoysticksController>();
        }

        public PsGamePadFragment(MainController mainController,
            L1L2R1R2ButtonsController upperButtonsController,
            ABXYButtonsController rightButtonsController,
            ArrowsController arrowsController,
            JoysticksController joysticksController
        )
            : base(mainController, Resource.Layout.HpgPsControllerFragment, Resource.Style.AppThemeAndroidController)
        {
            _upperButtonsController = upperButtonsController;
            _rightButtonsController = rightButtonsController;
            _leftArrowsController = arrowsController;
            _joysticksController = joysticksController;
        }

        // Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The view argument and View are the same root here, and each of the four controllers
            // receives it.
            _upperButtonsController.Init(View);
            _rightButtonsController.Init(View);
            _leftArrowsController.Init(View);
            _joysticksController.Init(View);
        }
    }
}
