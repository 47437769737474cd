/*
 * Shows the main dialogs one at a time in the dialog container of the current activity. Each
 * switch resolves a new dialog fragment keyed by its DialogFragmentType, hands it the arguments and
 * replaces whatever dialog was shown; dialogs opened by the user are reported to App Center.
 * Closing removes the shown dialog, so Back, a close button and CloseAll all end in no dialog.
 */
using Android.Support.V4.App;
using Autofac.Features.Indexed;
using Plugin.CurrentActivity;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;

namespace PridaVan.AndroidController.Fragments
{
    internal class MainDialogsFragmentSwitcherV2 : IMainDialogsFragmentSwitcher
    {
        private const string DialogTag = "MainDialog";

        private readonly IIndex<DialogFragmentType, IDialogFragment> _dialogFragments;
        private readonly IAppCenterManager _appCenterManager;
        private IDialogFragment _shownDialogFragment;

        public MainDialogsFragmentSwitcherV2(IIndex<DialogFragmentType, IDialogFragment> dialogFragments, IAppCenterManager appCenterManager)
        {
            _dialogFragments = dialogFragments;
            _appCenterManager = appCenterManager;
        }

        public bool AnyDialogIsShown => _shownDialogFragment != null;

        public void SwitchDialogFragment(DialogFragmentType dialogFragmentType, bool callByUser, object dialogArgs = null)
        {
            var fragmentManager = GetFragmentManager();
            if (fragmentManager == null) return;

            // Fragments are registered per dependency, so every switch gets a fresh dialog.
            var dialogFragment = _dialogFragments[dialogFragmentType];
            dialogFragment.PutArgs(dialogArgs);

            fragmentManager.BeginTransaction()
                .Replace(Resource.Id.mainDialogContainer, (Fragment)dialogFragment, DialogTag)
                .Commit();
            _shownDialogFragment = dialogFragment;

            if (callByUser)
            {
                _appCenterManager.TrackUserOpenedFragment(dialogFragmentType);
            }
        }

        public void CloseDialogFragment()
        {
            CloseDialogFragment(_shownDialogFragment);
        }

        /// <summary>
        /// Only the shown dialog is closed; a dialog already replaced by another one is ignored.
        /// </summary>
        public void CloseDialogFragment(IDialogFragment fragment)
        {
            if (fragment == null || fragment != _shownDialogFragment) return;

            GetFragmentManager()?.BeginTransaction()
                .Remove((Fragment)fragment)
                .Commit();
            _shownDialogFragment = null;
        }

        public void CloseAll()
        {
            CloseDialogFragment();
        }

        private FragmentManager GetFragmentManager()
        {
            return (CrossCurrentActivity.Current.Activity as FragmentActivity)?.SupportFragmentManager;
        }
    }
}
