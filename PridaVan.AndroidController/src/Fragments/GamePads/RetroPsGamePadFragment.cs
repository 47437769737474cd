/*
 * Retro PlayStation-style screen. It uses the same four controllers as the Ps pad (shoulder
 * buttons, face buttons, arrow pad and joysticks) but inflates HpgLightControllerFragment under
 * the retro Ps theme. Its appearance therefore comes from the style applied in the base class
 * rather than from a layout of its own. The parameterless constructor resolves controllers from
 * App.Container for Android's fragment recreation, and the other takes them from the caller. Base
 * setup in OnViewCreated runs before the controllers are initialised.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Autofac;
using PridaVan.AndroidController.Controllers;

namespace PridaVan.AndroidController.Fragments.GamePads
{
    /// <summary>
    /// RetroPsGamePad
    /// </summary>
    class RetroPsGamePadFragment : BaseGamePadFragment
    {
        // Controllers
        private readonly L1L2R1R2ButtonsController _upperButtonsController;
        private readonly ABXYButtonsController _rightButtonsController;
        private readonly ArrowsController _leftArrowsController;
        private readonly JoysticksController _joysticksController;

        //Ctr
        public RetroPsGamePadFragment() : base(Resource.Layout.HpgLightControllerFragment, Resource.Style.AppThemeAndroidRetroPsController)
        {
            _upperButtonsController = App.Container.Resolve<L1L2R1R2ButtonsController>();
            _rightButtonsController = App.Container.Resolve<ABXYButtonsController>();
            _leftArrowsController = App.Container.Resolve<ArrowsController>();
            _joysticksController = App.Container.Resolve<JoysticksController>();
        }

        public RetroPsGamePadFragment(MainController mainController,
            L1L2R1R2ButtonsController upperButtonsController,
            ABXYButtonsController rightButtonsController,
            ArrowsController arrowsController,
            JoysticksController joysticksController
        )
            : base(mainController, Resource.Layout.HpgLightControllerFragment, Resource.Style.AppThemeAndroidRetroPsController)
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

            _upperButtonsController.Init(View);
            _rightButtonsController.Init(View);
            _leftArrowsController.Init(View);
            _joysticksController.Init(View);
        }
    }
}
