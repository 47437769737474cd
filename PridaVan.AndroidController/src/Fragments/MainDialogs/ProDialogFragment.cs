/*
 * Pro dialog: tells what the Pro version adds and opens its store page from the buy button, which
 * is reported to App Center.
 */
using Android.OS;
using Android.Views;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.Enums;

namespace PridaVan.AndroidController.Fragments.MainDialogs
{
    /// <summary>
    /// ProDialogFragment receives its helpers through its constructor and uses them only in the buy
    /// button's click handler.
    /// </summary>
    internal class ProDialogFragment : BaseDialogFragment
    {
        private readonly IExternalServicesHelper _externalServicesHelper;
        private readonly IAppCenterManager _appCenterManager;

        public ProDialogFragment(IExternalServicesHelper externalServicesHelper, IAppCenterManager appCenterManager) : base(DialogFragmentType.ProDialog)
        {
            _externalServicesHelper = externalServicesHelper;
            _appCenterManager = appCenterManager;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is not attached here; the fragment manager places it in the dialog
            // container.
            return inflater.Inflate(Resource.Layout.fragment_dialog_pro, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupCloseButton(view);
            SetupTitleIconTypeFace(view);

            // The click is reported as ProDialogBuyProButton, which differs from the theme
            // dialog's ThemeDialogBuyProButton. That way reports show which dialog led to the
            // store page, and tracking runs once OpenProInGooglePlay returns.
            view.FindViewById(Resource.Id.buttonBuyPro).Click += (sender, args) =>
            {
                _externalServicesHelper.OpenProInGooglePlay();
                _appCenterManager.TrackUserActions(OtherButtons.ProDialogBuyProButton);
            };
        }
    }
}
