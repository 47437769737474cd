/*
 * Grid layout that only inflates a fixed layout resource into itself, from either XML constructor.
 */
using Android;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PridaVan.AndroidController.CustomControls
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class ButtonsControl : GridLayout
    {

        public ButtonsControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public ButtonsControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // The resource's views become children of this grid, so it arranges them.
            LayoutInflater.FromContext(context).Inflate(Resource.Layout.buttons_control, this);
        }
    }
}
