using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using XamSvg.Abstractions;
using XamSvg.Shared;
using XamSvg.Shared.Cross;
using XamSvg.Shared.Utils;

namespace XamSvg
{
    /// <summary>
    /// Set of static methods to create Android graphics from a <see cref="SvgSource"/>
    /// </summary>
    public static partial class SvgFactory
    {
        #region Constructors
        /// <summary>
        /// Registering here guarantees the raw resource handler is present before any factory
        /// method resolves a source.
        /// </summary>
        static SvgFactory()
        {
            SvgSource.SchemeHandlers.Add(new global::SchemeHandlers.RawResourceSchemeHandler());
        }
        #endregion

        #region GetBounds

        /// <summary>
        /// Transform a SVG to Bounds
        /// </summary>
        /// <param name="source">SVG source</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="fillMode">Fill mode</param>
        /// <param name="cancel">Cancellation token</param>
        public static async ValueTask<SizeF> GetBounds(SvgSource source, float width, float height, SvgFillMode fillMode = SvgFillMode.None, CancellationToken cancel = default)
        {
            // No colour mapper or transform is applied because only the size is needed.
            var svg = await SvgLowLevelFactory.GetSvg(source, default(ISvgColorMapper), default(IMatrix), cancel).ConfigureAwait(false);
            // A missing image or a cancelled request gives SizeF.Empty rather than an exception.
            if (svg == null || cancel.IsCancellationRequested)
                return SizeF.Empty;
            var svgWidth = (double)svg.Bounds.Width;
            var svgHeight = (double)svg.Bounds.Height;
            // Scale rewrites svgWidth and svgHeight in place to fit the requested box according to
            // fillMode.
            DimensionExtensions.Scale(ref svgWidth, ref svgHeight, width, height, fillMode);
            return new SizeF((float)svgWidth, (float)svgHeight);
        }

        #endregion
        #region GetBitmap

        /// <summary>
        /// Transform a SVG to Bitmap
        /// </summary>
        /// <param name="source">SVG source</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="colorMapper">The color mapping :
        /// Between <see cref="ColorMap"/> and <see cref="LegacyColorMap"/> types. If the type is incorrect, it throws an exception.
        /// If the sprite is single color, yhis color is mapped with the first color mapping <see cref="LegacyColorMap.Color"/>.
        /// If the value is empty or null, no mapping is applied.</param>
        /// <param name="svgFillMode">svg Fill mode <see cref="SvgFillMode"/></param>
        /// <param name="viewportTransform">The optional viewport transform
        /// <see cref="IMatrix.Add"/> the given <see cref="IMatrix.MatrixExtensions.Translate(IMatrix, double, double)"/> and <see cref="IMatrix.MatrixExtensions.Scale(IMatrix, double, double)"/>, to cache final transform
        /// </param>
        /// <param name="cancel">Cancellation token</param>
        public static async ValueTask<global::Android.Graphics.Bitmap> GetBitmap(SvgSource source, int width, int height, ISvgColorMapper colorMapper = default, SvgFillMode svgFillMode = SvgFillMode.None, IMatrix viewportTransform = default, CancellationToken cancel = default)
        {
            // Returns null when the image cannot be loaded or cancel is signalled before
            // rendering.
            var svg = await SvgLowLevelFactory.GetSvg(source, colorMapper, viewportTransform, cancel);
            if (svg == null || cancel.IsCancellationRequested)
                return null;
            return SvgLowLevelFactory.MakeBitmapFromSvg(svg, width, height, svgFillMode);
        }

