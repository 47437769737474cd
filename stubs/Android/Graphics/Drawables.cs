// Stand-in for Android.Graphics.Drawables and Android.Graphics.Drawables.Shapes (Mono.Android): the
// Drawable base with bounds, state, callback and colour filter, and the drawables the project makes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        /// <summary>Told when a drawable wants to be redrawn (a View is one).</summary>
        public partial interface ICallback : IJavaObject
        {
            void InvalidateDrawable(Drawable who);
        }

        int[] _state = new int[0];

        protected Drawable() { }
        protected Drawable(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Rect Bounds { get; private set; } = new Rect();
        public ICallback Callback { get; private set; }
        public ColorFilter ColorFilter { get; private set; }
        public virtual bool AutoMirrored { get; set; }
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public virtual bool IsStateful => false;

        public abstract void Draw(Canvas canvas);
        public abstract void SetAlpha(int alpha);
        public abstract void SetColorFilter(ColorFilter colorFilter);
        public abstract int Opacity { get; }

        /// <summary>Keeps the filter, then hands it to the drawable's own SetColorFilter(ColorFilter).</summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => SetColorFilter(new PorterDuffColorFilter(color, mode));

        /// <summary>
        /// This replaces Bounds with a new Rect and never calls InvalidateSelf. Android updates its
        /// one Rect in place and invalidates when the old bounds were not empty.
        /// </summary>
        public virtual void SetBounds(int left, int top, int right, int bottom)
        {
            if (Bounds.Left == left && Bounds.Top == top && Bounds.Right == right && Bounds.Bottom == bottom)
                return;
            Bounds = new Rect(left, top, right, bottom);
            OnBoundsChange(Bounds);
        }

        public void SetBounds(Rect bounds) => SetBounds(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);

        protected virtual void OnBoundsChange(Rect bounds) { }

        public virtual bool GetPadding(Rect padding)
        {
            padding.Set(0, 0, 0, 0);
            return false;
        }

        public virtual bool SetState(int[] stateSet)
        {
            if (_state.SequenceEqual(stateSet ?? new int[0]))
                return false;
            _state = stateSet ?? new int[0];
            return OnStateChange(_state);
        }

        public virtual int[] GetState() => _state;

        protected virtual bool OnStateChange(int[] state) => false;

        public void SetCallback(ICallback callback) => Callback = callback;

        public Android.Views.LayoutDirection LayoutDirection { get; private set; }
        /// <summary>
        /// This returns true whenever the direction changes. Android returns what
        /// OnLayoutDirectionChanged gives, which is false in the base class.
        /// </summary>
        public bool SetLayoutDirection(Android.Views.LayoutDirection layoutDirection)
        {
            var changed = LayoutDirection != layoutDirection;
            LayoutDirection = layoutDirection;
            return changed;
        }

        public void InvalidateSelf() => Callback?.InvalidateDrawable(this);

        /// <summary>Remembers a filter given through the base; subclasses that override SetColorFilter call this.</summary>
        protected void KeepColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
    }

    /// <summary>Fills its bounds with one colour.</summary>
    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; set; }
        /// <summary>
        /// The new alpha replaces the colour's own alpha. Android's ColorDrawable multiplies the
        /// new alpha into the base colour's alpha.
        /// </summary>
        public int Alpha { get => Color.A; set => Color = new Color(Color.R, Color.G, Color.B, value); }

        /// <summary>
        /// The kept colour filter is not put on the paint, so unlike Android it has no effect on
        /// what is recorded.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            var path = new Path();
            path.MoveTo(Bounds.Left, Bounds.Top);
            path.LineTo(Bounds.Right, Bounds.Top);
            path.LineTo(Bounds.Right, Bounds.Bottom);
            path.LineTo(Bounds.Left, Bounds.Bottom);
            path.Close();
            canvas.DrawPath(path, new Paint { Color = Color });
        }

        public override void SetAlpha(int alpha) => Alpha = alpha;
        public override void SetColorFilter(ColorFilter colorFilter) => KeepColorFilter(colorFilter);
        public override int Opacity => Color.A == 255 ? (int)Format.Opaque : Color.A == 0 ? (int)Format.Transparent : (int)Format.Translucent;
    }

    /// <summary>Draws its bitmap into its bounds.</summary>
    public partial class BitmapDrawable : Drawable
    {
        readonly Paint _paint = new Paint();

        /// <summary>
        /// The resources are ignored, so the intrinsic size is the raw bitmap size, not scaled to
        /// the display density as Android does.
        /// </summary>
        public BitmapDrawable(Resources resources, Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;

        /// <summary>
        /// This draws the bitmap unscaled at the top-left corner of Bounds. Android stretches it to
        /// fill the bounds by default.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            if (Bitmap != null)
                canvas.DrawBitmap(Bitmap, Bounds.Left, Bounds.Top, _paint);
        }

        public override void SetAlpha(int alpha) => _paint.Alpha = alpha;
        public override void SetColorFilter(ColorFilter colorFilter) { _paint.SetColorFilter(colorFilter); KeepColorFilter(colorFilter); }
        public override int Opacity => (int)Format.Translucent;
    }

    /// <summary>A shape (rectangle or oval) filled with one colour.</summary>
    public partial class GradientDrawable : Drawable
    {
        public const int Rectangle = 0, Oval = 1;

        public int Shape { get; private set; }
        public Color Color { get; private set; }
        public int Alpha { get; private set; } = 255;

        public void SetShape(int shape) => Shape = shape;
        public void SetColor(int argb) => Color = new Color(argb);
        public void SetColor(Color color) => Color = color;

        public override void Draw(Canvas canvas)
        {
            var path = new Path();
            float l = Bounds.Left, t = Bounds.Top, r = Bounds.Right, b = Bounds.Bottom;
            if (Shape == Oval)
            {
                // Four quarter arcs as cubics (0.5523 is the circle handle length).
                float cx = (l + r) / 2, cy = (t + b) / 2, kx = (r - l) / 2 * 0.5523f, ky = (b - t) / 2 * 0.5523f;
                path.MoveTo(cx, t);
                path.CubicTo(cx + kx, t, r, cy - ky, r, cy);
                path.CubicTo(r, cy + ky, cx + kx, b, cx, b);
                path.CubicTo(cx - kx, b, l, cy + ky, l, cy);
                path.CubicTo(l, cy - ky, cx - kx, t, cx, t);
            }
            else
            {
                path.MoveTo(l, t); path.LineTo(r, t); path.LineTo(r, b); path.LineTo(l, b);
            }
            path.Close();
            var paint = new Paint { Color = Color };
            paint.Alpha = paint.Alpha * Alpha / 255;
            canvas.DrawPath(path, paint);
        }

        public override void SetAlpha(int alpha) => Alpha = alpha;
        public override void SetColorFilter(ColorFilter colorFilter) => KeepColorFilter(colorFilter);
        public override int Opacity => (int)Format.Translucent;
    }

    /// <summary>Layers drawn in order, each findable by the id it was given.</summary>
    public partial class LayerDrawable : Drawable
    {
        readonly Drawable[] _layers;
        readonly int[] _ids;

        public LayerDrawable(Drawable[] layers)
        {
            _layers = layers ?? new Drawable[0];
            _ids = new int[_layers.Length];
        }

        /// <summary>
        /// IntrinsicWidth and IntrinsicHeight stay -1 here. Android's LayerDrawable reports the
        /// largest of its layers.
        /// </summary>
        public int NumberOfLayers => _layers.Length;
        public Drawable GetDrawable(int index) => _layers[index];
        public void SetId(int index, int id) => _ids[index] = id;
        public int GetId(int index) => _ids[index];

        public Drawable FindDrawableByLayerId(int id)
        {
            for (int i = _layers.Length - 1; i >= 0; i--)
                if (_ids[i] == id)
                    return _layers[i];
            return null;
        }

        public override void SetBounds(int left, int top, int right, int bottom)
        {
            base.SetBounds(left, top, right, bottom);
            foreach (var layer in _layers)
                layer.SetBounds(left, top, right, bottom);
        }

        public override void Draw(Canvas canvas)
        {
            foreach (var layer in _layers)
                layer.Draw(canvas);
        }

        public override void SetAlpha(int alpha) { foreach (var layer in _layers) layer.SetAlpha(alpha); }
        public override void SetColorFilter(ColorFilter colorFilter) { KeepColorFilter(colorFilter); foreach (var layer in _layers) layer.SetColorFilter(colorFilter); }
        public override int Opacity => (int)Format.Translucent;
    }

    public abstract partial class Animatable2AnimationCallback : Java.Lang.Object
    {
        public virtual void OnAnimationStart(Drawable drawable) { }
        public virtual void OnAnimationEnd(Drawable drawable) { }
    }

    /// <summary>No frames are drawn; it keeps running state and tells its callbacks when it starts and ends.</summary>
    public partial class AnimatedVectorDrawable : Drawable
    {
        readonly List<Animatable2AnimationCallback> _callbacks = new List<Animatable2AnimationCallback>();

        public bool IsRunning { get; private set; }

        public void RegisterAnimationCallback(Animatable2AnimationCallback callback) { if (callback != null) _callbacks.Add(callback); }
        public bool UnregisterAnimationCallback(Animatable2AnimationCallback callback) => _callbacks.Remove(callback);

        public void Start()
        {
            if (IsRunning) return;
            IsRunning = true;
            foreach (var c in _callbacks.ToList()) c.OnAnimationStart(this);
        }

        public void Stop() => IsRunning = false;

        /// <summary>The animation has played to its end (the host calls this when its time has passed).</summary>
        public void End()
        {
            if (!IsRunning) return;
            IsRunning = false;
            foreach (var c in _callbacks.ToList()) c.OnAnimationEnd(this);
        }

        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) => KeepColorFilter(colorFilter);
        public override int Opacity => (int)Format.Translucent;
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    /// <summary>Base of the drawable shapes; the project only imports the namespace.</summary>
    public abstract partial class Shape : Java.Lang.Object
    {
    }
}
