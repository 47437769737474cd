/*
 * Base of the main dialogs that MainDialogsFragmentSwitcherV2 shows in the activity's dialog
 * container. It keeps the dialog's type, ignores arguments unless a dialog overrides PutArgs,
 * closes the dialog through the switcher when the layout's close button is tapped, and gives the
 * title icon the icon typeface.
 */
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Autofac;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.Extensions;

namespace PridaVan.AndroidController.Fragments.MainDialogs
{
    internal abstract class BaseDialogFragment : Fragment, IDialogFragment
    {
        protected BaseDialogFragment(DialogFragmentType dialogFragmentType)
        {
            DialogFragmentType = dialogFragmentType;
        }

        public DialogFragmentType DialogFragmentType { get; }

        public virtual void PutArgs(object dialogArgs)
        {
        }

        /// <summary>
        /// Every dialog layout holds a view with id closeButton.
        /// </summary>
        protected void SetupCloseButton(View view)
        {
            view.FindViewById(Resource.Id.closeButton).Click += (sender, args) =>
                App.Container.Resolve<IMainDialogsFragmentSwitcher>().CloseDialogFragment(this);
        }

        protected void SetupTitleIconTypeFace(View view)
        {
            view.FindViewById<TextView>(Resource.Id.titleIcon)?.SetupIconTypeFaceForApiLess26(Context);
        }
    }
}
