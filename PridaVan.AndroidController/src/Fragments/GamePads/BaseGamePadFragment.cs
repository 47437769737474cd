/*
 * Shared base for the gamepad screens. A subclass supplies a layout id and a style id;
 * OnCreateView inflates that layout under that style, and OnViewCreated initialises the main
 * controller and the root layout's touch handling. Subclasses call base.OnViewCreated before
 * wiring their own controllers.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Autofac;
using PridaVan.AndroidController.Controllers;
using PridaVan.AndroidController.CustomControls;

namespace PridaVan.AndroidController.Fragments.GamePads
{
    /// <summary>
    /// BasePadFragment
    /// </summary>
    class BaseGamePadFragment : Fragment
    {
        // Fields
        private readonly MainController _mainController;
        private readonly int _layoutId;
        private readonly int _styleId;


        // Ctr
        public BaseGamePadFragment(int layoutId, int styleId)
        {
            _mainController = App.Container.Resolve<MainController>();
            _layoutId = layoutId;
            _styleId = styleId;
        }

        public BaseGamePadFragment(MainController mainController, int layoutId, int styleId)
        {
            _mainController = mainController;
            _layoutId = layoutId;
            _styleId = styleId;
        }

        // Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Wrapping the activity in a theme wrapper and cloning the inflater with it makes the
            // layout's theme attributes resolve against _styleId rather than the activity theme.
            var fragmentStyle = new ContextThemeWrapper(Activity, _styleId);
            var newInflater = inflater.CloneInContext(fragmentStyle);
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            var view = newInflater.Inflate(_layoutId, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _mainController.Init(Activity, ChildFragmentManager, view);
            // Every layout passed in must contain a RootLayout with id PadRootLayout; otherwise
            // rootLayout is null and InitTouch throws.
            var rootLayout = view.FindViewById<RootLayout>(Resource.Id.PadRootLayout);
            rootLayout.InitTouch();
        }
    }
}
