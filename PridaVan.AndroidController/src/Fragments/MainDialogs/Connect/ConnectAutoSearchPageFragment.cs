/*
 * Automatic search page of the connect dialog: while the page is started SerwerListener listens
 * for server broadcasts, servers that no longer answer a heartbeat are dropped on each start, and the servers heard are listed through GameServerItemAdapter; while
 * none is heard the placeholder list shows instead. Tapping a server tries to connect to it and,
 * on success, opens the free-connection dialog with its address, as the manual page does.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Autofac;
using PridaVan.AndroidController.Abstractions;
using PridaVan.AndroidController.Abstractions.Enums;
using PridaVan.AndroidController.BusinessLogic;
using PridaVan.AndroidController.BusinessLogic.GameServerList;
using PridaVan.AndroidController.Controllers;
using PridaVan.AndroidController.Fragments.MainDialogs.BeforeConnect;
using Xamarin.Essentials;

namespace PridaVan.AndroidController.Fragments.MainDialogs.Connect
{
    /// <summary>
    /// ConnectPageAdapter creates this page with new and no arguments, so its dependencies cannot
    /// come through a constructor.
    /// </summary>
    internal class ConnectAutoSearchPageFragment : Fragment
    {
        ConnectController _connectController;
        SerwerListener _serwerListener;
        IMainDialogsFragmentSwitcher _mainDialogsFragmentSwitcher;

        ListView _serversList;
        ListView _placeholderList;
        GameServerItemAdapter _serversAdapter;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // All three are resolved from App.Container in OnCreate, which runs before
            // OnViewCreated and OnStart use them.
            _connectController = App.Container.Resolve<ConnectController>();
            _serwerListener = App.Container.Resolve<SerwerListener>();
            _mainDialogsFragmentSwitcher = App.Container.Resolve<IMainDialogsFragmentSwitcher>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dialog_connection_server_auto_search, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The adapter reads from the same SerwerListener that raises the change events, so a
            // tapped position in this list indexes the listener's servers.
            _serversAdapter = new GameServerItemAdapter(Activity, _serwerListener);
            _serversList = view.FindViewById<ListView>(Resource.Id.listViewGameServers);
            _serversList.Adapter = _serversAdapter;
            _serversList.ItemClick += OnServerClickedAsync;

            _placeholderList = view.FindViewById<ListView>(Resource.Id.listViewPlaceholders);
            _placeholderList.Adapter = new GameServerPlaceholderItemAdapter(Activity, 1);
        }

        public override void OnStart()
        {
            base.OnStart();
            // The handler is added before listening starts, so a change raised as soon as
            // listening begins is not missed. OnStop removes it, so repeated start and stop cycles
            // never stack handlers.
            _serwerListener.GameServersListChanged += SerwerListener_GameServersListChanged;
            _serwerListener.StartListenning();
            // This call is not awaited, so the next line shows the list as it is now, and later
            // changes arrive through GameServersListChanged.
            _serwerListener.ValidateGamesListAsync();
            // An empty list, for example on the first start, shows the placeholder list instead of
            // the server list.
            ShowServersOrPlaceholder(_serwerListener.GameServers.Count > 0);
        }

        public override void OnStop()
        {
            base.OnStop();
            _serwerListener.GameServersListChanged -= SerwerListener_GameServersListChanged;
            // Listening stops whenever the page stops, and OnStart starts it again.
            _serwerListener.StopListenning();
        }

        /// <summary>
        /// The count is read where the event is raised, and only the bool is passed to the main
        /// thread, because Android views may only be changed there.
        /// </summary>
        private void SerwerListener_GameServersListChanged(object sender, SerwerListener.ServerListChangedEventArgs e)
        {
            var anyServer = e.GameServers.Count > 0;
            MainThread.BeginInvokeOnMainThread(() => ShowServersOrPlaceholder(anyServer));
        }

        private void ShowServersOrPlaceholder(bool anyServer)
        {
            // Exactly one of the two lists is visible at a time. Gone also frees the hidden list's
            // space in the layout.
            _serversList.Visibility = anyServer ? ViewStates.Visible : ViewStates.Gone;
            _placeholderList.Visibility = anyServer ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// The method is async void because it is an event handler. The code after the await
        /// continues from the click on the UI thread.
        /// </summary>
        private async void OnServerClickedAsync(object sender, AdapterView.ItemClickEventArgs e)
        {
            var server = _serversAdapter[e.Position];
            bool connSuccess = await _connectController.TryConnectAsync(ChildFragmentManager, server.RestAddress, false);

            if (connSuccess)
            {
                // The free-connection dialog opens only after a successful connect, with
                // IsManualConnection false to mark the automatic page; after a failed try the page
                // stays as it is.
                _mainDialogsFragmentSwitcher.SwitchDialogFragment(DialogFragmentType.BeforeConnectionFreeDialog, true, new BeforeConnectFreeFragmentArgs
                {
                    ServerAddress = server.RestAddress,
                    IsManualConnection = false
                });
            }
        }
    }
}
