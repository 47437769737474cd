/*
 * Builds popup hint content from resource ids. It inflates popup_content into this layout, fills
 * the icon TextView with an icon string and color, and fills the title TextView with a title
 * string. All three ids are looked up at once in the constructor, so each must be a valid resource
 * of the matching kind.
 */
using System.Text;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Extensions;

namespace PridaVan.AndroidController.CustomControls
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    internal class PopupContentSfControl : LinearLayout
    {
        private TextView _iconView;
        private TextView _titleView;

        public PopupContentSfControl(Context context, int titleTextResourceId, int iconResourceId, int iconColorId) : base(context)
        {
            Initialize(context, titleTextResourceId, iconResourceId, iconColorId);
        }

        public PopupContentSfControl(Context context, int titleTextResourceId, int iconResourceId, int iconColorId, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, titleTextResourceId, iconResourceId, iconColorId);
        }

        public PopupContentSfControl(Context context, int titleTextResourceId, int iconResourceId, int iconColorId, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context, titleTextResourceId, iconResourceId, iconColorId);
        }

        private void Initialize(Context context, int titleTextResourceId, int iconResourceId, int iconColorId)
        {
            // Inflating with this as root attaches the layout's children to this control, so
            // FindViewById on the result searches them.
            var root = LayoutInflater.FromContext(context).Inflate(Resource.Layout.popup_content, this);
            _iconView = root.FindViewById<TextView>(Resource.Id.MenuItemIcon);
            // The icon is a string resource drawn as a glyph, so it depends on the icon typeface
            // set two lines below.
            _iconView.Text = context.Resources.GetString(iconResourceId);
            // iconColorId is a color resource id, resolved through the GetColorObject extension.
            _iconView.SetTextColor(context.GetColorObject(iconColorId));
            _iconView.SetupIconTypeFaceForApiLess26(context);
            _titleView = root.FindViewById<TextView>(Resource.Id.TitleText);
            _titleView.Text = context.Resources.GetString(titleTextResourceId);
        }
    }
}
