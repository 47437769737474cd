/*
 * Helpers that turn a theme attribute or a colour resource into either a packed colour int or an
 * Android Color.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Util;

namespace PridaVan.AndroidController.Extensions
{
    static class ContextExtensions
    {
        public static int GetColorValueFromAttr(this Context context, int resId) 
        {
            var typedValue = new TypedValue();
            // resolveRefs set to true follows attribute references down to the final value, so for
            // a colour attribute Data holds the colour itself as an ARGB int.
            context.Theme.ResolveAttribute(resId, typedValue, true);
            return typedValue.Data;
        }

        public static Color GetColorObjectFromAttr(this Context context, int resId)
        {
            var colorValue = GetColorValueFromAttr(context, resId);
            return new Color(colorValue);
        }

        public static Color GetColorObject(this Context context, int resId)
        {
            return new Color(ContextCompat.GetColor(context, resId));
        }

        /// <summary>
        /// An Activity is also a Context, so this overload is chosen for activities and gives the
        /// same result as the one above.
        /// </summary>
        public static Color GetColorObject(this Android.App.Activity activity, int resId)
        {
            return new Color(ContextCompat.GetColor(activity, resId));
        }
    }
}
