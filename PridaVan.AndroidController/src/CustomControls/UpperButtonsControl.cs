/*
 * Relative layout that only inflates a fixed layout resource into itself, from either XML
 * constructor.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PridaVan.AndroidController.CustomControls
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class UpperButtonsControl : RelativeLayout
    {
        public UpperButtonsControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public UpperButtonsControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Passing this as the root attaches the resource's views directly under this layout.
            LayoutInflater.FromContext(context).Inflate(Resource.Layout.upper_buttons_control, this);
        }
    }
}
