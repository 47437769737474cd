/*
 * Loading popup that PopupsFactory shows while a connection or disconnection runs; the caller
 * dismisses it when the work ends. The user cannot cancel it.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace PridaVan.AndroidController.Fragments.Other
{
    public class PopupLoadingFragment : DialogFragment
    {
        public PopupLoadingFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Cancelable = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.popup_loading, container, false);
        }
    }
}
