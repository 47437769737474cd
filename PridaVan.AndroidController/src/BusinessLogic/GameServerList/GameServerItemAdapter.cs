/*
 * Binds the live list of discovered game servers to a list view. The constructor copies the
 * listener's current servers and subscribes to its change event. On each change, the adapter
 * replaces its whole list with the one in the event and redraws. GetView reuses a recycled row
 * when given one and fills in the game name, IP, background colour and, if present, the icon.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Xamarin.Essentials;

namespace PridaVan.AndroidController.BusinessLogic.GameServerList
{
    public class GameServerItemAdapter : BaseAdapter<GameServerItem>
    {
        private List<GameServerItem> _items;
        private Activity _context;

        public GameServerItemAdapter(Activity context, SerwerListener serwerListener)
        {
            _context = context;
            // A new list built from the listener's collection, so the adapter keeps its own
            // snapshot until the change event hands it a new list.
            _items = new List<GameServerItem>(serwerListener.GameServers);

            serwerListener.GameServersListChanged += SerwerListener_GameServersListChanged;
        }

        private void SerwerListener_GameServersListChanged(object sender, SerwerListener.ServerListChangedEventArgs e)
        {
            // The swap happens on the UI thread, where the list view reads Count and the indexer.
            // NotifyDataSetChanged must follow the swap so the view redraws from the new list.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _items = e.GameServers;
                NotifyDataSetChanged();
            });
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override GameServerItem this[int position] => _items[position];

        public override int Count => _items.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            var view = convertView;

            if (view == null)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.game_server_item, null);
            }

            // Text views are rewritten on every call because a recycled row still shows another
            // item's values.
            view.FindViewById<TextView>(Resource.Id.textGamename).Text = item.GameName;
            view.FindViewById<TextView>(Resource.Id.textIP).Text = item.IpAddress;
            var img = view.FindViewById<ImageView>(Resource.Id.imageView);

            img.SetBackgroundColor(item.Color);

            if (item.Icon != null)
            {
                img.SetImageBitmap(item.Icon);

            }
            else
            {
                img.SetImageBitmap(null);
            }

            return view;
        }
    }
}
