/*
 * Provides the view for one radial menu entry: an icon glyph and a title, both from string
 * resources, inflated from settings_menu_item. ChangeView swaps both texts in place, which lets
 * CenterButtonsSfControl flip the connect/disconnect entry without rebuilding its menu item.
 */
using System.Text;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Extensions;

namespace PridaVan.AndroidController.CustomControls
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    internal class CenterButtonsSfItem : LinearLayout
    {
        private TextView _iconView;
        private TextView _titleView;

        public CenterButtonsSfItem(Context context, int titleTextResource, int iconResource) : base(context)
        {
            Initialize(context, titleTextResource, iconResource);
        }

        public CenterButtonsSfItem(Context context, int titleTextResource, int iconResource, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, titleTextResource, iconResource);
        }

        public CenterButtonsSfItem(Context context, int titleTextResource, int iconResource, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context, titleTextResource, iconResource);
        }

        private void Initialize(Context context, int titleTextResource, int iconResource)
        {
            // The layout is attached to this control, and its icon and title TextViews are kept so
            // ChangeView can update them later.
            var root = LayoutInflater.FromContext(context).Inflate(Resource.Layout.settings_menu_item, this);
            _iconView = root.FindViewById<TextView>(Resource.Id.MenuItemIcon);
            _iconView.Text = context.Resources.GetString(iconResource);
            _iconView.SetupIconTypeFaceForApiLess26(context);
            _titleView = root.FindViewById<TextView>(Resource.Id.TitleText);
            _titleView.Text = context.Resources.GetString(titleTextResource);
        }

        /// <summary>
        /// Uses the view's own Context to read the strings and does not redraw;
        /// CenterButtonsSfControl invalidates the radial menu after calling it.
        /// </summary>
        public void ChangeView(int titleTextResource, int iconResource)
        {
            _iconView.Text = Context.Resources.GetString(iconResource);
            _titleView.Text = Context.Resources.GetString(titleTextResource);
        }
    }
}
