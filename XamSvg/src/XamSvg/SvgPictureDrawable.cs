/*
 * An Android Drawable that draws a recorded SVG Picture, with an optional second Picture for the
 * pressed state. Setting bounds, ForcedSize or FillMode runs AdjustSvg. AdjustSvg caches the drawn
 * size, its offset, the destination rect and, if SvgRenderTransform is set, RenderTransform. Draw
 * only reads these cached values. It can mirror for right-to-left layouts. On a
 * hardware-accelerated canvas below Android P it renders through a temporary bitmap; otherwise it
 * draws the Picture directly. OnStateChange switches between the two Pictures.
 */
using System;
using System.Drawing;
using System.Linq;
using XamSvg.Shared.Cross;
using XamSvg.Shared.Utils;

namespace XamSvg
{
    using System.Drawing;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Util;
    using Microsoft.Extensions.Logging;
    using XamSvg.Internals;
    using TextResources;
    using XamSvg.Shared;
    using XamSvg.Shared.Cross;
    using Bitmap = Android.Graphics.Bitmap;
    using Debug = System.Diagnostics.Debug;
    using Math = System.Math;

    public class SvgPictureDrawable : Drawable
    {
        #region Fields
        private readonly ILogger Log = Config.NativeLogger;

        /// <summary>
        /// Used only to tell instances apart in trace messages; the first instance gets 1.
        /// </summary>
        private readonly int _instance = System.Threading.Interlocked.Increment(ref _instanceCount);
        private static int _instanceCount;

        private readonly Paint _paint = new Paint();

        /// <summary>
        /// Despite the names, these hold the drawn width and height in pixels, not ratios.
        /// </summary>
        private float _scaleX, _scaleY;

        /// <summary>
        /// Top-left corner of the drawn picture: the bounds origin plus any centering offset.
        /// </summary>
        private int _left, _top;

        /// <summary>
        /// Null until the first SetBounds or OnBoundsChange; Draw draws nothing while this is null
        /// or empty.
        /// </summary>
        private Rect _bounds;
        private readonly RectF _picturePos = new RectF();
        private readonly Matrix _tempMatrix = new Matrix();

        private bool _autoMirrored;
        private bool _traceEnabled;

        private System.Drawing.Size? _forcedSize;
        private SvgFillMode _svgFillMode;
        private readonly RectF _svgBounds;

        private int _svgId;

        private readonly Picture _pic;
        private readonly Picture _picPressed;

        /// <summary>
        ///     A Matrix to apply BEFORE the <see cref="RenderTransform" /> Matrix.
        ///     This is needed for some SVGs.
        /// </summary>
        public IMatrix? SvgRenderTransform { get; internal set; }


        /// <summary>
        /// Null when tracing is off, so each TraceLogger?.LogTrace call skips its string.Format
        /// work.
        /// </summary>
        private ILogger? TraceLogger => TraceEnabled ? Log : null;

        /// <summary>
        ///     A Matrix that can be used to transform the SVG <see cref="Picture" /> when rendering it.
        /// </summary>
        public IMatrix? RenderTransform { get; private set; }

        #endregion

        /// <summary>
        /// Does no layout; sizes are computed on the first bounds change.
        /// </summary>
        public SvgPictureDrawable(Picture pic, RectF svgBounds, Picture? picPressed = null)
        {
            _pic = pic;
            _picPressed = picPressed;
            _svgBounds = svgBounds;
        }

        public SvgPictureDrawable(Picture pic,
                                  System.Drawing.RectangleF svgBounds,
                                  Picture? picPressed = null)
            : this(pic, new RectF(svgBounds.Left, svgBounds.Top, svgBounds.Right, svgBounds.Bottom), picPressed)
        {
        }

        /// <summary>
        /// Constructor the Xamarin runtime uses to wrap an existing Java object; the Pictures and
        /// SVG bounds stay null on this path.
        /// </summary>
        [Android.Runtime.Preserve(Conditional = true)]
        protected SvgPictureDrawable(IntPtr ptr, Android.Runtime.JniHandleOwnership owner)
            : base(ptr, owner)
        {
        }

        public bool TraceEnabled
        {
            get { return _traceEnabled; }
            set { _traceEnabled = value; }
        }

        public int SvgId
        {
            get { return _svgId; }
            set { _svgId = value; }
        }

        /// <summary>
        ///     Gets the Picture that represents this <see cref="SvgPictureDrawable" />.
        ///     When the SVG has no states this is the only <see cref="Picture" /> available and equels to calling
        ///     <see cref="Picture" />.
        ///     When the SVG has a pressed state this property gets the 'normal/unpressed' Picture.
        /// </summary>
        public Picture Picture => _pic;

