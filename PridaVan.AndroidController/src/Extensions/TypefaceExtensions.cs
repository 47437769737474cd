/*
 * Sets the gamepad icon font on text views below API 26; on API 26 and later both methods leave
 * the view unchanged.
 */
using Android.OS;
using Android.Support.V4.Content.Res;
using Android.Views;
using Android.Widget;

namespace PridaVan.AndroidController.Extensions
{
    /// <summary>
    /// Extensions for setting Gamepad icons type face
    /// </summary>
    static class TypefaceExtensions
    {
        public static void SetupIconTypeFaceForApiLess26(this View view, Android.Content.Context context, int iconId)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // iconId must name a TextView inside view; otherwise FindViewById returns null and
                // the assignment throws.
                view.FindViewById<TextView>(iconId).Typeface = ResourcesCompat.GetFont(context, Resource.Font.pridavan_android);
            }
        }

        public static void SetupIconTypeFaceForApiLess26(this TextView textView, Android.Content.Context context)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                textView.Typeface = ResourcesCompat.GetFont(context, Resource.Font.pridavan_android);
            }
        }
    }
}
