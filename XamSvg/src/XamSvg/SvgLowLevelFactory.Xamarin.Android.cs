using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Android.Graphics;
using XamSvg.Abstractions;
using XamSvg.Shared;
using XamSvg.Shared.Cross;
using XamSvg.Shared.Utils;

namespace XamSvg
{
    /// <summary>
    /// Set of static methods to manipulate and create <see cref="Svg"/> element
    /// </summary>
    /// <remarks>
    /// Most of this methods follow the same conventions :
    /// 1. the global name is <c>Get&lt;ElementType&gt;</c>, for example <see cref="GetSvg(SvgSource, ISvgColorMapper, IMatrix, CancellationToken)"/>, <see cref="GetDrawable(Svg, SvgFillMode)"/>,...
    /// 2. this metnods have one or multiple overloads, with or without IMatrix and CancellationToken. In most case, the methods with one or both of this arguments call the following :
    /// 2.a. transform the string to colorMapping (a new overload of the method let to overide this original transformation, for example <see cref="GetSvg(SvgSource, string, IMatrix, CancellationToken)"/>)
    /// 2.c. and then, call other generic method to transform the prediously mapped <see cref="Svg"/> to the wanted element (for example <see cref="MakeBitmapFromSvg(Svg, int, int, SvgFillMode)"/> or <see cref="GetDrawable(Svg, SvgFillMode)"/>).
    /// </remarks>
    public static partial class SvgLowLevelFactory
    {
        #region GetSvg
        /// <summary>
        /// Transforme a stream into an <see cref="Svg"/>, containing <see cref="Svg.XmlDocument"/>, the parsed Xml document, 
        /// a <see cref="Picture"/> for picture rendering, a <see cref="RectangleF"/> for rendering size.
        /// </summary>
        /// <param name="source">Xml <see cref="Stream"/> wrapped in a <see cref="SvgSource"/> which can be read entirely (<see cref="Stream.CanSeek"/>)</param>
        /// <param name="colorMapping">The color mapping :
        /// Between <see cref="ColorMap"/> and <see cref="LegacyColorMap"/> types. If the type is incorrect, it throws an exception.
        /// If the sprite is single color, yhis color is mapped with the first color mapping <see cref="LegacyColorMap.Color"/>.
        /// If the value is empty or null, no mapping is applied.</param>
        /// <param name="viewportTransform">The optional viewport transform
        /// <see cref="IMatrix.Add"/> the given <see cref="IMatrix.MatrixExtensions.Translate(IMatrix, double, double)"/> and <see cref="IMatrix.MatrixExtensions.Scale(IMatrix, double, double)"/>, to cache final transform
        /// </param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>An SVG, or null if any parsing error occurs</returns>
        public static ValueTask<Svg?> GetSvg(SvgSource source, string colorMapping, IMatrix? viewportTransform = default, CancellationToken cancel = default)
        {
            // Parses the mapping string, then delegates to the mapper overload.
            return GetSvg(source, SvgColorMapperFactory.FromString(colorMapping), viewportTransform, cancel);
        }


        /// <summary>
        /// Transforme a stream into an <see cref="Svg"/>, containing <see cref="Svg.XmlDocument"/>, the parsed Xml document, 
        /// a <see cref="Picture"/> for picture rendering, a <see cref="RectangleF"/> for rendering size.
        /// </summary>
        /// <param name="source">Xml <see cref="Stream"/> wrapped in a <see cref="SvgSource"/> which can be read entirely (<see cref="Stream.CanSeek"/>)</param>
        /// <param name="colorMapper">The color mapping :
        /// Between <see cref="ColorMap"/> and <see cref="LegacyColorMap"/> types. If the type is incorrect, it throws an exception.
        /// If the sprite is single color, yhis color is mapped with the first color mapping <see cref="LegacyColorMap.Color"/>.
        /// If the value is empty or null, no mapping is applied.</param>
        /// <param name="viewportTransform">The optional viewport transform
        /// <see cref="IMatrix.Add"/> the given <see cref="IMatrix.MatrixExtensions.Translate(IMatrix, double, double)"/> and <see cref="IMatrix.MatrixExtensions.Scale(IMatrix, double, double)"/>, to cache final transform
        /// </param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>An SVG, or null if any parsing error occurs</returns>
        public static async ValueTask<Svg?> GetSvg(SvgSource source, ISvgColorMapper? colorMapper = default, IMatrix? viewportTransform = default, CancellationToken cancel = default)
        {
            // A null reader is allowed in the using statement and is handled by the check below.
            using (var reader = await source.GetReaderAsync(cancel))
            {
                if (reader == null || cancel.IsCancellationRequested)
                    return null;
                // Parsing is synchronous once the reader is available.
                var ret = GetSvg(reader, colorMapper, viewportTransform, cancel);
                return ret;
            }
        }