        /// <summary>
        /// Transform a SVG to Bitmap
        /// </summary>
        /// <param name="source">SVG source</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="bitmapWidth">Window width</param>
        /// <param name="bitmapHeight">Window height</param>
        /// <param name="colorMapper">The color mapping :
        /// Between <see cref="ColorMap"/> and <see cref="LegacyColorMap"/> types. If the type is incorrect, it throws an exception.
        /// If the sprite is single color, yhis color is mapped with the first color mapping <see cref="LegacyColorMap.Color"/>.
        /// If the value is empty or null, no mapping is applied.</param>
        /// <param name="svgFillMode">svg Fill mode <see cref="SvgFillMode"/></param>
        /// <param name="viewportTransform">The optional viewport transform
        /// <see cref="IMatrix.Add"/> the given <see cref="IMatrix.MatrixExtensions.Translate(IMatrix, double, double)"/> and <see cref="IMatrix.MatrixExtensions.Scale(IMatrix, double, double)"/>, to cache final transform
        /// </param>
        /// <param name="cancel">Cancellation token</param>
        public static async ValueTask<global::Android.Graphics.Bitmap> GetBitmap(SvgSource source, int width, int height, int bitmapWidth, int bitmapHeight, ISvgColorMapper colorMapper = default, SvgFillMode svgFillMode = SvgFillMode.None, IMatrix viewportTransform = default, CancellationToken cancel = default)
        {
            // Negative bitmap sizes are rejected before any loading work is done.
            if (bitmapWidth < 0)
                throw new ArgumentException(nameof(bitmapWidth));
            if (bitmapHeight < 0)
                throw new ArgumentException(nameof(bitmapHeight));
            // The drawn image must fit inside the bitmap, because it is centred in it and a larger
            // one would be clipped.
            if (width > bitmapWidth)
                throw new ArgumentException(nameof(width), nameof(bitmapWidth));
            if (height > bitmapHeight)
                throw new ArgumentException(nameof(height), nameof(bitmapHeight));
            // Validation runs first so that bad sizes throw even when the source would fail to
            // load.
            var svg = await SvgLowLevelFactory.GetSvg(source, colorMapper, viewportTransform, cancel);
            if (svg == null || cancel.IsCancellationRequested)
                return null;
            // The image is scaled to width by height and centred in a bitmapWidth by bitmapHeight
            // bitmap.
            return SvgLowLevelFactory.MakeBitmapFromSvg(svg, width, height, bitmapWidth, bitmapHeight, svgFillMode);
        }


        #endregion
        #region GetDrawable


        /// <summary>
        /// Transform a SVG to Drawable
        /// </summary>
        /// <param name="source">SVG source</param>
        /// <param name="colorMapper">The color mapping :
        /// Between <see cref="ColorMap"/> and <see cref="LegacyColorMap"/> types. If the type is incorrect, it throws an exception.
        /// If the sprite is single color, yhis color is mapped with the first color mapping <see cref="LegacyColorMap.Color"/>.
        /// If the value is empty or null, no mapping is applied.</param>
        /// <param name="svgFillMode">svg Fill mode <see cref="SvgFillMode"/></param>
        /// <param name="viewportTransform">The optional viewport transform
        /// <see cref="IMatrix.Add"/> the given <see cref="IMatrix.MatrixExtensions.Translate(IMatrix, double, double)"/> and <see cref="IMatrix.MatrixExtensions.Scale(IMatrix, double, double)"/>, to cache final transform
        /// </param>
        /// <param name="cancel">Cancellation token</param>
        public static async ValueTask<SvgPictureDrawable?> GetDrawable(SvgSource source, ISvgColorMapper colorMapper = default, SvgFillMode svgFillMode = SvgFillMode.None, IMatrix viewportTransform = default, CancellationToken cancel = default)
        {
            // Null is returned for a missing image or cancellation; the fill mode is applied by
            // the drawable at draw time, not here.
            var svg = await SvgLowLevelFactory.GetSvg(source, colorMapper, viewportTransform, cancel);
            if (svg == null || cancel.IsCancellationRequested)
                return null;
            return SvgLowLevelFactory.GetDrawable(svg, svgFillMode);
        }

