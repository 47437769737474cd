/*
 * Small panel that shows an icon glyph beside a title, both given at construction. Each
 * constructor passes the two strings to Initialize, which inflates a fixed layout into this view,
 * finds the two text views by id and fills them. The icon view also goes through
 * SetupIconTypeFaceForApiLess26.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PridaVan.AndroidController.Extensions;

namespace PridaVan.AndroidController.CustomControls
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class SelectedThemeSignControl : RelativeLayout
    {
        public SelectedThemeSignControl(Context context, string text, string iconText) : base(context)
        {
            Initialize(context, text, iconText);
        }

        public SelectedThemeSignControl(Context context, string text, string iconText, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, text, iconText);
        }

        public SelectedThemeSignControl(Context context, string text, string iconText, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context, text, iconText);
        }

        /// <summary>
        /// Inflation has to come first, since the text views exist only after the layout is added
        /// as children of this view.
        /// </summary>
        private void Initialize(Context context, string titleText, string iconText)
        {
            LayoutInflater.FromContext(context).Inflate(Resource.Layout.selected_theme_signed_icon, this);
            var iconTextView = FindViewById<TextView>(Resource.Id.selected_theme_text_control_icon);
            iconTextView.Text = iconText;
            iconTextView.SetupIconTypeFaceForApiLess26(context);
            var textView = FindViewById<TextView>(Resource.Id.selected_theme_text_control);
            textView.Text = titleText;

        }
    }
}
