/*
 * Builds popups on whatever activity Plugin.CurrentActivity reports as current. The loading popup
 * is a fragment shown through a fragment transaction. The other popups are alert dialogs with one
 * or two buttons, showing a text resource, a custom control or a view built by the caller. Button
 * handlers start the supplied async callbacks without awaiting them, so a callback's failure does
 * not reach the dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.CustomControls;
using PridaVan.AndroidController.Fragments.Other;
using Plugin.CurrentActivity;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace PridaVan.AndroidController.BusinessLogic
{
    public class PopupsFactory : IPopupsFactory
    {
        private static string _defaultPopupTag = "PopupFragment";
        public static int _defaultFragmentrequestCode = 1;

        public PopupsFactory()
        {
        }

        /// <summary>
        /// Every loading popup uses one tag. Any fragment already holding that tag is removed in
        /// the same transaction that shows the new one, so only one of them stays. The fragment is
        /// returned so the caller can dismiss it.
        /// </summary>
        public PopupLoadingFragment ShowLoadingPopup(Android.Support.V4.App.FragmentManager fm)
        {
            var ft = fm.BeginTransaction();
            RemoveCurrentPopupIfExists(fm, ft);

            PopupLoadingFragment newFragment = new PopupLoadingFragment();
            newFragment.Show(ft, _defaultPopupTag);

            return newFragment;
        }

        public void Show1ButtonPopup(int textResourceId, int acceptButtonTextResourceId, Func<Task> onAcceptButtonClickedAsync, int iconResourceId, int iconColorId)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            // Every dialog uses the AlertDialogCustom style. Here the content is a
            // PopupContentSfControl built from the text, icon and icon color resources.
            var builder = new AlertDialog.Builder(activity, Resource.Style.AlertDialogCustom);
            var custom = new PopupContentSfControl(activity, textResourceId, iconResourceId, iconColorId);
            builder.SetView(custom);

            builder.SetPositiveButton(acceptButtonTextResourceId, (sender, args) => { onAcceptButtonClickedAsync.Invoke(); });
            builder.Show();
        }

        /// <summary>
        /// The caller's factory receives the current activity as its Context, so the view is
        /// created for the same activity the dialog appears on.
        /// </summary>
        public void Show1ButtonPopup(int acceptButtonTextResourceId, Func<Task> onAcceptButtonClickedAsync, Func<Context, View> createContentView)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var builder = new AlertDialog.Builder(activity, Resource.Style.AlertDialogCustom);

            var custom = createContentView.Invoke(activity);
            builder.SetView(custom);

            builder.SetPositiveButton(acceptButtonTextResourceId, (sender, args) => { onAcceptButtonClickedAsync.Invoke(); });
            builder.Show();
        }

        public void Show2ButtonsPopup(int textResourceId, int acceptButtonTextResourceId, int declineButtonTextResourceId, Func<Task> onAcceptButtonClickedAsync, Func<Task> onDeclineButtonClickedAsync, int? iconResourceId = null, int? iconColorId = null)
        {
            // This overload shows the text resource as a plain dialog message instead of a custom
            // view.
            var builder = new AlertDialog.Builder(CrossCurrentActivity.Current.Activity, Resource.Style.AlertDialogCustom);
            builder.SetMessage(textResourceId);
            builder.SetPositiveButton(acceptButtonTextResourceId, (sender, args) => { onAcceptButtonClickedAsync.Invoke(); });
            builder.SetNegativeButton(declineButtonTextResourceId, (sender, args) => { onDeclineButtonClickedAsync.Invoke(); });
            builder.Show();
        }

        public void Show2ButtonsPopup(int acceptButtonTextResourceId, int declineButtonTextResourceId, Func<Task> onAcceptButtonClickedAsync, Func<Task> onDeclineButtonClickedAsync, Func<Context, View> createContentView)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var builder = new AlertDialog.Builder(activity, Resource.Style.AlertDialogCustom);

            var custom = createContentView.Invoke(activity);
            builder.SetView(custom);

            builder.SetPositiveButton(acceptButtonTextResourceId, (sender, args) => { onAcceptButtonClickedAsync.Invoke(); });
            builder.SetNegativeButton(declineButtonTextResourceId, (sender, args) => { onDeclineButtonClickedAsync.Invoke(); });
            builder.Show();
        }

        private void RemoveCurrentPopupIfExists(Android.Support.V4.App.FragmentManager fm, Android.Support.V4.App.FragmentTransaction ft)
        {
            // Remove if fragment opened
            Android.Support.V4.App.Fragment prev = fm.FindFragmentByTag(_defaultPopupTag);
            if (prev != null)
            {
                ft.Remove(prev);
            }

            // Adding the transaction to the back stack lets a back press reverse the whole
            // transaction, including the removal of the earlier popup.
            ft.AddToBackStack(null);
        }
    }
}
