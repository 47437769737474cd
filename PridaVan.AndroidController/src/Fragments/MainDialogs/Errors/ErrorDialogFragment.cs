/*
 * Error dialog: shows the image and the message that arrive in ErrorDialogFragmentArgs through
 * PutArgs, which the switcher calls before the dialog is shown. Without args the layout's own
 * image and text stay.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Abstractions.Enums;

namespace PridaVan.AndroidController.Fragments.MainDialogs.Errors
{
    internal class ErrorDialogFragment : BaseDialogFragment
    {
        ErrorDialogFragmentArgs _args;

        public ErrorDialogFragment() : base(DialogFragmentType.ErrorDialog)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_error, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupCloseButton(view);
            SetupTitleIconTypeFace(view);

            if (_args == null) return;

            view.FindViewById<ImageView>(Resource.Id.errorImageView).SetImageResource(_args.ImageResourceId);
            view.FindViewById<TextView>(Resource.Id.errorTextView).Text = _args.Message ?? Resources.GetString(_args.TextResourceId);
        }

        public override void PutArgs(object dialogArgs)
        {
            _args = dialogArgs as ErrorDialogFragmentArgs;
        }
    }
}
