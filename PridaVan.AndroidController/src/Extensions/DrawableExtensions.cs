/*
 * Tints a drawable with a single colour, choosing the colour-filter API by platform version.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace PridaVan.AndroidController.Extensions
{
    /// <summary>
    /// Extensions for Drawable
    /// </summary>
    static class DrawableExtensions
    {
        public static void SetColorFilterCompat(this Drawable drawable, Color color)
        {
            // BlendModeColorFilter exists from API 29; older versions use the PorterDuff overload,
            // here with SrcIn where the newer branch uses SrcAtop.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                drawable.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcAtop));
            }
            else
            {
                drawable.SetColorFilter(color, PorterDuff.Mode.SrcIn);
            }
        }
    }
}
