/*
 * Hosts the choice shown to free users before connecting: three child card fragments for watching
 * an ad, connecting with free time and buying the pro version. The server address and manual flag
 * arrive through PutArgs, which must be called before OnViewCreated for them to reach the connect
 * card.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace PridaVan.AndroidController.Fragments.MainDialogs.BeforeConnect
{
    using PridaVan.AndroidController.Abstractions.Enums;

    internal class BeforeConnectFreeFragment : BaseDialogFragment
    {
        BeforeConnectFreeFragmentArgs _args;

        public BeforeConnectFreeFragment() : base(DialogFragmentType.BeforeConnectionFreeDialog)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_before_connection_free, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupCloseButton(view);

            var connectDialogCardFragment = new ConnectFreeCardFragment();
            // Without args the connect card gets no address, and its connect button then returns
            // without doing anything.
            if (_args != null)
            {
                connectDialogCardFragment.SetData(_args.ServerAddress, _args.IsManualConnection);
            }

            ChildFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.cardFragmentLeft, new WatchAdCardFragment())
                .Replace(Resource.Id.cardFragmentRight, connectDialogCardFragment)
                .Replace(Resource.Id.cardFragmentCenter, new BuyProCardFragment())
                .AddToBackStack(null)
                .Commit();
        }

        public override void PutArgs(object dialogArgs)
        {
            // An argument of any other type leaves _args null.
            _args = dialogArgs as BeforeConnectFreeFragmentArgs;
        }
    }
}
