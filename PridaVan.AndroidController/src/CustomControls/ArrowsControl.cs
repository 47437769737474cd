/*
 * A GridLayout that fills itself with the views of arrows_layout when created. Both constructors
 * take an attribute set, as layout inflation supplies.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PridaVan.AndroidController.CustomControls
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class ArrowsControl : GridLayout
    {
        public ArrowsControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public ArrowsControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // attachToRoot true adds the inflated views directly under this grid instead of
            // returning a detached tree.
            LayoutInflater.FromContext(context).Inflate(Resource.Layout.arrows_layout, this, true);
        }
    }
}
