/*
 * About dialog: shows the installed version name and code read by AppInfo.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.BusinessLogic;

namespace PridaVan.AndroidController.Fragments.MainDialogs
{
    /// <summary>
    /// AboutDialogFragment receives AppInfo through its constructor, while the close button and
    /// title icon come from BaseDialogFragment; the dialog has no buttons of its own.
    /// </summary>
    internal class AboutDialogFragment : BaseDialogFragment
    {
        private readonly AppInfo _appInfo;

        public AboutDialogFragment(AppInfo appInfo) : base(DialogFragmentType.AboutDialog)
        {
            _appInfo = appInfo;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_about, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Both helpers look up views in the inflated layout, so they run here, once the view
            // exists, and not in OnCreateView.
            SetupCloseButton(view);
            SetupTitleIconTypeFace(view);

            // The version name comes first and the code follows in brackets, so a name of 1.2 with
            // code 12 shows as "1.2 (12)".
            view.FindViewById<TextView>(Resource.Id.textAppVersion).Text = $"{_appInfo.AppVersion} ({_appInfo.AppVersionCode})";
        }
    }
}