        /// <summary>
        ///     Gets the Picture that represents the pressed state of this <see cref="SvgPictureDrawable" />.
        ///     If the SVG has no pressed state, this property is null.
        /// </summary>
        public Picture? PicturePressed => _picPressed;

        public bool IsPressed { get; private set; }

        public override bool AutoMirrored
        {
            get { return _autoMirrored; }
            set { _autoMirrored = value; }
        }

        public LayoutDirections MyLayoutDirection { get; set; }

        /// <summary>
        ///     With this property, the SVG can be forced to be resized to a fixed Size. Is null by default.
        /// </summary>
        public System.Drawing.Size? ForcedSize
        {
            get { return _forcedSize; }
            set
            {
                _forcedSize = value;
                // Recomputes at once; without bounds yet, the missing sizes count as 0.
                AdjustSvg();
            }
        }

        public SvgFillMode FillMode
        {
            get { return _svgFillMode; }
            set
            {
                _svgFillMode = value;
                AdjustSvg();
            }
        }

        /// <summary>
        /// The destination size is ForcedSize if set, else the bounds size, else 0. The source size
        /// is the SVG bounds, rounded. Every mode except Fill keeps the size returned by
        /// DimensionExtensions.Scale and centres it in the destination. Fill stretches the picture
        /// to the destination exactly.
        /// </summary>
        private void AdjustSvg()
        {
            var dstWidth = ForcedSize?.Width ?? _bounds?.Width() ?? 0;
            var dstHeight = ForcedSize?.Height ?? _bounds?.Height() ?? 0;
            var boundsLeft = _bounds?.Left ?? 0;
            var boundsTop = _bounds?.Top ?? 0;

            var wdh = Math.Round(_svgBounds?.Width() ?? 0);
            var hgt = Math.Round(_svgBounds?.Height() ?? 0);

            if (FillMode != SvgFillMode.Fill)
            {
                var (scaleFactorX, scaleFactorY) = DimensionExtensions.Scale(ref wdh, ref hgt, dstWidth, dstHeight, FillMode);

                _scaleX = (float)wdh;
                _scaleY = (float)hgt;

                    // When the scaled size is larger than the destination, the offset goes
                    // negative. For example, a width of 140 in 100 gives round(-20) = -20 plus the
                    // bounds left.
                    _left = boundsLeft + (int)Math.Round((dstWidth - _scaleX) / 2f);
                    _top = boundsTop + (int)Math.Round((dstHeight - _scaleY) / 2f);

                // When any size is 0 or SvgRenderTransform is null, RenderTransform is left as it
                // was.
                if (wdh > 0
                    && hgt > 0
                    && dstWidth > 0
                    && dstHeight > 0
                    && SvgRenderTransform is not null)
                {
                    RenderTransform = SvgRenderTransform.Clone();

                    // Adds the returned scale factors and the centering offset _left, _top after
                    // the SVG's own transform.
                    var boundsMatrix = new PlatformMatrix();
                    boundsMatrix.SetValues((float)scaleFactorX, 0, _left,
                                            0, (float)scaleFactorY, _top);
                    RenderTransform.Concat(boundsMatrix);
                }
            }
            else
            {
                _left = boundsLeft;
                _top = boundsTop;
                _scaleX = dstWidth;
                _scaleY = dstHeight;

                if (wdh > 0
                    && hgt > 0
                    && dstWidth > 0
                    && dstHeight > 0
                    && SvgRenderTransform is not null)
                {
                    // For example, an SVG of 50x25 in a destination of 200x100 gives 4 and 4.
                    var scaleX = (float)(_scaleX / wdh);
                    var scaleY = (float)(_scaleY / hgt);

                    RenderTransform = SvgRenderTransform.Clone();
                    // Translates by minus half the SVG size, scales, then translates to the
                    // destination centre shifted by the bounds origin.
                    RenderTransform.Translate((float)-wdh / 2f, (float)-hgt / 2f);
                    RenderTransform.Scale(scaleX, scaleY);
                    RenderTransform.Translate(dstWidth / 2 + _left, dstHeight / 2 + _top);
                }
            }

            // The right and bottom edges are floored; _left 50 with _scaleX 100.6 gives a right
            // edge of 150.
            _picturePos.Set(_left, _top, (int)Math.Floor(_left + _scaleX), (int)Math.Floor(_top + _scaleY));
        }

