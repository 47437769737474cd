/*
 * Contact dialog: its send button opens an e-mail composer through IExternalServicesHelper and is
 * reported to App Center.
 */
using Android.OS;
using Android.Views;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.Enums;

namespace PridaVan.AndroidController.Fragments.MainDialogs
{
    /// <summary>
    /// ContactMeDialogFragment receives both helpers through its constructor and keeps them for the
    /// click handler.
    /// </summary>
    internal class ContactMeDialogFragment : BaseDialogFragment
    {
        private readonly IExternalServicesHelper _externalServicesHelper;
        private readonly IAppCenterManager _appCenterManager;

        public ContactMeDialogFragment(IExternalServicesHelper externalServicesHelper, IAppCenterManager appCenterManager) : base(DialogFragmentType.ContactMeDialog)
        {
            _externalServicesHelper = externalServicesHelper;
            _appCenterManager = appCenterManager;
        }

        /// <summary>
        /// attachToRoot is false because the fragment manager adds the returned view to the
        /// container itself; attaching it here as well would add it twice.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_contact_me, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupCloseButton(view);
            SetupTitleIconTypeFace(view);

            // The click is tracked only after OpenEmailSender returns, and it is reported as
            // EmailSendButton so reports can tell this button apart from the others.
            view.FindViewById(Resource.Id.buttonSendEmail).Click += (sender, args) =>
            {
                _externalServicesHelper.OpenEmailSender();
                _appCenterManager.TrackUserActions(OtherButtons.EmailSendButton);
            };
        }
    }
}