        /// <summary>
        /// Transforme a stream into an <see cref="Svg"/>, containing <see cref="Svg.XmlDocument"/>, the parsed Xml document, 
        /// a <see cref="Picture"/> for picture rendering, a <see cref="RectangleF"/> for rendering size.
        /// </summary>
        /// <param name="stream">Xml stream</param>
        /// <param name="colorMapper">The color mapping :
        /// Between <see cref="ColorMap"/> and <see cref="LegacyColorMap"/> types. If the type is incorrect, it throws an exception.
        /// If the sprite is single color, yhis color is mapped with the first color mapping <see cref="LegacyColorMap.Color"/>.
        /// If the value is empty or null, no mapping is applied.</param>
        /// <param name="viewportTransform">The optional viewport transform
        /// <see cref="IMatrix.Add"/> the given <see cref="IMatrix.MatrixExtensions.Translate(IMatrix, double, double)"/> and <see cref="IMatrix.MatrixExtensions.Scale(IMatrix, double, double)"/>, to cache final transform
        /// </param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>An SVG, or null if any parsing error occurs</returns>
        public static Svg? GetSvg(Stream stream, ISvgColorMapper colorMapper = default, IMatrix viewportTransform = default, CancellationToken cancel = default)
        {
            // true turns on byte order mark detection, so UTF-16 and UTF-8 files with a BOM decode
            // correctly; disposing the reader also disposes the stream.
            using (var reader = new StreamReader(stream, true))
            {
                return GetSvg(reader, colorMapper, viewportTransform, cancel);
            }
        }
        #endregion

        /// <summary>
        /// Create a drawable from the given SVG
        /// </summary>
        /// <param name="svg">Svg to transform</param>
        /// <param name="fillMode">Fill mode of the drawable</param>
        /// <returns>An <see cref="Android.Graphics.Drawables.PictureDrawable"/> given the <see cref="Svg.Picture"/> and <see cref="Svg.Bounds"/> of the svg</returns>
        public static SvgPictureDrawable? GetDrawable(Svg svg, SvgFillMode fillMode = SvgFillMode.None)
        {
            // The drawable keeps the picture, bounds and render transform, so fill mode is applied
            // when it draws.
            if (svg == null)
                throw new ArgumentNullException(nameof(svg));
            return new SvgPictureDrawable(svg.Picture, svg.Bounds, null) { FillMode = fillMode, SvgRenderTransform = svg.RenderTransform };
        }

        /// <summary>
        /// Create a bitmap from a svg.
        /// </summary>
        /// <param name="svg">Svg</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="svgFillMode">svg Fill mode <see cref="SvgFillMode"/></param>
        public static Android.Graphics.Bitmap MakeBitmapFromSvg(Svg svg, int width, int height, SvgFillMode svgFillMode)
        {
            var bounds = svg.Bounds;
            var svgWidth = (double)bounds.Width;
            var svgHeight = (double)bounds.Height;
            // The bitmap is sized to the scaled image itself, so no space is left for centring.
            DimensionExtensions.Scale(ref svgWidth, ref svgHeight, width, height, svgFillMode);
            return MakeBitmapFromSvg(svg.Picture, (float)svgWidth, (float)svgHeight, (float)svgWidth, (float)svgHeight);
        }

        /// <summary>
        /// Create a bitmap from a svg.
        /// </summary>
        /// <param name="svg">Svg</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="bitmapWidth">Window width</param>
        /// <param name="bitmapHeight">Window height</param>
        /// <param name="svgFillMode">svg Fill mode <see cref="SvgFillMode"/></param>
        public static Android.Graphics.Bitmap MakeBitmapFromSvg(Svg svg, int width, int height, int bitmapWidth, int bitmapHeight, SvgFillMode svgFillMode)
        {
            var bounds = svg.Bounds;
            var svgWidth = (double)bounds.Width;
            var svgHeight = (double)bounds.Height;
            // The scaled size is drawn centred in a bitmap of bitmapWidth by bitmapHeight.
            DimensionExtensions.Scale(ref svgWidth, ref svgHeight, width, height, svgFillMode);
            return MakeBitmapFromSvg(svg.Picture, (float)svgWidth, (float)svgHeight, (float)bitmapWidth, (float)bitmapHeight);
        }

        /// <summary>
        /// The bitmap size is rounded to whole pixels, while the drawing rectangle keeps its
        /// fractional size.
        /// </summary>
        static Android.Graphics.Bitmap MakeBitmapFromSvg(Picture picture, float width, float height, float bitmapWidth, float bitmapHeight)
        {
            var bitmap = Android.Graphics.Bitmap.CreateBitmap(
                (int)Math.Round(bitmapWidth),
                (int)Math.Round(bitmapHeight),
                Android.Graphics.Bitmap.Config.Argb8888 // put ARGB8888 by default
            );
            var dimension = new Android.Graphics.RectF(0, 0, width, height);
            // Centres the picture; for example, a 100x50 image in a 120x80 bitmap is offset by
            // (10, 15).
            dimension.Offset((bitmapWidth - width) / 2, (bitmapHeight - height) / 2);
            // The canvas is released after drawing, and the bitmap is returned to the caller, who
            // then owns it.
            using (var canvas = new Canvas(bitmap))
            {
                canvas.DrawPicture(picture, dimension);
            }

            return bitmap;
        }

    }
}
