/*
 * Helpers that link packed colours and SVG sizing to Android graphics types. Color reads a packed
 * ARGB uint as an Android Color. Scale copies a size into doubles and lets
 * DimensionExtensions.Scale rewrite them by reference. It writes the new width and height back
 * into the caller's size and returns the scale factors, packed into a SizeF.
 */
namespace XamSvg
{
    using System.Drawing;
    using Android.App;
    using Android.Graphics;
    using Android.OS;
    using XamSvg.Shared.Utils;
    using Canvas = Android.Graphics.Canvas;
    using Color = Android.Graphics.Color;
    using XamSvg.Shared.Cross;

    public static class GraphicsExtensions
    {
        public static Color Color(this uint cxColor)
        {
            return new Color((int) cxColor);
        }

        public static SizeF Scale(ref SizeF size, float fillWidthPixels, float fillHeightPixels, SvgFillMode fillMode)
        {
            double x = size.Width;
            double y = size.Height;
            var (scaleX, scaleY) = DimensionExtensions.Scale(ref x, ref y, fillWidthPixels, fillHeightPixels, fillMode);
            size.Width = (float)x;
            size.Height = (float)y;
            // This SizeF carries the X and Y scale factors, not a size; the scaled size is what
            // was written back into size.
            return new SizeF((float) scaleX, (float) scaleY);
        }
    }
}
