/*
 * Contract for popups: a loading popup that is returned to the caller, and popups with one or two
 * buttons whose handlers run asynchronously. Each button popup has two forms. One is built from
 * text, icon and colour resource ids, and in the other the caller builds the content view from a
 * context.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Support.V4.App;
using Android.Views;
using PridaVan.AndroidController.Fragments.Other;

namespace PridaVan.AndroidController.Abstractions
{
    public interface IPopupsFactory
    {
        PopupLoadingFragment ShowLoadingPopup(FragmentManager fragmentManager);

        void Show1ButtonPopup(int textResourceId, int acceptButtonTextResourceId, Func<Task> onAcceptButtonClickedAsync, int iconResourceId, int iconColorId);

        /// <summary>
        /// The icon and its colour are optional only in the two-button text form; the one-button
        /// text form requires both.
        /// </summary>
        void Show2ButtonsPopup(int textResourceId, int acceptButtonTextResourceId, int declineButtonTextResourceId,
            Func<Task> onAcceptButtonClickedAsync, Func<Task> onDeclineButtonClickedAsync, int? iconResourceId = null,
            int? iconColorId = null);

        void Show1ButtonPopup(int acceptButtonTextResourceId, Func<Task> onAcceptButtonClickedAsync, Func<Context, View> createContentView);

        void Show2ButtonsPopup(int acceptButtonTextResourceId, int declineButtonTextResourceId,
            Func<Task> onAcceptButtonClickedAsync, Func<Task> onDeclineButtonClickedAsync, Func<Context, View> createContentView);
    }
}
