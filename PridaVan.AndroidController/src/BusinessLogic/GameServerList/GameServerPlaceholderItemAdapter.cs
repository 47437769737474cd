/*
 * Fills a list with a fixed number of identical placeholder rows, each showing a "searching on the
 * network" vector animation that restarts itself. The adapter holds no data: the indexer returns a
 * new empty item on every call, and Count is the number given to the constructor. GetView checks
 * the drawable's runtime type, either the support-library compat class or the platform class. In
 * both cases it registers a callback that is handed an action restarting that same drawable, then
 * starts it.
 */
using Android.App;
using Android.Support.Graphics.Drawable;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.BusinessLogic.Wrappers;

namespace PridaVan.AndroidController.BusinessLogic.GameServerList
{
    public class GameServerPlaceholderItemAdapter : BaseAdapter<GameServerPlaceholderItem>
    {
        /// <summary>
        /// Row count reported by Count; it is fixed when the adapter is built.
        /// </summary>
        private readonly int _numberOfElements;
        private readonly Activity _context;

        public GameServerPlaceholderItemAdapter(Activity context, int numberOfElements)
        {
            _numberOfElements = numberOfElements;
            _context = context;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override GameServerPlaceholderItem this[int position] => new GameServerPlaceholderItem();

        public override int Count => _numberOfElements;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Every row looks the same, so a recycled view, whose animation is already set up, is
            // returned unchanged whatever the position.
            if (convertView != null) return convertView;

            var view = _context.LayoutInflater.Inflate(Resource.Layout.game_server_placeholder_item, null);
            var img = view.FindViewById<ImageView>(Resource.Id.imageView);
            img.SetRepeatedAnimatedVectorDrawableForAndroid5(_context, Resource.Drawable.searching_on_the_network_message);

            // The compat type is tested first; when it matches, the platform branch below is
            // skipped.
            if (img.Drawable is AnimatedVectorDrawableCompat drawableCompat)
            {
                drawableCompat.RegisterAnimationCallback(new AnimationCallbackCompatWrapper(drawableCompat, () => drawableCompat.Start()));
                drawableCompat.Start();

                return view;
            }

            // If the drawable is neither type, no callback is registered and the view is returned
            // without animation.
            if (img.Drawable is Android.Graphics.Drawables.AnimatedVectorDrawable drawable)
            {
                drawable.RegisterAnimationCallback(new AnimationCallbackWrapper(drawable, () => drawable.Start()));
                drawable.Start();
            }

            return view;
        }
    }
}