        public override void Draw(Canvas canvas)
        {
            if (_bounds == null
                || _bounds.IsEmpty
                || Picture is null)
            {
                return;
            }

            var autoMirror = _autoMirrored && MyLayoutDirection == LayoutDirections.Rtl;

            TraceLogger?.LogTrace(string.Format(StringTable.GetString3(), SvgId, _instance, FillMode, _scaleX, _scaleY, _left, _top,
                                          _svgBounds?.Width(), _svgBounds?.Height(), autoMirror, _autoMirrored, MyLayoutDirection));
            // RestoreToCount at the end undoes the mirror matrix, so it does not reach later
            // drawing on the canvas.
            var count = canvas.Save();
            if (autoMirror)
            {
                // Maps x to left + right - x, mirroring about the bounds' centre. With bounds from
                // 50 to 250, x = 60 lands at 240. This is concatenated with the canvas matrix,
                // which RestoreToCount undoes.
                _tempMatrix.Reset();
                _tempMatrix.PostTranslate(_bounds.Left + _bounds.Right, 0);
                _tempMatrix.PreScale(-1f, 1f);
                canvas.Concat(_tempMatrix);
            }

            // The picture is drawn into a bitmap of the floored drawn size at the origin, then
            // placed at _left, _top.
            if (canvas.IsHardwareAccelerated && Build.VERSION.SdkInt < BuildVersionCodes.P)
            {
                TraceLogger?.LogTrace(string.Format(StringTable.GetString4(), SvgId, _instance));

                using var bmp = Bitmap.CreateBitmap((int)Math.Floor(_scaleX), (int)Math.Floor(_scaleY), Bitmap.Config.Argb8888);
                // Matching densities keeps DrawBitmap from rescaling the bitmap between densities.
                bmp.Density = canvas.Density;
                using var bmpCanvas = new Canvas(bmp);
                bmpCanvas.DrawColor(Android.Graphics.Color.Transparent);
                var boundingRect = new Rect(0, 0, (int)Math.Floor(_scaleX), (int)Math.Floor(_scaleY));

                // The pressed Picture is used only while pressed and only if one exists.
                var pic = IsPressed && PicturePressed is not null ? PicturePressed : Picture;
                    bmpCanvas.DrawPicture(pic, boundingRect);

                // _paint holds the filter from SetColorFilter and the alpha from SetAlpha; only
                // this path uses it.
                canvas.DrawBitmap(bmp, _left, _top, _paint);
                // Recycle releases the native pixels now; the using declaration then disposes the
                // managed wrappers.
                bmp.Recycle();
            }
            else
            {
                canvas.DrawColor(Android.Graphics.Color.Transparent);

                var pic = IsPressed && PicturePressed is not null ? PicturePressed : Picture;
                // DrawPicture scales the picture to fill _picturePos.
                canvas.DrawPicture(pic, _picturePos);
            }
            canvas.RestoreToCount(count);
        }

        /// <summary>
        /// base.SetBounds can call OnBoundsChange, which also stores bounds and adjusts. The new
        /// Rect assigned afterwards then replaces that value, and AdjustSvg runs again.
        /// </summary>
        public override void SetBounds(int left, int top, int right, int bottom)
        {
            TraceLogger?.LogTrace(string.Format(StringTable.GetString5(), SvgId, _instance, left, top, right, bottom));
            base.SetBounds(left, top, right, bottom);
            _bounds = new Rect(left, top, right, bottom);
            AdjustSvg();
        }

        protected override void OnBoundsChange(Rect? bounds)
        {
            if (bounds is null)
            {
                return;
            }
            TraceLogger?.LogTrace(string.Format(StringTable.GetString6(), SvgId, _instance, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom));

            _bounds = bounds;
            AdjustSvg();
        }

        /// <summary>
        /// Returning true makes the framework pass state changes to OnStateChange.
        /// </summary>
        public override bool IsStateful => true;

        public override int Opacity => (int) Format.Translucent;

        public override int IntrinsicWidth
        {
            get
            {
                var padding = new Rect();
                GetPadding(padding);
                // The 0.5 rounds to nearest, so a width of 24.6 gives 25, plus the horizontal
                // padding. 100 applies only when the SVG bounds are null.
                return (int) (0.5f + (ForcedSize?.Width ?? _svgBounds?.Width() ?? 100)) + padding.Width();
            }
        }

        public override int IntrinsicHeight
        {
            get
            {
                var padding = new Rect();
                GetPadding(padding);
                return (int) (0.5f + (ForcedSize?.Height ?? _svgBounds?.Height() ?? 100)) + padding.Height();
            }
        }

        public override void SetColorFilter(ColorFilter cf)
        {
            _paint.SetColorFilter(cf);
        }

        public override void SetAlpha(int alpha)
        {
            _paint.Alpha = alpha;
        }

        /// <summary>
        /// Pressed and focused both count as pressed. It redraws and returns true only when the
        /// pressed flag changes; null states count as not pressed.
        /// </summary>
        protected override bool OnStateChange(int[]? states)
        {
            var hasPressedState = states?.Any(c => c is global::Android.Resource.Attribute.StatePressed or global::Android.Resource.Attribute.StateFocused) == true;

            if (hasPressedState != IsPressed)
            {
                IsPressed = hasPressedState;
                InvalidateSelf();
                return true;
            }

            return false;
        }
    }
}
