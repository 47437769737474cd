/*
 * Frame layout whose only job is to inflate a fixed layout resource into itself. All four
 * constructors, including the code-only one that takes just a context, run the same inflation.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PridaVan.AndroidController.CustomControls
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class TimeProgressControl : FrameLayout
    {
        public TimeProgressControl(Context context) : base(context)
        {
            Initialize(context);
        }

        public TimeProgressControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public TimeProgressControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        public TimeProgressControl(Context context, IAttributeSet attrs, int defStyle, int defStyleRes) : base(context, attrs, defStyle, defStyleRes)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Passing this as the root makes the resource's views children of this frame.
            LayoutInflater.FromContext(context).Inflate(Resource.Layout.time_progress_control, this);
        }
    }
}
