/*
 * Start guide: how to start the PC server and connect to it. MainController opens it by itself on
 * the first start of each app version (Options.IsFirstStartGuideShownForCurrentVersion), and the
 * menu's help entry opens it again at any time.
 */
using Android.OS;
using Android.Views;
using PridaVan.AndroidController.Abstractions.Enums;

namespace PridaVan.AndroidController.Fragments.MainDialogs.StartGuide
{
    internal class StartGuideDialogFragment : BaseDialogFragment
    {
        public StartGuideDialogFragment() : base(DialogFragmentType.StartGuideDialog)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_start_guide, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupCloseButton(view);
            SetupTitleIconTypeFace(view);
        }
    }
}