        /// <summary>
        /// Transform a SVG to Drawable
        /// </summary>
        /// <param name="source">SVG source</param>
        /// <param name="colorMapping">The color mapping :
        /// Between <see cref="ColorMap"/> and <see cref="LegacyColorMap"/> types. If the type is incorrect, it throws an exception.
        /// If the sprite is single color, yhis color is mapped with the first color mapping <see cref="LegacyColorMap.Color"/>.
        /// If the value is empty or null, no mapping is applied.</param>
        /// <param name="svgFillMode">svg Fill mode <see cref="SvgFillMode"/></param>
        /// <param name="viewportTransform">The optional viewport transform
        /// <see cref="IMatrix.Add"/> the given <see cref="IMatrix.MatrixExtensions.Translate(IMatrix, double, double)"/> and <see cref="IMatrix.MatrixExtensions.Scale(IMatrix, double, double)"/>, to cache final transform
        /// </param>
        /// <param name="cancel">Cancellation token</param>
        public static async ValueTask<SvgPictureDrawable?> GetDrawable(SvgSource source, string colorMapping, SvgFillMode svgFillMode = SvgFillMode.None, IMatrix viewportTransform = default, CancellationToken cancel = default)
        {
            // The mapping string is parsed before loading, so a malformed mapping fails before the
            // source is read.
            var svg = await SvgLowLevelFactory.GetSvg(source, SvgColorMapperFactory.FromString(colorMapping), viewportTransform, cancel);
            if (svg == null || cancel.IsCancellationRequested)
                return null;
            return SvgLowLevelFactory.GetDrawable(svg, svgFillMode);
        }

        /// <summary>
        /// Transform a SVG to Bitmap embed in a <see cref="BitmapDrawable"/>
        /// </summary>
        /// <param name="context">Context, to acces to Resources (Density</param>
        /// <param name="source">SVG source</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="colorMapper">The color mapping :
        /// Between <see cref="ColorMap"/> and <see cref="LegacyColorMap"/> types. If the type is incorrect, it throws an exception.
        /// If the sprite is single color, yhis color is mapped with the first color mapping <see cref="LegacyColorMap.Color"/>.
        /// If the value is empty or null, no mapping is applied.</param>
        /// <param name="svgFillMode">svg Fill mode <see cref="SvgFillMode"/></param>
        /// <param name="viewportTransform">The optional viewport transform
        /// <see cref="IMatrix.Add"/> the given <see cref="IMatrix.MatrixExtensions.Translate(IMatrix, double, double)"/> and <see cref="IMatrix.MatrixExtensions.Scale(IMatrix, double, double)"/>, to cache final transform
        /// </param>
        /// <param name="cancel">Cancellation token</param>
        internal static async ValueTask<BitmapDrawable?> GetBitmapDrawable(Context context, SvgSource source, int width, int height, ISvgColorMapper colorMapper, SvgFillMode svgFillMode, IMatrix viewportTransform, CancellationToken cancel)
        {
            // The reader is obtained here and disposed after parsing, so it is never left open on
            // the success path.
            var input = await source.GetReaderAsync(cancel);
            if (input == null || cancel.IsCancellationRequested)
            {
                input?.Dispose();
                return null;
            }
            Svg? svg;
            using (input)
            {
                svg = SvgLowLevelFactory.GetSvg(input, colorMapper, viewportTransform, cancel);
            }
            // Cancellation is checked again after parsing because parsing itself can take time.
            if (svg == null || cancel.IsCancellationRequested)
                return null;
            // The fill mode is always None here, so the svgFillMode argument does not affect this
            // bitmap.
            var svgBitmap = SvgLowLevelFactory.MakeBitmapFromSvg(svg, width, height, SvgFillMode.None);
            if (svgBitmap == null || cancel.IsCancellationRequested)
                return null;

            // Passing the context Resources lets the drawable pick up the screen density.
            return new BitmapDrawable(context.Resources, svgBitmap);
        }

        #endregion
    }
}
