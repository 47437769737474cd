/*
 * Theme dialog of the free app: one preview per game pad whose IGamePadData the app registers, the
 * chosen one marked with a SelectedThemeSignControl. Tapping a preview keeps the choice in
 * Options.SelectedTheme and switches the game pad at once. The buy button opens the Pro version
 * in the store.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.CustomControls;
using PridaVan.AndroidController.Enums;
using PridaVan.AndroidController.Fragments.GamePads.Enums;

namespace PridaVan.AndroidController.Fragments.MainDialogs.SelectTheme
{
    internal class FreeSelectThemeDialogFragment : BaseDialogFragment
    {
        private readonly IOptions _options;
        private readonly IGamePadsFragmentsSwitcher _gamePadsFragmentsSwitcher;
        private readonly IExternalServicesHelper _externalServicesHelper;
        private readonly IAppCenterManager _appCenterManager;
        /// <summary>
        /// Previews follow the order in which this sequence enumerates, one per item; an empty
        /// sequence leaves the themes layout empty.
        /// </summary>
        private readonly IEnumerable<IGamePadData> _gamePads;

        /// <summary>
        /// The layout is kept in a field so that SelectTheme can rebuild the previews after a
        /// choice.
        /// </summary>
        private LinearLayout _themesLayout;

        public FreeSelectThemeDialogFragment(IOptions options, IGamePadsFragmentsSwitcher gamePadsFragmentsSwitcher,
            IExternalServicesHelper externalServicesHelper, IAppCenterManager appCenterManager, IEnumerable<IGamePadData> gamePads)
            : base(DialogFragmentType.SelectThemeDialog)
        {
            _options = options;
            _gamePadsFragmentsSwitcher = gamePadsFragmentsSwitcher;
            _externalServicesHelper = externalServicesHelper;
            _appCenterManager = appCenterManager;
            _gamePads = gamePads;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_select_theme, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupCloseButton(view);
            SetupTitleIconTypeFace(view);

            _themesLayout = view.FindViewById<LinearLayout>(Resource.Id.themesLayout);
            ShowThemes();

            view.FindViewById(Resource.Id.buttonBuyPro).Click += (sender, args) =>
            {
                _externalServicesHelper.OpenProInGooglePlay();
                _appCenterManager.TrackUserActions(OtherButtons.ThemeDialogBuyProButton);
            };
        }

        private void ShowThemes()
        {
            // The layout is cleared before each rebuild. Otherwise a selection would append a
            // second set of previews, and the mark would stay on the old theme as well.
            _themesLayout.RemoveAllViews();
            foreach (var gamePad in _gamePads)
            {
                var item = new FrameLayout(Context);
                // A type missing from PreviewViewId gets themeMivavikLight, so two such pads would
                // share one id.
                var preview = new ImageView(Context) { Id = PreviewViewId(gamePad.GamePadType) };
                preview.SetImageResource(gamePad.GamePadPreviewImageResource);
                // Each loop pass captures its own gamePad, so every preview selects its own type
                // and not the last one in the list.
                preview.Click += (sender, args) => SelectTheme(gamePad.GamePadType);
                item.AddView(preview);

                // The mark is a second child of the FrameLayout, so it is drawn over the preview;
                // only the pad equal to SelectedTheme gets one.
                if (gamePad.GamePadType == _options.SelectedTheme)
                {
                    item.AddView(new SelectedThemeSignControl(Context,
                        Resources.GetString(Resource.String.selected_theme),
                        Resources.GetString(Resource.String.selected_theme_icon)));
                }
                _themesLayout.AddView(item);
            }
        }

        private void SelectTheme(GamePadType gamePadType)
        {
            // The option is saved before ShowThemes runs because ShowThemes reads SelectedTheme to
            // place the mark; in the other order the mark would stay on the previous theme.
            _options.SelectedTheme = gamePadType;
            // Switch replaces the shown game pad fragment at once and raises
            // OnGamePadFragmentChanged.
            _gamePadsFragmentsSwitcher.Switch(gamePadType);
            ShowThemes();
        }

        /// <summary>
        /// Each preview gets its own id, so it can be found and tapped by name.
        /// </summary>
        private static int PreviewViewId(GamePadType gamePadType)
        {
            // For example, RetroPsGamePad maps to themeRetroPs. Any other value falls back to
            // themeMivavikLight, the same fallback GamePadsFragmentsSwitcher uses for the
            // fragment.
            switch (gamePadType)
            {
                case GamePadType.MivavikDarkGamePad: return Resource.Id.themeMivavikDark;
                case GamePadType.JoysticksGamePad: return Resource.Id.themeJoysticks;
                case GamePadType.RetroPsGamePad: return Resource.Id.themeRetroPs;
                case GamePadType.PsGamePad: return Resource.Id.themePs;
                default: return Resource.Id.themeMivavikLight;
            }
        }
    }
}
