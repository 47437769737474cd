/*
 * Shows the dialog for a given type through the supplied support-library fragment manager.
 */
using Android.Support.V4.App;
using PridaVan.AndroidController.Abstractions.Enums;

namespace PridaVan.AndroidController.Abstractions
{
    internal interface IMainDialogsFactory
    {
        void ShowDialog(FragmentManager fragmentManager, DialogFragmentType dialogFragmentType);
    }
}
