/*
 * Drawable that repeats a source image across its whole canvas. The constructor turns the source
 * into a bitmap and wraps it in a BitmapShader that uses the same tile mode on both axes. It holds
 * that shader in a single Paint. Draw fills the canvas with the Paint, and the alpha and color
 * filter setters change the same Paint.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Widget;

namespace PridaVan.AndroidController.CustomControls
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    public class TileDrawable : Drawable
    {
        private Paint paint;

#pragma warning disable CS0672 // Member overrides obsolete member
        public override int Opacity => (int)Format.Translucent;
#pragma warning restore CS0672 // Member overrides obsolete member

        public TileDrawable(Android.Graphics.Drawables.Drawable drawable, Shader.TileMode tileMode)
        {
            paint = new Paint();


            var bitmap = GetBitmap(drawable);
            var shader = new BitmapShader(bitmap, tileMode, tileMode);
            paint.SetShader(shader);
        }


        public override void Draw(Canvas canvas)
        {
            // DrawPaint fills the whole clip area, not just this drawable's bounds, with the tiled
            // shader.
            canvas.DrawPaint(paint);
        }


        public override void SetAlpha(int alpha)
        {
            paint.Alpha = alpha;
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
            paint.SetColorFilter(colorFilter);
        }

        /// <summary>
        /// A BitmapDrawable's own bitmap is used as is; any other drawable is drawn once into a new
        /// ARGB bitmap of its intrinsic size.
        /// </summary>
        private Bitmap GetBitmap(Android.Graphics.Drawables.Drawable drawable)
        {
            if (drawable is BitmapDrawable bitmapDrawable)
                return bitmapDrawable.Bitmap;

            var bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);

            drawable.SetBounds(0, 0, drawable.IntrinsicWidth, drawable.IntrinsicHeight);
            drawable.Draw(canvas);

            return bitmap;
        }
    }
}
