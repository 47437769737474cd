/*
 * Renderer.Parse has the Svg package read the XML into a document, then walks it with Collect. The
 * walk gathers, in document order, each drawable element's path, accumulated matrix, and fill and
 * stroke paints, and also the union of their drawn bounds. Only after the walk does Parse pick the
 * bounds, build RenderTransform and replay the shapes onto the canvas of the Picture or Bitmap
 * that the subclass prepared. The subclass's Finish runs last. PaintConfiguratorBase and
 * GradientShader make the paints, PathBuilderBase turns segments into platform path calls,
 * TransformParser builds matrices from transform lists, and BlurBase reads the blur amount.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using Android.Graphics;
using Svg;
using Svg.FilterEffects;
using Svg.Pathing;
using Svg.Transforms;
using XamSvg.Internals.Utils;
using XamSvg.Shared.Cross;
using XamSvg.Shared.Utils;
using APath = Android.Graphics.Path;

namespace XamSvg.Internals
{
    /// <summary>
    /// Reads an SVG document (parsing is left to the Svg package) and draws its shapes, in document
    /// order, into the Picture or the bitmapWidth by bitmapHeight Bitmap that the subclass chose. Fill
    /// and stroke colours (gradient stops too) pass through the colour mapper; linear and radial
    /// gradients are shaders fitted to each shape's bounds; text is not drawn.
    /// </summary>
    internal abstract class Renderer
    {
        /// <summary>
        /// Used only when picture is null; the subclass must set them before Parse so the bitmap
        /// gets a size.
        /// </summary>
        protected int bitmapWidth, bitmapHeight;
        protected Bitmap bitmap;
        /// <summary>
        /// When set before Parse, drawing is recorded into this Picture instead of a new bitmap.
        /// </summary>
        protected Picture picture;

        /// <summary>
        /// Set only as Parse's last step, so any exception thrown by parsing, cancellation or
        /// Finish leaves it false.
        /// </summary>
        public bool ParseSucceeded { get; private set; }
        public ISvgColorMapper ColorMapper { get; set; }
        public IMatrix ViewportTransform { get; set; }
        public Picture Picture => picture;
        /// <summary>The viewBox, or else the width and height; empty when the document gives neither.</summary>
        public RectangleF DefinedBounds { get; private set; }
        /// <summary>The union of the drawn shapes' bounds.</summary>
        public RectangleF ComputedBounds { get; private set; }
        /// <summary>From document units to the drawing: the viewport transform after the shift of the bounds' origin.</summary>
        public IMatrix RenderTransform { get; private set; }

        public virtual void Parse(XmlReader xmlReader, CancellationToken cancel)
        {
            // Open yielding null becomes an exception, so the caller sees the same failure path as
            // malformed XML.
            var document = SvgDocument.Open<SvgDocument>(xmlReader) ?? throw new XmlException("No svg element");
            var shapes = new List<(APath Path, Matrix Matrix, Paint Fill, Paint Stroke)>();
            var computed = RectangleF.Empty;
            // The walk starts from an identity matrix; it fills shapes in document order and grows
            // computed in place.
            Collect(document, new Matrix(), shapes, ref computed, cancel);
            // Checked again after the walk so a cancel that arrives late still stops before any
            // drawing.
            cancel.ThrowIfCancellationRequested();

            var viewBox = document.ViewBox;
            // A viewBox of "0 0 24 24" gives (0,0,24,24); without one, width 48 and height 32 give
            // (0,0,48,32), and a percentage or missing size gives 0.
            DefinedBounds = viewBox.Width > 0 && viewBox.Height > 0
                ? new RectangleF(viewBox.MinX, viewBox.MinY, viewBox.Width, viewBox.Height)
                : new RectangleF(0, 0, Absolute(document.Width), Absolute(document.Height));
            ComputedBounds = computed;
            // RectangleF.IsEmpty is true when the width or height is 0 or less, so a document
            // without usable sizes falls back to the bounds of what was drawn.
            var bounds = DefinedBounds.IsEmpty ? ComputedBounds : DefinedBounds;

            RenderTransform = new MatrixFactory().Create();
            // Moves the bounds' top-left to the origin: a viewBox starting at (10,20) draws its
            // (10,20) at (0,0).
            RenderTransform.Translate(-bounds.X, -bounds.Y);
            if (ViewportTransform != null)
                RenderTransform.Concat(ViewportTransform);

            Canvas canvas;
            if (picture != null)
            {
                // The recording size is rounded up so partial units are not cut off: bounds of
                // 23.5 by 10.2 record at 24 by 11.
                canvas = picture.BeginRecording((int)Math.Ceiling(bounds.Width), (int)Math.Ceiling(bounds.Height));
            }
            else
            {
                bitmap = Bitmap.CreateBitmap(bitmapWidth, bitmapHeight, Bitmap.Config.Argb8888);
                canvas = new Canvas(bitmap);
                // Stretches the bounds over the bitmap on each axis: bounds of 24 by 24 into a 48
                // by 96 bitmap scale by 2 and 4.
                canvas.Scale(bitmapWidth / bounds.Width, bitmapHeight / bounds.Height);
            }
            // The cast requires RenderTransform to be a PlatformMatrix; it is concatenated after
            // the bitmap scale, so document units are shifted first and scaled second.
            canvas.Concat(((PlatformMatrix)RenderTransform).NativeMatrix);
            foreach (var shape in shapes)
            {
                // Save and Restore undo each shape's own matrix, so every shape starts again from
                // the render transform alone.
                canvas.Save();
                canvas.Concat(shape.Matrix);
                // The fill is drawn before the stroke, so the stroke lies on top; a null paint
                // means that part has nothing to draw.
                if (shape.Fill != null)
                    canvas.DrawPath(shape.Path, shape.Fill);
                if (shape.Stroke != null)
                    canvas.DrawPath(shape.Path, shape.Stroke);
                canvas.Restore();
            }
            // Finish runs before success is flagged, so a failure inside it still counts as a
            // failed parse.
            Finish();
            ParseSucceeded = true;
        }

        public abstract void Finish();

        /// <summary>
        /// Percentages and missing values count as 0, which leaves DefinedBounds empty and makes
        /// Parse use the computed bounds.
        /// </summary>
        static float Absolute(SvgUnit unit) => unit.Type == SvgUnitType.Percentage || unit.IsNone ? 0 : unit.Value;

        /// <summary>
        /// Returning early also skips every child, so hidden groups and definitions contribute
        /// neither shapes nor bounds.
        /// </summary>
        void Collect(SvgElement element, Matrix parentMatrix, List<(APath, Matrix, Paint, Paint)> shapes, ref RectangleF computed, CancellationToken cancel)
        {
            cancel.ThrowIfCancellationRequested();
            if (element is SvgDefinitionList || element is SvgFilter || element is SvgGradientServer || element.Display == "none"
                || (element is SvgVisualElement visual && !visual.Visible))
                return;
            // A copy, so the element's transform reaches its children but never its siblings or
            // parent.
            var matrix = new Matrix(parentMatrix);
            // PreConcat makes the element's transform act on points before its ancestors'
            // transforms; when no matrix is parsed, the parent's stays in force.
            if (element.TryGetAttribute("transform", out var transform) && MatrixStringParser.ParseMatrix(transform) is { } own)
                matrix.PreConcat(own);

            if (Path(element) is { } path)
            {
                // These bounds are in the element's own coordinates, before any transform, which
                // is what gradients are fitted to.
                var box = new RectF();
                path.ComputeBounds(box, true);
                var bounds = RectangleF.FromLTRB(box.Left, box.Top, box.Right, box.Bottom);
                // A new configurator per shape, so a gradient or colour set for one element never
                // leaks into the next.
                var paints = new PaintConfigurator(ColorMapper);
                var blur = Blur(element as SvgVisualElement, paints);
                shapes.Add((path, matrix, Paint(paints, element, true, blur, bounds), Paint(paints, element, false, blur, bounds)));
                // A transformed copy is measured so the stored path stays untransformed, since
                // Parse applies the matrix itself when drawing.
                var drawn = new APath(path);
                drawn.Transform(matrix);
                drawn.ComputeBounds(box, true);
                var rectangle = RectangleF.FromLTRB(box.Left, box.Top, box.Right, box.Bottom);
                // The first shape sets the bounds; later ones widen them by union.
                computed = computed.IsEmpty ? rectangle : RectangleF.Union(computed, rectangle);
            }
            // Children are visited whether or not the element had a path, which is how groups pass
            // their matrix down.
            foreach (var child in element.Children)
                Collect(child, matrix, shapes, ref computed, cancel);
        }

        /// <summary>bounds: the shape's own, which a gradient is fitted to.</summary>
        static Paint Paint(PaintConfigurator paints, SvgElement element, bool fill, IPaintEffect blur, RectangleF bounds)
        {
            // Null tells Parse to skip this part of the shape.
            if (!paints.Configure(element, fill))
                return null;
            if (fill)
                paints.ApplyFillShader(bounds);
            else
                paints.ApplyStrokeShader(bounds);
            // The blur is put on the configurator's working paint, and a copy is returned, because
            // the same configurator is reconfigured next for the stroke.
            blur?.ApplyTo(paints.GetPaint());
            return new Paint(paints.GetPaint());
        }

        static IPaintEffect Blur(SvgVisualElement element, PaintConfigurator paints)
        {
            // The filter attribute is looked up by id in the owner document; an element without
            // one, or a non-visual element, gets no blur.
            var filter = element?.Filter == null ? null : element.OwnerDocument?.GetElementById<SvgFilter>(element.Filter);
            // Only the first feGaussianBlur of the filter is used; other filter primitives have no
            // effect.
            var blur = filter?.Children.OfType<SvgGaussianBlur>().FirstOrDefault();
            if (blur == null)
                return null;
            // The deviation is passed as text, which BlurBase reads back as a float.
            return paints.CreateBlur(new Dictionary<string, string> { ["stdDeviation"] = blur.StdDeviation.ToString() });
        }

        static APath Path(SvgElement element)
        {
            // The fill-rule attribute is passed to every builder call, so "evenodd" can switch the
            // path's fill type.
            string fillRule = element.TryGetAttribute("fill-rule", out var rule) ? rule : null;
            // A fresh builder per element, since the builder keeps the current point between
            // calls.
            var builder = new PathBuilder();
            switch (element)
            {
                case SvgPath path:
                    builder.Build(path.PathData, fillRule);
                    return builder.Path;
                case SvgRectangle rect:
                    builder.Rectangle(rect.X.Value, rect.Y.Value, rect.Width.Value, rect.Height.Value, fillRule);
                    return builder.Path;
                case SvgCircle circle:
                    builder.Ellipse(circle.CenterX.Value, circle.CenterY.Value, circle.Radius.Value, circle.Radius.Value, fillRule);
                    return builder.Path;
                case SvgEllipse ellipse:
                    builder.Ellipse(ellipse.CenterX.Value, ellipse.CenterY.Value, ellipse.RadiusX.Value, ellipse.RadiusY.Value, fillRule);
                    return builder.Path;
                case SvgLine line:
                    // The points are a flat array of x,y pairs: start then end.
                    return PolylineFactory.ToPath(new[] { line.StartX.Value, line.StartY.Value, line.EndX.Value, line.EndY.Value });
                case SvgPolyline polyline:
                    // Fewer than two values cannot form a point, so no shape is made.
                    return polyline.Points.Count < 2 ? null : PolylineFactory.ToPath(polyline.Points.Select(point => point.Value).ToArray());
                case SvgPolygon polygon:
                    if (polygon.Points.Count < 2) return null;
                    var closed = PolylineFactory.ToPath(polygon.Points.Select(point => point.Value).ToArray());
                    // A polygon is a polyline whose last point joins back to its first.
                    closed.Close();
                    return closed;
                // Groups, text and other elements give no path here; Collect still visits their
                // children.
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Turns an element's fill or stroke into paint settings: the colour (through the colour
    /// mapper) or gradient, the opacity and the stroke's width, cap and join.
    /// </summary>
    internal abstract class PaintConfiguratorBase
    {
        /// <summary>
        /// May be null, in which case colours pass through unchanged.
        /// </summary>
        readonly ISvgColorMapper _mapper;
        protected Paint paint;
        /// <summary>
        /// Kept until the subclass applies them with the shape's bounds, since a shader cannot be
        /// built before the bounds are known.
        /// </summary>
        protected GradientShader fillGradient, strokeGradient;
        protected float opacity;

        protected PaintConfiguratorBase(ISvgColorMapper pMapper) { _mapper = pMapper; }

        /// <summary>False when the element has no colour or gradient to paint for this part ("none", another paint server or no stroke).</summary>
        public bool Configure(SvgElement element, bool fillPaint)
        {
            var server = fillPaint ? element.Fill : element.Stroke;
            // Resolves a reference to a linear or radial gradient; any other paint server gives
            // null.
            var gradient = SvgDeferredPaintServer.TryGet<SvgGradientServer>(server, element);
            // A plain colour passes; "none", unresolved references and other servers give false.
            if (gradient == null && (server is not SvgColourServer || server == SvgPaintServer.None))
                return false;
            // The style mode is set before colour and opacity so they go to the right part of the
            // paint.
            SetStyleMode(fillPaint);
            // Element opacity times the part's own: opacity 0.5 with fill-opacity 0.8 gives 0.4.
            ApplyOpacity(element.Opacity * (fillPaint ? element.FillOpacity : element.StrokeOpacity));
            if (gradient == null)
            {
                // The SVG colour is packed as 0xAARRGGBB before mapping.
                var color = new CxColor((uint)((SvgColourServer)server).Colour.ToArgb());
                ApplyColor(_mapper?.Map(color) ?? color, fillPaint);
            }
            else if (fillPaint)
                fillGradient = new GradientShader(gradient, _mapper);
            else
                strokeGradient = new GradientShader(gradient, _mapper);
            if (!fillPaint)
            {
                // Width is taken as a raw number, and any cap other than round or square becomes
                // butt, any join other than round or bevel becomes miter.
                ApplyStrokeOptions(element.StrokeWidth.Value,
                    element.StrokeLineCap switch { SvgStrokeLineCap.Round => LineCap.Round, SvgStrokeLineCap.Square => LineCap.Square, _ => LineCap.Butt },
                    element.StrokeLineJoin switch { SvgStrokeLineJoin.Round => LineJoin.Round, SvgStrokeLineJoin.Bevel => LineJoin.Bevel, _ => LineJoin.Miter });
            }
            return true;
        }

        protected abstract void SetStyleMode(bool fillPaint);
        protected abstract void ApplyStrokeOptions(float? pWidth, LineCap? pLineCap, LineJoin? pLineJoin);
        protected abstract void ApplyColor(CxColor pColor, bool pFillPaint);
        protected abstract void ApplyOpacity(float pOpacity);
    }

    /// <summary>
    /// A linearGradient or radialGradient that makes its shader for the bounds of the shape that it
    /// fills. Its stops' colours (mapped, alpha times stop-opacity) and their offsets come from the
    /// gradient or else from the one it links to (href). Points are fractions of
    /// the bounds (objectBoundingBox) or user units (userSpaceOnUse); percentages are of the bounds.
    /// </summary>
    internal class GradientShader
    {
        readonly SvgGradientServer _gradient;
        readonly int[] _colors;
        readonly float[] _offsets;

        public GradientShader(SvgGradientServer gradient, ISvgColorMapper mapper)
        {
            _gradient = gradient;
            // A gradient without stops borrows those of the gradient it links to; if that link
            // does not resolve, its own empty list stays.
            var stops = gradient.Stops.Count > 0 ? gradient.Stops
                : SvgDeferredPaintServer.TryGet<SvgGradientServer>(gradient.InheritGradient, gradient)?.Stops ?? gradient.Stops;
            _colors = stops.Select(stop =>
            {
                var color = new CxColor((uint)stop.GetColor(gradient).ToArgb());
                var mapped = (uint)(mapper?.Map(color) ?? color);
                // Stop-opacity scales only the alpha byte: mapped 0xFF336699 with stop-opacity 0.5
                // gives 255 * 0.5 = 127.5, cut to 127, so 0x7F336699.
                return (int)(mapped & 0xFFFFFF | (uint)((mapped >> 24) * stop.StopOpacity) << 24);
            }).ToArray();
            // Offset values are divided by 100, so 50 becomes 0.5.
            _offsets = stops.Select(stop => stop.Offset.Value / 100).ToArray();
        }

        public Shader CreateShader(RectangleF bounds)
        {
            // With bounds X 10 and width 40, a value of 0.25 in objectBoundingBox gives 10 + 40 *
            // 0.25 = 20, 50% gives 30, and 0.25 in userSpaceOnUse stays 0.25.
            float P(SvgUnit unit, float origin, float size) => unit.Type == SvgUnitType.Percentage ? origin + size * unit.Value / 100
                : _gradient.GradientUnits == SvgCoordinateUnits.ObjectBoundingBox ? origin + size * unit.Value : unit.Value;
            if (_gradient is SvgRadialGradientServer radial)
                return new RadialGradient(P(radial.CenterX, bounds.X, bounds.Width), P(radial.CenterY, bounds.Y, bounds.Height),
                    P(radial.Radius, 0, (bounds.Width + bounds.Height) / 2), _colors, _offsets, Shader.TileMode.Clamp);
            // Any non-radial gradient is treated as linear; Clamp extends the end colours beyond
            // the gradient line.
            var linear = (SvgLinearGradientServer)_gradient;
            return new LinearGradient(P(linear.X1, bounds.X, bounds.Width), P(linear.Y1, bounds.Y, bounds.Height),
                P(linear.X2, bounds.X, bounds.Width), P(linear.Y2, bounds.Y, bounds.Height), _colors, _offsets, Shader.TileMode.Clamp);
        }
    }

    /// <summary>
    /// Turns path data and basic shapes into moves, curves, arcs and closes; a straight line is a
    /// cubic curve with its control points on the line. evenOdd is true for the even-odd fill rule.
    /// </summary>
    internal abstract class PathBuilderBase
    {
        protected bool evenOdd;
        /// <summary>
        /// The current point, and the start of the current subpath that a close returns to.
        /// </summary>
        double _x, _y, _startX, _startY;

        /// <summary>Degrees to radians.</summary>
        public static double ToRadians(double degrees) => degrees * Math.PI / 180d;

        protected abstract void SetFillType(string pFillRule);
        protected abstract void MoveTo(double pX, double pY);
        protected abstract void CurveTo(double pX1, double pY1, double pX2, double pY2, double pX, double pY);
        protected abstract void QuadTo(double pX1, double pY1, double pX, double pY);
        protected abstract void ArcTo(double pCenterX, double pCenterY, double pRadiusX, double pRadiusY, double pStartAngle, double pSweepAngle, double pRotation, double pEndX, double pEndY);
        protected abstract void Close();

        /// <summary>
        /// Setting both the current point and the subpath start lets a later Close return here.
        /// </summary>
        void Move(double x, double y) { MoveTo(_x = _startX = x, _y = _startY = y); }
        /// <summary>
        /// With its control points at the two ends, the cubic curve draws a straight line.
        /// </summary>
        void Line(double x, double y) { CurveTo(_x, _y, x, y, x, y); _x = x; _y = y; }

        public void Build(SvgPathSegmentList segments, string fillRule)
        {
            SetFillType(fillRule);
            // NaN means no previous control point, so a smooth curve uses the current point
            // instead.
            double lastControlX = double.NaN, lastControlY = 0;
            foreach (var segment in segments)
            {
                // Relative segments add the current point; absolute ones add zero.
                double originX = segment.IsRelative ? _x : 0, originY = segment.IsRelative ? _y : 0;
                // A NaN end coordinate keeps the current one, as horizontal and vertical lines
                // give only one coordinate.
                double endX = float.IsNaN(segment.End.X) ? _x : originX + segment.End.X;
                double endY = float.IsNaN(segment.End.Y) ? _y : originY + segment.End.Y;
                double controlX = double.NaN, controlY = 0;
                switch (segment)
                {
                    case SvgMoveToSegment:
                        Move(endX, endY);
                        break;
                    case SvgLineSegment:
                        Line(endX, endY);
                        break;
                    case SvgCubicCurveSegment cubic:
                        // A smooth cubic reflects the last control point through the current
                        // point: at (10,10) after control (6,8), the first control becomes
                        // (14,12).
                        var first = float.IsNaN(cubic.FirstControlPoint.X)
                            ? (X: double.IsNaN(lastControlX) ? _x : 2 * _x - lastControlX, Y: double.IsNaN(lastControlX) ? _y : 2 * _y - lastControlY)
                            : (X: originX + cubic.FirstControlPoint.X, Y: originY + cubic.FirstControlPoint.Y);
                        controlX = originX + cubic.SecondControlPoint.X;
                        controlY = originY + cubic.SecondControlPoint.Y;
                        CurveTo(first.X, first.Y, controlX, controlY, _x = endX, _y = endY);
                        break;
                    case SvgQuadraticCurveSegment quadratic:
                        // The quadratic form decides both coordinates by the X value alone,
                        // reflecting the same way as the cubic.
                        controlX = float.IsNaN(quadratic.ControlPoint.X) ? (double.IsNaN(lastControlX) ? _x : 2 * _x - lastControlX) : originX + quadratic.ControlPoint.X;
                        controlY = float.IsNaN(quadratic.ControlPoint.X) ? (double.IsNaN(lastControlX) ? _y : 2 * _y - lastControlY) : originY + quadratic.ControlPoint.Y;
                        QuadTo(controlX, controlY, _x = endX, _y = endY);
                        break;
                    case SvgArcSegment arc:
                        Arc(arc.RadiusX, arc.RadiusY, arc.Angle, arc.Size == SvgArcSize.Large, arc.Sweep == SvgArcSweep.Positive, endX, endY);
                        break;
                    case SvgClosePathSegment:
                        Close();
                        // After a close, the current point is back at the subpath's start, so
                        // relative segments continue from there.
                        _x = _startX;
                        _y = _startY;
                        break;
                }
                // Only a curve of the same kind reflects the previous control point.
                lastControlX = controlX;
                lastControlY = controlY;
            }
        }

        public void Rectangle(double x, double y, double width, double height, string fillRule)
        {
            SetFillType(fillRule);
            // Four lines from the top-left, in order through the other corners, then a close.
            Move(x, y);
            Line(x + width, y);
            Line(x + width, y + height);
            Line(x, y + height);
            Close();
        }

        public void Ellipse(double centerX, double centerY, double radiusX, double radiusY, string fillRule)
        {
            SetFillType(fillRule);
            Move(centerX + radiusX, centerY);
            // One full 360 degree sweep that begins and ends at the rightmost point.
            ArcTo(centerX, centerY, radiusX, radiusY, 0, 360, 0, centerX + radiusX, centerY);
            Close();
        }

        /// <summary>An SVG arc from the current point, turned into its centre, start angle and sweep (SVG 1.1, F.6.5).</summary>
        void Arc(double radiusX, double radiusY, double rotation, bool large, bool sweep, double endX, double endY)
        {
            radiusX = Math.Abs(radiusX);
            radiusY = Math.Abs(radiusY);
            // A zero radius, or an end point equal to the current point, is drawn as a plain line
            // instead of an arc.
            if (radiusX == 0 || radiusY == 0 || (endX == _x && endY == _y))
            {
                Line(endX, endY);
                return;
            }
            double cos = Math.Cos(ToRadians(rotation)), sin = Math.Sin(ToRadians(rotation));
            // Half the chord, rotated into the ellipse's unrotated frame.
            double dx = (_x - endX) / 2, dy = (_y - endY) / 2;
            double x1 = cos * dx + sin * dy, y1 = -sin * dx + cos * dy;
            double lambda = x1 * x1 / (radiusX * radiusX) + y1 * y1 / (radiusY * radiusY);
            // Radii too small to reach the end point are scaled up: radius 1 with x1 2 and y1 0
            // gives lambda 4, so both radii become 2.
            if (lambda > 1)
            {
                radiusX *= Math.Sqrt(lambda);
                radiusY *= Math.Sqrt(lambda);
            }
            double rx2 = radiusX * radiusX, ry2 = radiusY * radiusY;
            // Max(0, …) keeps rounding from making the root negative; the sign picks which of the
            // two possible centres is used.
            double coefficient = (large != sweep ? 1 : -1)
                * Math.Sqrt(Math.Max(0, (rx2 * ry2 - rx2 * y1 * y1 - ry2 * x1 * x1) / (rx2 * y1 * y1 + ry2 * x1 * x1)));
            double centerX1 = coefficient * radiusX * y1 / radiusY, centerY1 = -coefficient * radiusY * x1 / radiusX;
            double centerX = cos * centerX1 - sin * centerY1 + (_x + endX) / 2;
            double centerY = sin * centerX1 + cos * centerY1 + (_y + endY) / 2;
            double start = Math.Atan2((y1 - centerY1) / radiusY, (x1 - centerX1) / radiusX);
            double delta = Math.Atan2((-y1 - centerY1) / radiusY, (-x1 - centerX1) / radiusX) - start;
            // The sweep flag fixes the direction: a positive sweep with a negative delta adds a
            // full turn, and a negative sweep removes one.
            if (sweep && delta < 0) delta += 2 * Math.PI;
            if (!sweep && delta > 0) delta -= 2 * Math.PI;
            // Angles go out in degrees, together with the rotation and end point.
            ArcTo(centerX, centerY, radiusX, radiusY, start * 180 / Math.PI, delta * 180 / Math.PI, rotation, endX, endY);
            _x = endX;
            _y = endY;
        }
    }

    /// <summary>Reads an SVG transform list (parsed by the Svg package) into a new T.</summary>
    internal static class TransformParser<T> where T : IMatrix, new()
    {
        public static T Parse(string transform)
        {
            // Each step of the list is applied in order through the matrix's own methods.
            var matrix = new T();
            var transforms = (SvgTransformCollection)new SvgTransformConverter().ConvertFrom(null, CultureInfo.InvariantCulture, transform);
            foreach (var step in transforms)
            {
                switch (step)
                {
                    case SvgTranslate translate:
                        matrix.Translate(translate.X, translate.Y);
                        break;
                    case SvgScale scale:
                        matrix.Scale(scale.X, scale.Y);
                        break;
                    case SvgRotate rotate:
                        matrix.RotateAbout(rotate.Angle, rotate.CenterX, rotate.CenterY);
                        break;
                    case SvgSkew skew:
                        // Skew angles become tangents, so 45 degrees skews by 1.
                        matrix.Skew((float)Math.Tan(PathBuilderBase.ToRadians(skew.AngleX)), (float)Math.Tan(PathBuilderBase.ToRadians(skew.AngleY)));
                        break;
                    case SvgMatrix values:
                        var explicitMatrix = new T();
                        var p = values.Points;
                        // SVG's matrix(a b c d e f) is stored row by row as a c e / b d f:
                        // matrix(1 0 0 1 5 7) becomes SetValues(1, 0, 5, 0, 1, 7), a shift by
                        // (5,7).
                        explicitMatrix.SetValues(p[0], p[2], p[4], p[1], p[3], p[5]);
                        matrix.Concat(explicitMatrix);
                        break;
                }
            }
            return matrix;
        }
    }
}

namespace XamSvg.Internals
{
    /// <summary>feGaussianBlur's attributes: its standard deviation (stdDeviation, 0 when absent).</summary>
    internal abstract class BlurBase
    {
        protected BlurBase(Dictionary<string, string> pBlurAttributes)
        {
            // Only the first number counts: "2 3" or "2,3" gives 2; text that is not a number
            // makes float.Parse throw.
            if (pBlurAttributes.TryGetValue("stdDeviation", out var deviation))
                StdDeviation = float.Parse(deviation.Split(' ', ',')[0], CultureInfo.InvariantCulture);
        }

        public float StdDeviation { get; }
    }
}
